/*
 * Shows the distance of the finished race and handles its buttons. Exit opens the exit message
 * screen. Proceed resets the game state and returns to the main menu.
 */
using UnityEngine;
using Assets.Scripts.Entities;
using Assets.Scripts.Helpers;
using Assets.Scripts.Services;
using Text = UnityEngine.UI.Text;

namespace Assets.Scripts.Behaviours
{
	public class Results : MonoBehaviour
	{
		public void ExitClick()
		{
			LevelService.LoadMessageLevel(MessageMode.Exit);
		}

		public void ProceedClick()
		{
			Global.Game.Start(GameState.NotInitialized);

			LevelService.LoadMainMenuLevel();
		}

		public void Start()
		{
			var text = UnityObjectHelper.GetObject<Text>("DistanceText");
			// The distance comes from Global.SelectedTrackDistance, which StatisticsHandler also
			// writes. An example result is "400 m".
			text.text = string.Format("{0} m", Global.SelectedTrackDistance);
		}
	}
}
