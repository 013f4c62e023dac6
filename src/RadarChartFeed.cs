/*
 * At start, sets the Player 1 value on radar axis A to 10 if a RadarChart is on this object.
 */
using UnityEngine;
using ChartAndGraph;
public class RadarChartFeed : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        RadarChart chart = GetComponent<RadarChart> ();
        if (chart != null) {
            chart.DataSource.SetValue ("Player 1", "A", 10);
        }
    }

    void Update ()
    {
    }
}
