/*
 * Replaces both player categories of the graph on this object with ten random points each, with x
 * and y between 0 and 10 and a third value between 0 and 3.
 */
using UnityEngine;
using ChartAndGraph;
namespace ChartAndGraph
{
    class BubbleGraphFeed : MonoBehaviour
    {
        void Start ()
        {
            GraphChartBase chart = GetComponent<GraphChartBase> ();
            if (chart != null) {
                // Clearing and all twenty additions sit inside one batch, so the graph is redrawn
                // once at EndBatch.
                chart.DataSource.StartBatch ();
                chart.DataSource.ClearCategory ("Player 1");
                chart.DataSource.ClearCategory ("Player 2");
                for (int i = 0; i < 10; i++) {
                    chart.DataSource.AddPointToCategory ("Player 1", UnityEngine.Random.value * 10f, UnityEngine.Random.value * 10f, UnityEngine.Random.value * 3f);
                    chart.DataSource.AddPointToCategory ("Player 2", UnityEngine.Random.value * 10f, UnityEngine.Random.value * 10f, UnityEngine.Random.value * 3f);
                }
                chart.DataSource.EndBatch ();
            }
        }
    }

}
