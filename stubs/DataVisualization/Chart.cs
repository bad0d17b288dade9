// Stand-in for System.Web.DataVisualization's Chart control: binds its series to the data source and renders them as a PNG image (System.Drawing) inlined in a data: URL.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    [ParseChildren(true), PersistChildren(false)]
    public class Chart : DataBoundControl
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick, Color.MediumPurple, Color.Goldenrod };
        private readonly SeriesCollection series = new SeriesCollection();
        private readonly TitleCollection titles = new TitleCollection();
        private readonly ChartAreaCollection chartAreas = new ChartAreaCollection();
        private readonly DataManipulator dataManipulator = new DataManipulator();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SeriesCollection Series { get { return series; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TitleCollection Titles { get { return titles; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartAreaCollection ChartAreas { get { return chartAreas; } }

        [Browsable(false)]
        public DataManipulator DataManipulator { get { return dataManipulator; } }

        /// <summary>Replaces the points of every series that names its X and Y fields by one point per record.</summary>
        protected override void PerformDataBinding(IEnumerable data)
        {
            foreach (Series s in series)
                if (!String.IsNullOrEmpty(s.XValueMember) && !String.IsNullOrEmpty(s.YValueMembers))
                    s.Points.Clear();
            if (data == null)
                return;
            foreach (object record in data)
            {
                foreach (Series s in series)
                {
                    if (String.IsNullOrEmpty(s.XValueMember) || String.IsNullOrEmpty(s.YValueMembers))
                        continue;
                    object x = DataBinder.GetPropertyValue(record, s.XValueMember);
                    // Only the first field named in YValueMembers is read, so each point gets one
                    // Y value. The library's Chart fills one Y value for each listed field.
                    object y = DataBinder.GetPropertyValue(record, s.YValueMembers.Split(',')[0].Trim());
                    if (x == null || x == DBNull.Value || y == null || y == DBNull.Value)
                        continue;
                    s.Points.AddXY(Convert.ToDouble(x, CultureInfo.InvariantCulture), Convert.ToDouble(y, CultureInfo.InvariantCulture));
                }
            }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Img; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The picture is embedded in the page. The library's Chart by default serves it
            // through its ChartImg.axd handler instead.
            writer.AddAttribute(HtmlTextWriterAttribute.Src, "data:image/png;base64," + Convert.ToBase64String(RenderPng()));
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, titles.Count > 0 ? titles[0].Text ?? "" : "");
            base.AddAttributesToRender(writer);
        }

        private static int Pixels(Unit unit, int fallback)
        {
            return unit.Type == UnitType.Pixel && unit.Value > 0 ? (int)unit.Value : fallback;
        }

        /// <summary>Draws titles, axes (primary left, secondary right) and the series as markers or lines.</summary>
        public byte[] RenderPng()
        {
            // A missing or non-pixel size falls back to 600 by 400 here, whereas the library's
            // Chart defaults to 300 by 300 pixels.
            int width = Pixels(Width, 600), height = Pixels(Height, 400);
            ChartArea area = chartAreas.Count > 0 ? chartAreas[0] : new ChartArea();
            using (var bmp = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            using (var titleFont = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.White);
                var plot = new Rectangle(75, 30, width - 150, height - 80 - 14 * series.Count(s => s.IsVisibleInLegend));
                if (titles.Count > 0 && !String.IsNullOrEmpty(titles[0].Text))
                    g.DrawString(titles[0].Text, titleFont, Brushes.Black, new RectangleF(0, 5, width, 20), new StringFormat { Alignment = StringAlignment.Center });
                g.DrawRectangle(Pens.Gray, plot);

                var all = series.SelectMany(s => s.Points).ToList();
                double minX = all.Count > 0 ? all.Min(p => p.XValue) : 0, maxX = all.Count > 0 ? all.Max(p => p.XValue) : 1;
                double[] range1 = YRange(AxisType.Primary), range2 = YRange(AxisType.Secondary);
                if (maxX == minX) maxX = minX + 1;

                DrawScale(g, font, plot, minX, maxX, range1, range2);
                var center = new StringFormat { Alignment = StringAlignment.Center };
                if (!String.IsNullOrEmpty(area.AxisX.Title))
                    g.DrawString(area.AxisX.Title, font, Brushes.Black, new RectangleF(plot.Left, plot.Bottom + 16, plot.Width, 14), center);
                DrawVertical(g, font, area.AxisY.Title, 2, plot);
                DrawVertical(g, font, area.AxisY2.Title, width - 16, plot);

                int legendY = plot.Bottom + 34;
                for (int i = 0; i < series.Count; i++)
                {
                    Series s = series[i];
                    Color color = s.Color.IsEmpty ? Palette[i % Palette.Length] : s.Color;
                    double[] r = s.YAxisType == AxisType.Secondary ? range2 : range1;
                    var pts = s.Points.OrderBy(p => p.XValue).Select(p => new PointF(
                        (float)(plot.Left + (p.XValue - minX) / (maxX - minX) * plot.Width),
                        (float)(plot.Bottom - (p.YValues[0] - r[0]) / (r[1] - r[0]) * plot.Height))).ToArray();
                    using (var pen = new Pen(color, Math.Max(1, s.BorderWidth)))
                    using (var brush = new SolidBrush(color))
                    {
                        // Only Line, FastLine and Spline are joined, and Spline is drawn with
                        // straight segments rather than the library's smoothed curve. Every other
                        // type is drawn as separate markers.
                        bool line = s.ChartType == SeriesChartType.Line || s.ChartType == SeriesChartType.FastLine || s.ChartType == SeriesChartType.Spline;
                        if (line && pts.Length > 1)
                            g.DrawLines(pen, pts);
                        else
                            foreach (PointF p in pts)
                                g.FillEllipse(brush, p.X - s.MarkerSize / 2f, p.Y - s.MarkerSize / 2f, s.MarkerSize, s.MarkerSize);
                        if (s.IsVisibleInLegend)
                        {
                            g.FillRectangle(brush, plot.Left, legendY + 3, 10, 8);
                            g.DrawString(s.LegendText ?? s.Name ?? "", font, Brushes.Black, plot.Left + 14, legendY);
                            legendY += 14;
                        }
                    }
                }
                using (var ms = new MemoryStream())
                {
                    bmp.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }

        private double[] YRange(AxisType axis)
        {
            var ys = series.Where(s => s.YAxisType == axis).SelectMany(s => s.Points).Select(p => p.YValues[0]).ToList();
            double min = ys.Count > 0 ? Math.Min(0, ys.Min()) : 0, max = ys.Count > 0 ? ys.Max() : 1;
            return new[] { min, max > min ? max : min + 1 };
        }

        private static void DrawScale(Graphics g, Font font, Rectangle plot, double minX, double maxX, double[] y1, double[] y2)
        {
            var right = new StringFormat { Alignment = StringAlignment.Far };
            for (int i = 0; i <= 4; i++)
            {
                float fx = plot.Left + plot.Width * i / 4f, fy = plot.Bottom - plot.Height * i / 4f;
                g.DrawLine(Pens.Gainsboro, plot.Left, fy, plot.Right, fy);
                g.DrawString(Label(minX + (maxX - minX) * i / 4), font, Brushes.Black, fx - 20, plot.Bottom + 2);
                g.DrawString(Label(y1[0] + (y1[1] - y1[0]) * i / 4), font, Brushes.Black, new RectangleF(plot.Left - 58, fy - 6, 56, 12), right);
                g.DrawString(Label(y2[0] + (y2[1] - y2[0]) * i / 4), font, Brushes.Black, plot.Right + 2, fy - 6);
            }
        }

        private static void DrawVertical(Graphics g, Font font, string text, int x, Rectangle plot)
        {
            if (String.IsNullOrEmpty(text))
                return;
            var state = g.Save();
            g.TranslateTransform(x, plot.Bottom);
            g.RotateTransform(-90);
            g.DrawString(text, font, Brushes.Black, new RectangleF(0, 0, plot.Height, 14), new StringFormat { Alignment = StringAlignment.Center });
            g.Restore(state);
        }

        private static string Label(double value)
        {
            return value.ToString(Math.Abs(value) >= 100 ? "#,0" : "0.##", CultureInfo.CurrentCulture);
        }
    }
}
