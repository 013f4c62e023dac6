// The start (not Unity): builds the older screens' local statistics, level "Statistics", as the scene would hold it.
using UnityEngine;

namespace FitnessRunPlayer
{
    public static class OldStatistics
    {
        /// <summary>StatisticsHandler lays PrefabText clones on TablePanel and PlayerPanel; its buttons call it.</summary>
        public static void Build()
        {
            GameObject canvas = OldScene.Canvas();
            foreach (string text in new[] { "Gold", "Silver", "Bronze", "Points" })
                OldScene.Text(text + "Text", canvas, text);
            OldScene.Button("MedalsButton", canvas, "Medals");
            OldScene.Button("TimeButton", canvas, "Time");
            OldScene.Button("UpButton", canvas, "Up");
            OldScene.Button("DownButton", canvas, "Down");
            foreach (int distance in new[] { 400, 800, 1500, 3000, 5000, 10000 })
                OldScene.Button("Distance" + distance + "Button", canvas, distance + " m");
            OldScene.Text("PrefabText", canvas, "");
            OldScene.Panel("TablePanel", canvas, 700, 300);
            OldScene.Panel("PlayerPanel", canvas, 700, 100);
            OldScene.Add<StatisticsHandler>("StatisticsHandler", canvas);
            OldScene.Add<Assets.Scripts.Behaviours.Header>("Header", canvas);
            canvas.SetActive(true);
        }
    }
}
