/*
 * Draws one rank-over-distance line per runner each time the component is enabled. OnEnable sizes
 * the axes from SingletonManager, with vertical divisions set to the number of GraphManager
 * entries and horizontal divisions set to trackSelected over Graph_XAxixFrequency. Inside one
 * batch it clears the eight player categories and adds a (0,0) start point per runner. Then, for
 * each checkpoint from 1 to horzontalDivition, it adds the runner's rank at x = checkpoint ×
 * Graph_XAxixFrequency. Runners map to Player 1..8 by the order GraphManager enumerates them.
 * Ranks come from each GraphController's playerLevelUpdation, keyed by checkpoint index.
 */
using FitnessRun;
using UnityEngine;
using ChartAndGraph;
using System.Collections.Generic;
using System;
public class MultipleGraphDemo : MonoBehaviour
{
    public GraphChart Graph;
    /// <summary>
    /// Checkpoint count along x, set in OnEnable before CreateGraph reads it as the loop bound.
    /// </summary>
    int horzontalDivition;
    [HideInInspector]
    public int TotalPoints = 5;
    void OnEnable ()
    {
        if (Graph == null) // the ChartGraph info is obtained via the inspector
            return;
        // Example: trackSelected 1000 and Graph_XAxixFrequency 100 give 10 checkpoints, plotted at
        // x = 100, 200 … 1000.
        horzontalDivition = ((int)SingletonManager.Instance.trackSelected / SingletonManager.Instance.Graph_XAxixFrequency);
        // One vertical division per runner, matching the possible ranks 1..N.
        Graph.transform.GetComponent<VerticalAxis>().MainDivisions.Total = SingletonManager.Instance.GraphManager.Count;
        Graph.transform.GetComponent<HorizontalAxis>().MainDivisions.Total = horzontalDivition;

        Graph.DataSource.StartBatch (); // calling StartBatch allows changing the graph data without redrawing the graph for every change
        // OnEnable can run again after a disable, so old points are removed first to avoid
        // duplicated lines.
        clear();
        InitPlayerPositionInGraph();
        CreateGraph();
        Graph.DataSource.EndBatch (); // finally calling EndBatch , will draw the graph
    }

    /// <summary>
    /// Clears exactly the eight category names that the switch statements below can write to.
    /// </summary>
    private void clear()
    {
        Graph.DataSource.ClearCategory("Player 1");
        Graph.DataSource.ClearCategory("Player 2");
        Graph.DataSource.ClearCategory("Player 3");
        Graph.DataSource.ClearCategory("Player 4");
        Graph.DataSource.ClearCategory("Player 5");
        Graph.DataSource.ClearCategory("Player 6");
        Graph.DataSource.ClearCategory("Player 7");
        Graph.DataSource.ClearCategory("Player 8");
    }

    void CreateGraph()
    {
        // Starts at 1 because x 0 holds the start point added by InitPlayerPositionInGraph, and
        // ends inclusive at horzontalDivition.
        for (int i = 1; i <= horzontalDivition; i++)
        {
            UpdatePlayerPositionInGraph(i);
        }
    }
    void UpdatePlayerPositionInGraph(int frequency)
    {
        // Distances of all runners at this checkpoint are gathered once and reused to rank each
        // runner.
        List<double> allRunners = GetMeterDistanceOfAllPlayer(frequency);
        int playerCount = 1;
        var xFrequencey = (SingletonManager.Instance.Graph_XAxixFrequency * frequency);
        // playerCount advances for every runner even when no point is added, so runner n always
        // writes to Player n; runners past the eighth hit no case and are not drawn.
        foreach (KeyValuePair<string, GraphController> _member in SingletonManager.Instance.GraphManager) {
            switch (playerCount)
            {
                case 1:
                    // A runner with no entry for this checkpoint gets no point at this x.
                    if (_member.Value.playerLevelUpdation.ContainsKey(frequency))
                    {
                        Graph.DataSource.AddPointToCategory("Player 1", xFrequencey, PlayerPosition(_member.Value.playerLevelUpdation[frequency], allRunners), -1f); // each time we call AddPointToCategory 
                    }
                    break;
                case 2:
                    if (_member.Value.playerLevelUpdation.ContainsKey(frequency))
                    {
                        Graph.DataSource.AddPointToCategory("Player 2", xFrequencey, PlayerPosition(_member.Value.playerLevelUpdation[frequency], allRunners), -1f); // each time we call AddPointToCategory 
                    }
                    break;
                case 3:
                    if (_member.Value.playerLevelUpdation.ContainsKey(frequency))
                    {
                        Graph.DataSource.AddPointToCategory("Player 3", xFrequencey, PlayerPosition(_member.Value.playerLevelUpdation[frequency], allRunners), -1f); // each time we call AddPointToCategory 
                    }
                    break;
                case 4:
                    if (_member.Value.playerLevelUpdation.ContainsKey(frequency))
                    {
                        Graph.DataSource.AddPointToCategory("Player 4", xFrequencey, PlayerPosition(_member.Value.playerLevelUpdation[frequency], allRunners), -1f); // each time we call AddPointToCategory 
                    }
                    break;
                case 5:
                    if (_member.Value.playerLevelUpdation.ContainsKey(frequency))
                    {
                        Graph.DataSource.AddPointToCategory("Player 5", xFrequencey, PlayerPosition(_member.Value.playerLevelUpdation[frequency], allRunners), -1f);// each time we call AddPointToCategory 
                    }
                    break;
                case 6:
                    if (_member.Value.playerLevelUpdation.ContainsKey(frequency))
                    {
                        Graph.DataSource.AddPointToCategory("Player 6",xFrequencey, PlayerPosition(_member.Value.playerLevelUpdation[frequency], allRunners), -1f); // each time we call AddPointToCategory 
                    }
                    break;
                case 7:
                    if (_member.Value.playerLevelUpdation.ContainsKey(frequency))
                    {
                        Graph.DataSource.AddPointToCategory("Player 7", xFrequencey, PlayerPosition(_member.Value.playerLevelUpdation[frequency], allRunners), -1f); // each time we call AddPointToCategory 
                    }
                    break;
                case 8:
                    if (_member.Value.playerLevelUpdation.ContainsKey(frequency))
                    {
                        Graph.DataSource.AddPointToCategory("Player 8", xFrequencey, PlayerPosition(_member.Value.playerLevelUpdation[frequency], allRunners), -1f); // each time we call AddPointToCategory 
                    }
                    break;
                    
            }
            playerCount++;
        }
    }
    void InitPlayerPositionInGraph()
    {
        // Uses the same enumeration and counter as UpdatePlayerPositionInGraph, so each runner's
        // start point lands in the category its later points use.
        int playerCount = 1;
        foreach (KeyValuePair<string, GraphController> _member in SingletonManager.Instance.GraphManager)
        {
            switch (playerCount)
            {
                case 1:
                    // Every line starts at x 0 with rank 0.
                    Graph.DataSource.AddPointToCategory("Player 1", 0, 0, -1f); // each time we call AddPointToCategory
                    break;
                case 2:
                    Graph.DataSource.AddPointToCategory("Player 2", 0, 0f, -1f); // each time we call AddPointToCategory 
                    break;
                case 3:
                    Graph.DataSource.AddPointToCategory("Player 3", 0, 0, -1f); // each time we call AddPointToCategory
                    break;
                case 4:
                    Graph.DataSource.AddPointToCategory("Player 4", 0, 0, -1f); // each time we call AddPointToCategory
                    break;
                case 5:
                    Graph.DataSource.AddPointToCategory("Player 5", 0, 0, -1f); // each time we call AddPointToCategory 
                    break;
                case 6:
                    Graph.DataSource.AddPointToCategory("Player 6", 0, 0, -1f); // each time we call AddPointToCategory 
                    break;
                case 7:
                    Graph.DataSource.AddPointToCategory("Player 7", 0, 0, -1f); // each time we call AddPointToCategory 
                    break;
                case 8:
                    Graph.DataSource.AddPointToCategory("Player 8", 0, 0, -1f); // each time we call AddPointToCategory 
                    break;

            }
            playerCount++;
        }
    }

    /// <summary>
    /// Runners lacking this checkpoint key are left out, so ranks count only runners with data; the
    /// list may be empty.
    /// </summary>
    List<double> GetMeterDistanceOfAllPlayer(int frequency)
    {
        List<double> runner = new List<double>();
        foreach (KeyValuePair<string, GraphController> _member in SingletonManager.Instance.GraphManager)
        {
            if (_member.Value.playerLevelUpdation.ContainsKey(frequency))
            {
                runner.Add(_member.Value.playerLevelUpdation[frequency]);
            }
           
        }
        return runner;
    }

    /// <summary>
    /// Returns the 1-based index of yourDistance in ascending order, so the smallest distance ranks
    /// 1. Example: [300, 120, 250] sorts to [120, 250, 300], and 250 gives 2. Equal distances share
    /// the first matching rank, and 0 means the value is not in the list.
    /// </summary>
    float PlayerPosition(double yourDistance, List<double> allDistance)
    {
        // Sorts the caller's list in place; the same list is reused for every runner at one
        // checkpoint, so later calls find it already sorted.
        allDistance.Sort();
        float position = 1;

        foreach (var itm in allDistance)
        {
            // Exact comparison works because yourDistance is read from the same dictionary entries
            // that filled the list.
            if (yourDistance == itm)
            {
                return position;
            }
            position++;
        }
        return 0;
    }
}
