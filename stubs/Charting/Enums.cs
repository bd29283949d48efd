// Stand-in for System.Windows.Forms.DataVisualization.Charting (Mono's assembly of that name throws NotImplementedException): the enums the program uses, with only the members it uses plus the default.

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartElementType
    {
        Nothing,
        DataPoint
    }

    public enum MarkerStyle
    {
        None,
        Diamond
    }

    public enum ChartValueType
    {
        Auto,
        Double
    }

    // Every series is drawn as a line, so Line is also the default.
    public enum SeriesChartType
    {
        Line
    }

    public enum ChartDashStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }

    public enum Docking
    {
        Right,
        Bottom
    }

    public enum ChartImageFormat
    {
        Bmp
    }
}
