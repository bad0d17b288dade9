// Stand-in for System.Web.DataVisualization's DataManipulator: the Forecasting formula (regression of one series into another).
using System;
using System.Globalization;
using System.Linq;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum FinancialFormula { Forecasting }

    public class DataManipulator
    {
        /// <summary>
        /// Forecasting: parameters "RegressionType,Period,ApproxError,ForecastError"; RegressionType Linear or Power.
        /// Fills output with the regression curve at the input's X values and Period further steps.
        /// </summary>
        public void FinancialFormula(FinancialFormula formulaName, string parameters, Series inputSeries, Series outputSeries)
        {
            string[] args = (parameters ?? "").Split(',');
            string type = args[0].Trim();
            int period = args.Length > 1 && args[1].Trim().Length > 0 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 0;
            bool power = type.Equals("Power", StringComparison.OrdinalIgnoreCase);
            if (!power && !type.Equals("Linear", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Regression type " + type);

            // y = a + b*x, or for Power ln y = ln a + b*ln x (only positive values take part)
            var pts = inputSeries.Points
                .Where(p => !power || (p.XValue > 0 && p.YValues[0] > 0))
                .Select(p => power ? new[] { Math.Log(p.XValue), Math.Log(p.YValues[0]) } : new[] { p.XValue, p.YValues[0] })
                .ToList();
            if (pts.Count < 2)
                throw new InvalidOperationException("Not enough data points to calculate the regression.");
            double n = pts.Count, sx = pts.Sum(p => p[0]), sy = pts.Sum(p => p[1]);
            double sxx = pts.Sum(p => p[0] * p[0]), sxy = pts.Sum(p => p[0] * p[1]);
            double den = n * sxx - sx * sx;
            if (den == 0)
                throw new InvalidOperationException("The X values do not allow a regression.");
            double b = (n * sxy - sx * sy) / den, a = (sy - b * sx) / n;

            var xs = inputSeries.Points.Select(p => p.XValue).Where(x => !power || x > 0).Distinct().OrderBy(x => x).ToList();
            double step = xs.Count > 1 ? (xs[xs.Count - 1] - xs[0]) / (xs.Count - 1) : 1;
            for (int i = 1; i <= period; i++)
                xs.Add(xs[xs.Count - 1] + step);

            outputSeries.Points.Clear();
            foreach (double x in xs)
                outputSeries.Points.AddXY(x, power ? Math.Exp(a) * Math.Pow(x, b) : a + b * x);
        }
    }
}
