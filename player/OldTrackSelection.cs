// The start (not Unity): builds the older screens' track and difficulty picker, level "TrackSelection", as the scene would hold it.
using Assets.Scripts.Behaviours;
using UnityEngine;

namespace FitnessRunPlayer
{
    public static class OldTrackSelection
    {
        /// <summary>TrackSelectionMenu clones PrefabButton onto the panels of the mode; the play button calls PlayClick.</summary>
        public static void Build()
        {
            GameObject canvas = OldScene.Canvas();
            OldScene.Text("BackButtonText", canvas, "");
            OldScene.Text("SelectDifficultyText", canvas, "Select difficulty");
            OldScene.Button("PrefabButton", canvas, "");
            foreach (string panel in new[] { "Distance6x1Panel", "Distance3x1Panel", "Distance3x2Panel", "Difficulty3x1Panel", "Difficulty2x1Panel" })
                OldScene.Panel(panel, canvas, 600, 100);
            OldScene.Add<TrackSelectionMenu>("TrackSelectionMenu", canvas);
            OldScene.Add<Header>("Header", canvas);
            canvas.SetActive(true);
        }
    }
}
