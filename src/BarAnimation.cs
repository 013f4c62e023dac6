/*
 * Replays the bar chart's current data as a grow-from-zero animation. Start finds the BarChart on
 * this object and, if AnimateOnStart is set, calls Animate, which zeroes every category and group
 * value and slides each back to its original value over AnimationTime seconds along Curve.
 */
using UnityEngine;
using ChartAndGraph;

public class BarAnimation : MonoBehaviour 
{

	/// <summary>
	/// Stays null when no BarChart is on this object, and Animate then does nothing.
	/// </summary>
	private BarChart barChart;
	public AnimationCurve Curve = AnimationCurve.Linear(0, 0, 1, 1);
	public bool AnimateOnStart = true;
	public float AnimationTime = 3f;
	// Use this for initialization
	void Start () 
	{
        barChart = GetComponent<BarChart>();
        if (AnimateOnStart)
        {
			Animate();
        }
	}

	public void Animate()
    {
		if(barChart != null)
        {
            // The range is read before any value is zeroed and then pinned with automatic scaling
            // off, so the axis keeps its full scale instead of collapsing while values start at
            // zero.
            double maxValue = barChart.DataSource.GetMaxValue();
            double minvalue = barChart.DataSource.GetMinValue();
            barChart.DataSource.StartBatch();
            barChart.DataSource.AutomaticMaxValue = false;
            barChart.DataSource.AutomaticMinValue = false;
            barChart.DataSource.MaxValue = maxValue;
            barChart.DataSource.MinValue = minvalue;
            for (int category = 0; category < barChart.DataSource.TotalCategories; category++)
            {
                for ( int group = 0; group < barChart.DataSource.TotalGroups; group++)
                {
                    string categoryname = barChart.DataSource.GetCategoryName(category);
                    string groupname = barChart.DataSource.GetGroupName(group);
                    double value = barChart.DataSource.GetValue(categoryname, groupname);
                    barChart.DataSource.SetValue(categoryname, groupname, 0f);
                    barChart.DataSource.SlideValue(categoryname, groupname, value, AnimationTime, Curve);
                }
            }
			barChart.DataSource.EndBatch();

        }
    }
	// Update is called once per frame
	void Update () 
	{
        
	}
}
