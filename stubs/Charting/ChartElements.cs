// Stand-in for System.Windows.Forms.DataVisualization.Charting (Mono's assembly of that name throws NotImplementedException): the chart elements, with only the members the program calls; setting a property repaints the owning chart.

using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public abstract class ChartElement
    {
        internal abstract Chart OwnerChart { get; }

        protected void Set<T>(ref T field, T value)
        {
            field = value;
            OwnerChart?.Invalidate();
        }
    }

    public abstract class ChartNamedElement : ChartElement
    {
        private string name = "";

        // Set by the collection the element is in.
        internal Chart chart;

        internal override Chart OwnerChart => chart;

        public string Name
        {
            get => name;
            set => Set(ref name, value);
        }
    }

    public class ChartArea : ChartNamedElement
    {
        private bool visible = true;

        public ChartArea()
        {
            AxisX = new Axis(this);
            AxisY = new Axis(this);
        }

        public bool Visible
        {
            get => visible;
            set => Set(ref visible, value);
        }

        public Axis AxisX { get; }

        public Axis AxisY { get; }
    }

    public class Axis : ChartElement
    {
        private readonly ChartArea area;
        private string title = "";
        private double minimum = double.NaN;
        private double maximum = double.NaN;
        private double interval = double.NaN;

        internal Axis(ChartArea area)
        {
            this.area = area;
            MajorGrid = new Grid(area);
            LabelStyle = new LabelStyle(area);
        }

        internal override Chart OwnerChart => area.OwnerChart;

        public string Title
        {
            get => title;
            set => Set(ref title, value);
        }

        public Grid MajorGrid { get; }

        public LabelStyle LabelStyle { get; }

        // double.NaN means "auto", as in the real library.
        public double Minimum
        {
            get => minimum;
            set => Set(ref minimum, value);
        }

        public double Maximum
        {
            get => maximum;
            set => Set(ref maximum, value);
        }

        public double Interval
        {
            get => interval;
            set => Set(ref interval, value);
        }
    }

    public class Grid : ChartElement
    {
        private readonly ChartArea area;
        private Color lineColor = Color.Black;

        internal Grid(ChartArea area)
        {
            this.area = area;
        }

        internal override Chart OwnerChart => area.OwnerChart;

        public Color LineColor
        {
            get => lineColor;
            set => Set(ref lineColor, value);
        }
    }

    public class LabelStyle : ChartElement
    {
        private readonly ChartArea area;
        private string format = "";

        internal LabelStyle(ChartArea area)
        {
            this.area = area;
        }

        internal override Chart OwnerChart => area.OwnerChart;

        // A .NET format string, e.g. "N0", or one in braces, e.g. "{#,##0}".
        public string Format
        {
            get => format;
            set => Set(ref format, value);
        }
    }

    public class Legend : ChartNamedElement
    {
        private bool enabled = true;
        private Docking docking = Docking.Right;
        private string dockedToChartArea = "NotSet";
        private bool isDockedInsideChartArea = true;

        public bool Enabled
        {
            get => enabled;
            set => Set(ref enabled, value);
        }

        public Docking Docking
        {
            get => docking;
            set => Set(ref docking, value);
        }

        // Kept but not used for placing: the stand-in draws one chart area.
        public string DockedToChartArea
        {
            get => dockedToChartArea;
            set => Set(ref dockedToChartArea, value);
        }

        // Kept but not used for placing: the legend is always drawn beside the plot.
        public bool IsDockedInsideChartArea
        {
            get => isDockedInsideChartArea;
            set => Set(ref isDockedInsideChartArea, value);
        }
    }

    public class Series : ChartNamedElement
    {
        private string chartArea = "";
        private string legend = "";
        /// <summary>
        /// Unlike the library, where a new series defaults to a Column chart, this stub defaults to
        /// Line, so code that never sets ChartType draws a line here.
        /// </summary>
        private SeriesChartType chartType = SeriesChartType.Line;
        private ChartValueType xValueType = ChartValueType.Auto;
        private ChartValueType yValueType = ChartValueType.Auto;
        private Color color = Color.Empty;
        private Color borderColor = Color.Empty;
        private ChartDashStyle borderDashStyle = ChartDashStyle.Solid;
        private int borderWidth = 1;
        private string label = "";
        private bool enabled = true;

        public Series()
        {
            Points = new DataPointCollection(this);
        }

        // An empty name means the first chart area / legend.
        public string ChartArea
        {
            get => chartArea;
            set => Set(ref chartArea, value);
        }

        public string Legend
        {
            get => legend;
            set => Set(ref legend, value);
        }

        public DataPointCollection Points { get; }

        public SeriesChartType ChartType
        {
            get => chartType;
            set => Set(ref chartType, value);
        }

        public ChartValueType XValueType
        {
            get => xValueType;
            set => Set(ref xValueType, value);
        }

        public ChartValueType YValueType
        {
            get => yValueType;
            set => Set(ref yValueType, value);
        }

        public Color Color
        {
            get => color;
            set => Set(ref color, value);
        }

        public Color BorderColor
        {
            get => borderColor;
            set => Set(ref borderColor, value);
        }

        public ChartDashStyle BorderDashStyle
        {
            get => borderDashStyle;
            set => Set(ref borderDashStyle, value);
        }

        public int BorderWidth
        {
            get => borderWidth;
            set => Set(ref borderWidth, value);
        }

        // Label for the points that have none of their own; may hold #VALY{format}.
        public string Label
        {
            get => label;
            set => Set(ref label, value);
        }

        public bool Enabled
        {
            get => enabled;
            set => Set(ref enabled, value);
        }
    }

    public class DataPoint : ChartElement
    {
        private double xValue;
        private double[] yValues;
        private MarkerStyle markerStyle = MarkerStyle.None;
        private int markerSize = 5;
        private string label = "";

        // Set by the DataPointCollection the point is in.
        internal Series series;

        public DataPoint(double xValue, double yValue)
        {
            this.xValue = xValue;
            yValues = new[] { yValue };
        }

        internal override Chart OwnerChart => series?.OwnerChart;

        public double XValue
        {
            get => xValue;
            set => Set(ref xValue, value);
        }

        public double[] YValues
        {
            get => yValues;
            set => Set(ref yValues, value);
        }

        public MarkerStyle MarkerStyle
        {
            get => markerStyle;
            set => Set(ref markerStyle, value);
        }

        public int MarkerSize
        {
            get => markerSize;
            set => Set(ref markerSize, value);
        }

        // May hold #VALY or #VALY{format}, replaced by the Y value when drawn.
        public string Label
        {
            get => label;
            set => Set(ref label, value);
        }
    }

    public class HitTestResult
    {
        internal HitTestResult(ChartElementType chartElementType, ChartArea chartArea, Series series, object obj)
        {
            ChartElementType = chartElementType;
            ChartArea = chartArea;
            Series = series;
            Object = obj;
        }

        public ChartElementType ChartElementType { get; }

        public ChartArea ChartArea { get; }

        public Series Series { get; }

        public object Object { get; }
    }
}
