using UnityEngine;
using ChartAndGraph;
using System;
public class SimpleGraphDemo : MonoBehaviour
{
    public GraphChart Graph;
    public int TotalPoints = 10;
    void Start ()
    {
        if (Graph == null) // the ChartGraph info is obtained via the inspector
            return;

        // The x axis starts TotalPoints days from now and moves one day per point. With 10 points
        // it runs from day +10 to day +19.
        DateTime date = DateTime.Now.AddDays (TotalPoints);
        Graph.DataSource.StartBatch (); // calling StartBatch allows changing the graph data without redrawing the graph for every change
        Graph.DataSource.ClearCategory ("Achivments Per Day"); // clear the "Achivments Per Day" category. this category is defined using the GraphChart inspector
        for (int i = 0; i < TotalPoints; i++) {
            Graph.DataSource.AddPointToCategory ("Achivments Per Day", date, UnityEngine.Random.value * 30f, -1f); // each time we call AddPointToCategory 
            date = date + TimeSpan.FromDays (1);
        }
        Graph.DataSource.EndBatch (); // finally calling EndBatch , will draw the graph
    }

    void Update ()
    {
    }
}
