// Stand-in for Telerik's legacy ASP.NET chart (RadChart with Telerik.Charting and Telerik.Charting.Styles), written from the
// calls this program makes. Series are built from the bound data (one per numeric column, per DataYColumn, or per group),
// ItemDataBound is raised per point, and the chart is drawn in HTML: bars as a table, a pie as a conic gradient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Charting;
using Telerik.Charting.Styles;

namespace Telerik.Charting.Styles
{
    public enum FillType { Solid, Gradient, Hatch, Image, ComplexGradient }

    public class FillStyle
    {
        public Color MainColor { get; set; }
        public Color SecondColor { get; set; }
        /// <summary>
        /// Draw reads only MainColor, so SecondColor and FillType never change the output here,
        /// whereas Telerik's chart paints gradients, hatches and images from them.
        /// </summary>
        public FillType FillType { get; set; }
    }

    /// <summary>A length in the chart's layout.</summary>
    public class Unit
    {
        public Unit(double value, bool percentage) { Value = value; IsPercentage = percentage; }
        public double Value { get; private set; }
        public bool IsPercentage { get; private set; }
        public static Unit Percentage(double value) { return new Unit(value, true); }
        public static Unit Pixel(double value) { return new Unit(value, false); }
    }
}

namespace Telerik.Charting
{
    public enum ChartSeriesType { Bar, Pie, Line, Area, StackedBar, Point }
    public enum ChartSeriesLegendDisplayMode { Nothing, SeriesName, ItemLabels, Items }

    public class TextBlock
    {
        public string Text { get; set; }
        public bool Visible { get; set; }
        public TextBlock() { Visible = true; }
    }

    public class StyleSeriesLabel
    {
        private readonly FillStyle fillStyle = new FillStyle();
        public StyleSeriesLabel() { Visible = true; }
        public FillStyle FillStyle { get { return fillStyle; } }
        /// <summary>
        /// Distance, RotationAngle and Visible are never read when drawing, so labels are always
        /// written, unrotated, next to each bar or in the pie legend; Telerik's chart places,
        /// rotates and hides series labels with these.
        /// </summary>
        public float Distance { get; set; }
        public float RotationAngle { get; set; }
        public bool Visible { get; set; }
    }

    public class StyleSeries
    {
        private readonly FillStyle fillStyle = new FillStyle();
        private readonly StyleSeriesLabel labelAppearance = new StyleSeriesLabel();
        public FillStyle FillStyle { get { return fillStyle; } }
        public StyleSeriesLabel LabelAppearance { get { return labelAppearance; } }
        /// <summary>
        /// LegendDisplayMode is never read: whenever a legend is drawn it shows series names for
        /// bars and item names for a pie, whatever mode is set, unlike Telerik's chart, where the
        /// mode chooses the legend entries.
        /// </summary>
        public ChartSeriesLegendDisplayMode LegendDisplayMode { get; set; }
    }

    public class ChartSeriesItem
    {
        private readonly StyleSeries appearance = new StyleSeries();
        private readonly TextBlock label = new TextBlock();

        public ChartSeriesItem() { Visible = true; }
        public ChartSeriesItem(double y) : this() { YValue = y; }
        public ChartSeriesItem(double y, string name) : this(y) { Name = name; }

        public string Name { get; set; }
        public double YValue { get; set; }
        public double XValue { get; set; }
        public bool Visible { get; set; }
        public bool Empty { get; set; }
        public StyleSeries Appearance { get { return appearance; } }
        public TextBlock Label { get { return label; } }
    }

    public class ChartSeries
    {
        private readonly StyleSeries appearance = new StyleSeries();
        private readonly List<ChartSeriesItem> items = new List<ChartSeriesItem>();

        public ChartSeries() { }
        public ChartSeries(string name) { Name = name; }
        public ChartSeries(string name, ChartSeriesType type) { Name = name; Type = type; }

        public string Name { get; set; }
        public ChartSeriesType Type { get; set; }
        public string DataYColumn { get; set; }
        public string DataXColumn { get; set; }
        public string DataLabelsColumn { get; set; }
        /// <summary>Label format: #Y, #Y{format}, #%, #%{format}, #ITEM, #SERIES.</summary>
        public string DefaultLabelValue { get; set; }
        public StyleSeries Appearance { get { return appearance; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<ChartSeriesItem> Items { get { return items; } }

        public void AddItem(double y) { items.Add(new ChartSeriesItem(y)); }
        public void AddItem(double y, string name) { items.Add(new ChartSeriesItem(y, name)); }
        public void Clear() { items.Clear(); }
    }

    public class ChartAxisItem
    {
        private readonly TextBlock textBlock = new TextBlock();
        public ChartAxisItem() { }
        public ChartAxisItem(string text) { textBlock.Text = text; }
        public TextBlock TextBlock { get { return textBlock; } }
        public double Value { get; set; }
    }

    public class ChartItemDataBoundEventArgs : EventArgs
    {
        public ChartItemDataBoundEventArgs(ChartSeries series, ChartSeriesItem item, object dataItem)
        {
            ChartSeries = series;
            SeriesItem = item;
            DataItem = dataItem;
        }

        public ChartSeries ChartSeries { get; private set; }
        public ChartSeriesItem SeriesItem { get; private set; }
        public object DataItem { get; private set; }
    }

    public class ChartClickEventArgs : EventArgs
    {
        public ChartClickEventArgs(ChartSeries series, ChartSeriesItem item) { Series = series; SeriesItem = item; }
        public ChartSeries Series { get; private set; }
        public ChartSeriesItem SeriesItem { get; private set; }
    }

    public delegate void ChartItemDataBoundEventHandler(object sender, ChartItemDataBoundEventArgs e);
    public delegate void ChartClickEventHandler(object sender, ChartClickEventArgs e);

    public class ChartTitle
    {
        private readonly TextBlock textBlock = new TextBlock();
        public TextBlock TextBlock { get { return textBlock; } }
        public bool Visible { get; set; }
        public ChartTitle() { Visible = true; }
    }

    public class ChartPosition
    {
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class LegendAppearance
    {
        private readonly ChartPosition position = new ChartPosition();
        public LegendAppearance() { Visible = true; }
        /// <summary>
        /// Position is never read; the pie legend always sits to the right of the pie and the bar
        /// legend below the bars, unlike Telerik's chart, which places the legend at the given
        /// coordinates.
        /// </summary>
        public ChartPosition Position { get { return position; } }
        /// <summary>Legend text of a data group; #VALUE is the group value.</summary>
        public string GroupNameFormat { get; set; }
        public bool Visible { get; set; }
    }

    public class ChartLegend
    {
        private readonly LegendAppearance appearance = new LegendAppearance();
        public LegendAppearance Appearance { get { return appearance; } }
    }

    public class AxisAppearance
    {
        /// <summary>
        /// Neither CustomFormat nor Visible is read: X axis item texts are written as they are, and
        /// no Y axis is drawn at all, whereas Telerik's chart formats and hides axis labels with
        /// these.
        /// </summary>
        public string CustomFormat { get; set; }
        public bool Visible { get; set; }
        public AxisAppearance() { Visible = true; }
    }

    public class ChartAxis
    {
        private readonly AxisAppearance appearance = new AxisAppearance();
        private readonly List<ChartAxisItem> items = new List<ChartAxisItem>();

        public ChartAxis() { AutoScale = true; }

        public string DataLabelsColumn { get; set; }
        /// <summary>
        /// AutoScale is kept but never read; bar widths are always scaled so the largest absolute Y
        /// value spans the full width, unlike Telerik's chart, where turning it off makes the axis
        /// use its own range.
        /// </summary>
        public bool AutoScale { get; set; }
        public AxisAppearance Appearance { get { return appearance; } }
        public List<ChartAxisItem> Items { get { return items; } }

        public void AddItem(ChartAxisItem item) { items.Add(item); }

        /// <summary>Adds axis items from min to max in the given step.</summary>
        public void AddRange(double minValue, double maxValue, double step)
        {
            if (step <= 0) return;
            for (double v = minValue; v <= maxValue + step / 1e6; v += step)
                items.Add(new ChartAxisItem(v.ToString(CultureInfo.CurrentCulture)) { Value = v });
        }
    }

    public class ChartMargins
    {
        /// <summary>
        /// The plot area margins are never read by Draw, so they do not change the layout here,
        /// unlike in Telerik's chart.
        /// </summary>
        public Telerik.Charting.Styles.Unit Top { get; set; }
        public Telerik.Charting.Styles.Unit Bottom { get; set; }
        public Telerik.Charting.Styles.Unit Left { get; set; }
        public Telerik.Charting.Styles.Unit Right { get; set; }
    }

    public class ChartDimensions
    {
        private readonly ChartMargins margins = new ChartMargins();
        public ChartMargins Margins { get { return margins; } }
    }

    public class PlotAreaAppearance
    {
        private readonly ChartDimensions dimensions = new ChartDimensions();
        public ChartDimensions Dimensions { get { return dimensions; } }
    }

    public class ChartPlotArea
    {
        private readonly ChartAxis xAxis = new ChartAxis();
        private readonly ChartAxis yAxis = new ChartAxis();
        private readonly PlotAreaAppearance appearance = new PlotAreaAppearance();
        public ChartAxis XAxis { get { return xAxis; } }
        public ChartAxis YAxis { get { return yAxis; } }
        public PlotAreaAppearance Appearance { get { return appearance; } }
    }

    public class DataManager
    {
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] ValuesYColumns { get; set; }
        public string ValuesXColumn { get; set; }
        public string LabelsColumn { get; set; }
    }
}

namespace Telerik.Web.UI
{
    /// <summary>The chart control: binds series from its data source and draws them in HTML.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadChart : WebControl, IPostBackEventHandler
    {
        private static readonly Color[] Palette =
        {
            Color.FromArgb(74, 125, 200), Color.FromArgb(230, 126, 34), Color.FromArgb(46, 160, 67), Color.FromArgb(192, 57, 43),
            Color.FromArgb(142, 68, 173), Color.FromArgb(127, 140, 141), Color.FromArgb(241, 196, 15), Color.FromArgb(22, 160, 133)
        };

        private readonly List<ChartSeries> series = new List<ChartSeries>();
        private readonly ChartTitle chartTitle = new ChartTitle();
        private readonly ChartLegend legend = new ChartLegend();
        private readonly ChartPlotArea plotArea = new ChartPlotArea();
        private readonly DataManager dataManager = new DataManager();

        public RadChart() : base(HtmlTextWriterTag.Div) { }

        public event ChartItemDataBoundEventHandler ItemDataBound;
        public event ChartClickEventHandler Click;

        [Browsable(false)]
        public object DataSource { get; set; }
        public string DataGroupColumn { get; set; }
        /// <summary>
        /// Skin and AutoLayout are stored but never read: colors come only from item or series
        /// MainColor or the fixed palette, whereas Telerik's chart picks a visual theme from Skin
        /// and arranges its parts when AutoLayout is set.
        /// </summary>
        public string Skin { get; set; }
        public ChartSeriesType DefaultType { get; set; }
        public bool AutoLayout { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<ChartSeries> Series { get { return series; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartTitle ChartTitle { get { return chartTitle; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartLegend Legend { get { return legend; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartPlotArea PlotArea { get { return plotArea; } }

        public DataManager DataManager { get { return dataManager; } }

        /// <summary>The chart model (this control).</summary>
        public RadChart Chart { get { return this; } }

        private static object Value(object row, string column)
        {
            object v = DataBinder.GetPropertyValue(row, column);
            return v == DBNull.Value ? null : v;
        }

        private static double Number(object v)
        {
            if (v == null) return 0;
            try { return Convert.ToDouble(v, CultureInfo.CurrentCulture); } catch { return 0; }
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            List<object> rows = Telerik.Web.UI.GridTableView.Resolve(DataSource).Cast<object>().ToList();
            List<string> numeric = new List<string>(), all = new List<string>();
            if (rows.Count > 0)
                foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(rows[0]))
                {
                    all.Add(p.Name);
                    Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    if (t != typeof(string) && t != typeof(DateTime) && t != typeof(bool) && (t.IsPrimitive || t == typeof(decimal))) numeric.Add(p.Name);
                }
            string labels = plotArea.XAxis.DataLabelsColumn;
            string[] yColumns = dataManager.ValuesYColumns;
            if (!string.IsNullOrEmpty(DataGroupColumn))
            {
                string y = yColumns != null && yColumns.Length > 0 ? yColumns[0] : numeric.FirstOrDefault(c => c != DataGroupColumn);
                series.Clear();
                string format = string.IsNullOrEmpty(legend.Appearance.GroupNameFormat) ? "#VALUE" : legend.Appearance.GroupNameFormat;
                foreach (IGrouping<string, object> g in rows.GroupBy(r => Convert.ToString(Value(r, DataGroupColumn))))
                {
                    ChartSeries s = new ChartSeries(format.Replace("#VALUE", g.Key).Replace("#NAME", DataGroupColumn), DefaultType) { DataYColumn = y };
                    series.Add(s);
                    BindSeries(s, g.ToList(), labels);
                }
            }
            else
            {
                if (series.Count == 0)
                {
                    IEnumerable<string> columns = yColumns != null && yColumns.Length > 0 ? yColumns : numeric.Where(c => c != labels && c != dataManager.ValuesXColumn);
                    foreach (string c in columns) series.Add(new ChartSeries(c, DefaultType) { DataYColumn = c });
                }
                foreach (ChartSeries s in series)
                {
                    if (string.IsNullOrEmpty(s.DataYColumn)) continue;
                    s.Items.Clear();
                    BindSeries(s, rows, labels);
                }
            }
        }

        private void BindSeries(ChartSeries s, List<object> rows, string labels)
        {
            // the columns as bound: what an ItemDataBound handler sets on the series (ProjectSummaryChart sets DataXColumn and
            // DataYColumn to a point's value) does not change the columns the other points are read from
            string y = s.DataYColumn, x = s.DataXColumn, labelColumn = !string.IsNullOrEmpty(s.DataLabelsColumn) ? s.DataLabelsColumn : labels;
            foreach (object row in rows)
            {
                ChartSeriesItem item = new ChartSeriesItem(Number(Value(row, y)));
                if (!string.IsNullOrEmpty(x)) item.XValue = Number(Value(row, x));
                if (!string.IsNullOrEmpty(labelColumn)) item.Name = Convert.ToString(Value(row, labelColumn));
                s.Items.Add(item);
                if (ItemDataBound != null) ItemDataBound(this, new ChartItemDataBoundEventArgs(s, item, row));
            }
        }

        private static string Css(Color c, int index)
        {
            if (c.IsEmpty || c.A == 0) c = Palette[index % Palette.Length];
            return "rgb(" + c.R + "," + c.G + "," + c.B + ")";
        }

        private static string Label(ChartSeries s, ChartSeriesItem item, double total)
        {
            if (!string.IsNullOrEmpty(item.Label.Text)) return item.Label.Text;
            string pattern = string.IsNullOrEmpty(s.DefaultLabelValue) ? "#Y" : s.DefaultLabelValue;
            double percent = total == 0 ? 0 : item.YValue * 100 / total;
            string text = Regex.Replace(pattern, "#(Y|%)(\\{([^}]*)\\})?", m =>
            {
                double v = m.Groups[1].Value == "Y" ? item.YValue : percent;
                string f = m.Groups[3].Success ? m.Groups[3].Value : (m.Groups[1].Value == "Y" ? "G" : "0.##");
                try { return v.ToString(f, CultureInfo.CurrentCulture) + (m.Groups[1].Value == "%" && !m.Groups[3].Success ? "%" : ""); }
                catch (FormatException) { return v.ToString(CultureInfo.CurrentCulture); }
            });
            return text.Replace("#ITEM", item.Name ?? "").Replace("#SERIES", s.Name ?? "");
        }

        /// <summary>Draws the current series (kept in view state so the chart stays after a postback without rebinding).</summary>
        private string Draw()
        {
            StringBuilder sb = new StringBuilder();
            if (chartTitle.Visible && !string.IsNullOrEmpty(chartTitle.TextBlock.Text))
                sb.Append("<div class=\"rcTitle\" style=\"font-weight:bold;text-align:center\">").Append(RadClient.Html(chartTitle.TextBlock.Text)).Append("</div>");
            List<ChartSeries> shown = series.Where(s => s.Items.Count > 0).ToList();
            bool pie = shown.Count > 0 && (shown[0].Type == ChartSeriesType.Pie || DefaultType == ChartSeriesType.Pie);
            if (pie)
            {
                ChartSeries s = shown[0];
                List<ChartSeriesItem> items = s.Items.Where(i => i.Visible && !i.Empty).ToList();
                double total = items.Sum(i => Math.Max(0, i.YValue)), at = 0;
                StringBuilder grad = new StringBuilder();
                StringBuilder leg = new StringBuilder();
                for (int k = 0; k < items.Count; k++)
                {
                    double share = total == 0 ? 0 : Math.Max(0, items[k].YValue) * 100 / total;
                    string color = Css(items[k].Appearance.FillStyle.MainColor, k);
                    grad.Append(k == 0 ? "" : ",").Append(color).Append(' ').Append(at.ToString("0.##", CultureInfo.InvariantCulture)).Append("% ")
                        .Append((at + share).ToString("0.##", CultureInfo.InvariantCulture)).Append('%');
                    at += share;
                    leg.Append("<tr><td><span style=\"display:inline-block;width:10px;height:10px;background:").Append(color).Append("\"></span></td><td>")
                        .Append(RadClient.Html(items[k].Name)).Append("</td><td style=\"text-align:right\">").Append(RadClient.Html(Label(s, items[k], total))).Append("</td></tr>");
                }
                sb.Append("<table class=\"rcPie\"><tr><td><div style=\"width:160px;height:160px;border-radius:50%;background:conic-gradient(")
                    .Append(grad.Length == 0 ? "#ddd 0 100%" : grad.ToString()).Append(")\"></div></td><td>");
                if (legend.Appearance.Visible) sb.Append("<table class=\"rcLegend\">").Append(leg).Append("</table>");
                sb.Append("</td></tr></table>");
                return sb.ToString();
            }
            // Every type other than Pie (Line, Area, StackedBar, Point) is drawn as horizontal
            // bars, one row per point index. Widths use the absolute value, so a negative value
            // looks like a positive one. Telerik's chart draws these types as lines, areas,
            // stacked bars and points, with bars below zero.
            double max = shown.SelectMany(s => s.Items).Where(i => i.Visible && !i.Empty).Select(i => Math.Abs(i.YValue)).DefaultIfEmpty(0).Max();
            int count = shown.Count == 0 ? 0 : shown.Max(s => s.Items.Count);
            sb.Append("<table class=\"rcBars\" style=\"width:100%\">");
            for (int p = 0; p < count; p++)
            {
                string name = p < plotArea.XAxis.Items.Count ? plotArea.XAxis.Items[p].TextBlock.Text : shown.Select(s => p < s.Items.Count ? s.Items[p].Name : null).FirstOrDefault(n => n != null);
                sb.Append("<tr><td class=\"rcAxisLabel\" style=\"white-space:nowrap\">").Append(RadClient.Html(name)).Append("</td><td style=\"width:100%\">");
                for (int k = 0; k < shown.Count; k++)
                {
                    if (p >= shown[k].Items.Count) continue;
                    ChartSeriesItem item = shown[k].Items[p];
                    if (!item.Visible || item.Empty) continue;
                    double w = max == 0 ? 0 : Math.Abs(item.YValue) * 100 / max;
                    Color main = !item.Appearance.FillStyle.MainColor.IsEmpty ? item.Appearance.FillStyle.MainColor : shown[k].Appearance.FillStyle.MainColor;
                    sb.Append("<div title=\"").Append(RadClient.Html(shown[k].Name)).Append("\" style=\"white-space:nowrap\"");
                    if (Click != null) sb.Append(" onclick=\"").Append(RadClient.Html(RadClient.PostBack(this, series.IndexOf(shown[k]) + ":" + p))).Append("\"");
                    sb.Append("><span style=\"display:inline-block;height:12px;width:")
                        .Append(w.ToString("0.##", CultureInfo.InvariantCulture)).Append("%;background:").Append(Css(main, shown.Count > 1 ? k : p))
                        .Append("\"></span> ").Append(RadClient.Html(Label(shown[k], item, shown[k].Items.Sum(i => i.YValue)))).Append("</div>");
                }
                sb.Append("</td></tr>");
            }
            sb.Append("</table>");
            if (legend.Appearance.Visible && shown.Count > 1)
            {
                sb.Append("<div class=\"rcLegend\">");
                for (int k = 0; k < shown.Count; k++)
                    sb.Append("<span style=\"margin-right:8px\"><span style=\"display:inline-block;width:10px;height:10px;background:")
                        .Append(Css(shown[k].Appearance.FillStyle.MainColor, k)).Append("\"></span> ").Append(RadClient.Html(shown[k].Name)).Append("</span>");
                sb.Append("</div>");
            }
            return sb.ToString();
        }

        /// <summary>A click on a bar ("series:item"); the series and item are given when the chart was bound in this request.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            string[] a = eventArgument.Split(':');
            int k, p;
            if (Click == null || a.Length != 2 || !int.TryParse(a[0], out k) || !int.TryParse(a[1], out p)) return;
            ChartSeries s = k >= 0 && k < series.Count ? series[k] : null;
            Click(this, new ChartClickEventArgs(s, s != null && p >= 0 && p < s.Items.Count ? s.Items[p] : null));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Click != null) RadClient.Register(this);
            if (series.Count > 0 || ViewState["html"] == null) ViewState["html"] = Draw();
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("RadChart " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write((string)ViewState["html"] ?? "");
        }
    }
}
