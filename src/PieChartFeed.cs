using UnityEngine;
using ChartAndGraph;
public class PieChartFeed : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        PieChart chart = GetComponent<PieChart> ();
        if (chart != null) {
            // assume Player 1 and Player 2 categories confiured in pie chart info
            chart.DataSource.SlideValue ("Player 1", 50, 10f); // will smoothly animate
            chart.DataSource.SetValue ("Player 2", UnityEngine.Random.value * 10f); // will show immediately
        }
    }
}
