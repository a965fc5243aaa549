// Plain stand-in for the LiveCharts 0.9 chart library (LiveCharts, LiveCharts.Defaults and
// LiveCharts.Wpf). It holds the series and axes that the windows set and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace LiveCharts
{
    public enum LegendLocation
    {
        None,
        Top,
        Bottom,
        Left,
        Right,
    }

    public class ChartValues<T> : ObservableCollection<T>
    {
    }

    public class SeriesCollection : ObservableCollection<Wpf.LineSeries>
    {
    }
}

namespace LiveCharts.Defaults
{
    public class ObservablePoint
    {
        public ObservablePoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace LiveCharts.Wpf
{
    public enum DefaultGeometries
    {
        None,
        Circle,
        Square,
        Diamond,
        Triangle,
        Cross,
    }

    public class LineSeries
    {
        public string Title { get; set; }
        public IList Values { get; set; }
        public DefaultGeometries PointGeometry { get; set; }
        public double PointGeometrySize { get; set; }
        public double LineSmoothness { get; set; }
    }

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelFormatterProperty =
            DependencyProperty.Register("LabelFormatter", typeof(Func<double, string>), typeof(Axis));

        public string Title { get; set; }

        public Func<double, string> LabelFormatter
        {
            get { return (Func<double, string>)GetValue(LabelFormatterProperty); }
            set { SetValue(LabelFormatterProperty, value); }
        }
    }

    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register("Series", typeof(SeriesCollection), typeof(CartesianChart));

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        public LegendLocation LegendLocation { get; set; }
        public List<Axis> AxisX { get; } = new List<Axis>();
        public List<Axis> AxisY { get; } = new List<Axis>();
    }
}
