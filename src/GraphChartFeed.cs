/*
 * Refills the two player categories of the graph on this object with thirty random points each,
 * with x and y between 0 and 10, clearing first so old points don't remain.
 */
using UnityEngine;
using ChartAndGraph;
public class GraphChartFeed : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        GraphChartBase chart = GetComponent<GraphChartBase> ();
        if (chart != null) {
            chart.DataSource.StartBatch ();
            chart.DataSource.ClearCategory ("Player 1");
            chart.DataSource.ClearCategory ("Player 2");
            for (int i = 0; i < 30; i++) {
                // The third argument is a fixed -1 here, not a random size.
                chart.DataSource.AddPointToCategory ("Player 1", UnityEngine.Random.value * 10f, UnityEngine.Random.value * 10f, -1f);
                chart.DataSource.AddPointToCategory ("Player 2", UnityEngine.Random.value * 10f, UnityEngine.Random.value * 10f, -1f);
            }
            chart.DataSource.EndBatch ();
        }
    }
}
