// The start (not Unity): builds the older screens' results level "Results", as the scene would hold it.
using Assets.Scripts.Behaviours;
using UnityEngine;

namespace FitnessRunPlayer
{
    public static class OldResults
    {
        /// <summary>DisplayResults fills the table from PrefabText clones; the proceed and exit buttons call Results.</summary>
        public static void Build()
        {
            GameObject canvas = OldScene.Canvas();
            OldScene.Panel("ResultsPanel", canvas, 800, 400);
            OldScene.Text("PrefabText", canvas, "");
            OldScene.Text("DistanceText", canvas, "");
            GameObject results = OldScene.Add<Results>("Results", canvas).gameObject;
            results.AddComponent<DisplayResults>();
            OldScene.Add<Header>("Header", canvas);
            canvas.SetActive(true);
        }
    }
}
