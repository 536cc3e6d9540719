using System;
using System.Collections.Generic;
using ZedGraph;

namespace USB_link
{
    /// <summary>
    /// Which logged value a SampleMultiPointList plots as Y. AllYValues plots the first value;
    /// (PerfDataType)(1 + i) plots value i, in the order of the value box.
    /// </summary>
    public enum PerfDataType
    {
        AllYValues = 0
    }

    /// <summary>
    /// One reading on the graph: its time as an XDate and a copy of its logged values.
    /// </summary>
    public class PerformanceData
    {
        public double Time;
        public double[] Values;

        public PerformanceData(double time, double[] values)
        {
            Time = time;
            Values = (double[])values.Clone();
        }
    }

    /// <summary>
    /// The readings of one curve. X is the reading's time; Y is the value that YData picks, so the
    /// value box can switch what a curve shows without rebuilding it.
    /// </summary>
    public class SampleMultiPointList : IPointList
    {
        private List<PerformanceData> DataCollection = new List<PerformanceData>();

        public PerfDataType YData = PerfDataType.AllYValues;

        public void Add(PerformanceData perfData)
        {
            DataCollection.Add(perfData);
        }

        public void Clear()
        {
            DataCollection.Clear();
        }

        /// <summary>
        /// Puts the readings in time order.
        /// </summary>
        public void Sort()
        {
            DataCollection.Sort((a, b) => a.Time.CompareTo(b.Time));
        }

        public int Count
        {
            get { return DataCollection.Count; }
        }

        public PointPair this[int index]
        {
            get
            {
                PerformanceData perfData = DataCollection[index];
                int value_index = (YData == PerfDataType.AllYValues) ? 0 : (int)YData - 1;
                return new PointPair(perfData.Time, perfData.Values[value_index]);
            }
        }

        public SampleMultiPointList Clone()
        {
            SampleMultiPointList copy = new SampleMultiPointList();
            copy.DataCollection.AddRange(DataCollection);
            copy.YData = YData;
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
