/*
 * Feeds the BarChart on this object once at start: one value appears at once, and another slides
 * to a random target between 0 and 20 over 40 seconds.
 */
using UnityEngine;
using ChartAndGraph;
public class BarChartFeed : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        BarChart chart = GetComponent<BarChart> ();
        if (chart != null) {
            chart.DataSource.SetValue ("Player 1", "Value 1", UnityEngine.Random.value * 20f);
            chart.DataSource.SlideValue ("Player 2", "Value 1", UnityEngine.Random.value * 20f, 40f);
        }
    }

    void Update ()
    {
    }
}
