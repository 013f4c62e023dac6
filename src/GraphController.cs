/*
 * Holds one player's name and an int-to-double map; Init sets the name and replaces the map with a
 * new, empty one.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraphController
{

    public string playerName;

    public  Dictionary<int, double> playerLevelUpdation;

    public GraphController()
    {

    }

    public void Init(string name)
    {



        playerName = name;
        playerLevelUpdation = new Dictionary<int, double>();
    }

   
 

}
