// Stand-in for DevExpress WPF: DevExpress.Xpf.Charts (line chart) and DevExpress.Xpf.Gauges (state indicator lamp).
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    /// <summary>A chart drawn by its <see cref="Diagram"/>.</summary>
    public class ChartControl : Control
    {
        public static readonly DependencyProperty DiagramProperty = Dp.Register<ChartControl, Diagram>("Diagram");

        public Diagram Diagram
        {
            get { return (Diagram)GetValue(DiagramProperty); }
            set { SetValue(DiagramProperty, value); }
        }
    }

    public abstract class Diagram : FrameworkContentElement
    {
    }

    /// <summary>A two-axis diagram showing its series.</summary>
    [ContentProperty("Series")]
    public class XYDiagram2D : Diagram
    {
        private readonly ObservableCollection<Series> _series = new ObservableCollection<Series>();

        public ObservableCollection<Series> Series
        {
            get { return _series; }
        }
    }

    public abstract class Series : FrameworkContentElement
    {
    }

    /// <summary>Points joined by lines.</summary>
    public class LineSeries2D : Series
    {
    }
}

namespace DevExpress.Xpf.Gauges
{
    /// <summary>Shows one of the states of its <see cref="Model"/> (<see cref="StateIndex"/>), such as a lamp's colours.</summary>
    public class StateIndicatorControl : Control
    {
        public static readonly DependencyProperty ModelProperty = Dp.Register<StateIndicatorControl, StateIndicatorModel>("Model");

        public static readonly DependencyProperty StateIndexProperty = Dp.Register<StateIndicatorControl, int>("StateIndex");

        public StateIndicatorModel Model
        {
            get { return (StateIndicatorModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public int StateIndex
        {
            get { return (int)GetValue(StateIndexProperty); }
            set { SetValue(StateIndexProperty, value); }
        }
    }

    public abstract class StateIndicatorModel : FrameworkContentElement
    {
    }

    /// <summary>A lamp: off, green, yellow or red by state index.</summary>
    public class LampStateIndicatorModel : StateIndicatorModel
    {
    }
}
