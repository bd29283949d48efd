// Stand-in for System.Windows.Forms.DataVisualization.Charting (Mono's assembly of that name throws NotImplementedException): the chart's collections, with only the members the program calls; changing one repaints the chart.

using System.Collections.ObjectModel;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public abstract class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        private readonly Chart chart;

        internal ChartNamedElementCollection(Chart chart)
        {
            this.chart = chart;
        }

        public T this[string name]
        {
            get
            {
                T item = FindByName(name);
                if (item == null)
                {
                    throw new ArgumentException("A chart element with the name '" + name + "' could not be found in the '" + GetType().Name + "'.");
                }
                return item;
            }
        }

        public T FindByName(string name)
        {
            foreach (T item in this)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }

        protected override void InsertItem(int index, T item)
        {
            // Unlike the library, which throws ArgumentException when a name is already in the
            // collection, this stub adds duplicates. FindByName and the string indexer then return
            // the first element with that name.
            base.InsertItem(index, item);
            item.chart = chart;
            chart.Invalidate();
        }

        protected override void SetItem(int index, T item)
        {
            this[index].chart = null;
            base.SetItem(index, item);
            item.chart = chart;
            chart.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            this[index].chart = null;
            base.RemoveItem(index);
            chart.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                item.chart = null;
            }
            base.ClearItems();
            chart.Invalidate();
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart chart) : base(chart)
        {
        }
    }

    public class LegendCollection : ChartNamedElementCollection<Legend>
    {
        internal LegendCollection(Chart chart) : base(chart)
        {
        }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart chart) : base(chart)
        {
        }

        public Series Add(string name)
        {
            Series series = new Series { Name = name };
            Add(series);
            return series;
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        // valueName is "X", "Y" or "Y1", "Y2"...; returns the first point with the largest value, or null.
        public DataPoint FindMaxByValue(string valueName)
        {
            DataPoint max = null;
            foreach (DataPoint point in this)
            {
                if (max == null || ValueOf(point, valueName) > ValueOf(max, valueName))
                {
                    max = point;
                }
            }
            return max;
        }

        private static double ValueOf(DataPoint point, string valueName)
        {
            if (valueName == "X")
            {
                return point.XValue;
            }
            if (valueName == "Y")
            {
                return point.YValues[0];
            }
            if (valueName.StartsWith("Y") && int.TryParse(valueName.Substring(1), out int n) && n >= 1 && n <= point.YValues.Length)
            {
                return point.YValues[n - 1];
            }
            throw new ArgumentException("Value name '" + valueName + "' is not supported.", nameof(valueName));
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            item.series = series;
            series.OwnerChart?.Invalidate();
        }

        protected override void SetItem(int index, DataPoint item)
        {
            this[index].series = null;
            base.SetItem(index, item);
            item.series = series;
            series.OwnerChart?.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            this[index].series = null;
            base.RemoveItem(index);
            series.OwnerChart?.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (DataPoint item in this)
            {
                item.series = null;
            }
            base.ClearItems();
            series.OwnerChart?.Invalidate();
        }
    }
}
