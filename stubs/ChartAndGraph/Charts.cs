// Stand-in for the ChartAndGraph renderer (GraphChart, BarChart, PieChart, RadarChart, axes): the charts keep their
// categories and values in memory and draw nothing; an unknown category is created, not refused. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ChartAndGraph
{
    public abstract class GraphChartBase : MonoBehaviour
    {
        public GraphData DataSource { get; } = new GraphData();
    }

    public class GraphChart : GraphChartBase { }

    public class GraphData
    {
        /// <summary>The points of each category as (x, y, size), a date x in seconds since 1970; for the tests to read.</summary>
        public readonly Dictionary<string, List<(double x, double y, double size)>> Points = new Dictionary<string, List<(double x, double y, double size)>>();

        /// <summary>Batches only spare redrawing, and nothing is drawn here.</summary>
        public void StartBatch() { }
        public void EndBatch() { }

        public void ClearCategory(string category) { Points[category] = new List<(double x, double y, double size)>(); }

        public void AddPointToCategory(string category, double x, double y, double pointSize = -1)
        {
            if (!Points.ContainsKey(category)) ClearCategory(category);
            Points[category].Add((x, y, pointSize));
        }

        public void AddPointToCategory(string category, DateTime x, double y, double pointSize = -1)
        {
            AddPointToCategory(category, (x - DateTime.UnixEpoch).TotalSeconds, y, pointSize);
        }
    }

    public class BarChart : MonoBehaviour
    {
        public BarData DataSource { get; } = new BarData();
    }

    public class BarData
    {
        private readonly List<string> categories = new List<string>(), groups = new List<string>();
        private readonly Dictionary<(string, string), double> values = new Dictionary<(string, string), double>();

        public bool AutomaticMaxValue { get; set; } = true;
        public bool AutomaticMinValue { get; set; } = true;
        public double MaxValue { get; set; }
        public double MinValue { get; set; }
        public int TotalCategories { get { return categories.Count; } }
        public int TotalGroups { get { return groups.Count; } }
        public string GetCategoryName(int index) { return categories[index]; }
        public string GetGroupName(int index) { return groups[index]; }
        public void StartBatch() { }
        public void EndBatch() { }

        public void SetValue(string category, string group, double amount)
        {
            if (!categories.Contains(category)) categories.Add(category);
            if (!groups.Contains(group)) groups.Add(group);
            values[(category, group)] = amount;
        }

        /// <summary>Nothing is animated here: the bar takes its value at once.</summary>
        public void SlideValue(string category, string group, double amount, float slideTime, AnimationCurve curve = null) { SetValue(category, group, amount); }

        public double GetValue(string category, string group) { return values.TryGetValue((category, group), out double v) ? v : 0; }

        /// <summary>Automatic: the range of the values and of the bars' base, 0.</summary>
        public double GetMaxValue() { return AutomaticMaxValue ? values.Values.Append(0d).Max() : MaxValue; }
        public double GetMinValue() { return AutomaticMinValue ? values.Values.Append(0d).Min() : MinValue; }
    }

    public class PieChart : MonoBehaviour
    {
        public PieData DataSource { get; } = new PieData();
    }

    public class PieData
    {
        /// <summary>The value of each category; for the tests to read.</summary>
        public readonly Dictionary<string, double> Values = new Dictionary<string, double>();
        public void SetValue(string category, double value) { Values[category] = value; }
        public void SlideValue(string category, double value, float slideTime) { SetValue(category, value); }
    }

    public class RadarChart : MonoBehaviour
    {
        public RadarData DataSource { get; } = new RadarData();
    }

    public class RadarData
    {
        /// <summary>The value of each (category, group); for the tests to read.</summary>
        public readonly Dictionary<(string category, string group), double> Values = new Dictionary<(string category, string group), double>();
        public void SetValue(string category, string group, double value) { Values[(category, group)] = value; }
    }

    public struct AxisDivisions
    {
        public int Total;
    }

    public class VerticalAxis : MonoBehaviour
    {
        public AxisDivisions MainDivisions;
    }

    public class HorizontalAxis : MonoBehaviour
    {
        public AxisDivisions MainDivisions;
    }
}
