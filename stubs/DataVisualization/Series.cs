// Stand-in for System.Web.DataVisualization's chart model (Series, DataPoint, Title, ChartArea, Axis), written from the calls ShowCostDatabaseReports makes.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;

namespace System.Web.UI.DataVisualization.Charting
{
    /// <summary>
    /// Only these five of the library's chart types exist, so markup naming another type, such as
    /// Column, cannot be parsed.
    /// </summary>
    public enum SeriesChartType { Point, FastPoint, Line, FastLine, Spline }

    public enum AxisType { Primary, Secondary }

    public class DataPoint
    {
        public DataPoint() { YValues = new double[1]; }
        public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }
        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }
    }

    /// <summary>One data series; in markup it names the data source fields it is bound to.</summary>
    public class Series
    {
        private readonly DataPointCollection points = new DataPointCollection();

        /// <summary>
        /// A new Series here is a Point series, while the library's Series defaults to Column.
        /// </summary>
        public Series() { ChartType = SeriesChartType.Point; Color = Color.Empty; MarkerSize = 5; BorderWidth = 1; }
        public Series(string name) : this() { Name = name; }

        public string Name { get; set; }
        public SeriesChartType ChartType { get; set; }
        public AxisType YAxisType { get; set; }
        public string XValueMember { get; set; }
        /// <summary>Data field of the Y value (the first of a comma-separated list).</summary>
        public string YValueMembers { get; set; }
        public Color Color { get; set; }
        public int MarkerSize { get; set; }
        public int BorderWidth { get; set; }
        public string LegendText { get; set; }
        public bool IsVisibleInLegend { get; set; } = true;

        [Browsable(false)]
        public DataPointCollection Points { get { return points; } }
    }

    public class SeriesCollection : Collection<Series> { }

    public class Title
    {
        public Title() { }
        public Title(string text) { Text = text; }
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class TitleCollection : Collection<Title> { }

    public class Axis
    {
        public string Title { get; set; }
    }

    [ParseChildren(true)]
    public class ChartArea
    {
        private readonly Axis axisX = new Axis(), axisY = new Axis(), axisY2 = new Axis();
        public string Name { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Axis AxisX { get { return axisX; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Axis AxisY { get { return axisY; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Axis AxisY2 { get { return axisY2; } }
    }

    public class ChartAreaCollection : Collection<ChartArea> { }
}
