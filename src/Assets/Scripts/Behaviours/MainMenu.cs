/*
 * Main menu button handlers. Each one records the chosen game mode, resets the stored difficulty
 * and track distance to values that mode supports, then opens the track selection level. The mode
 * must be set first because SetDefaultsForGameMode looks up the settings for the currently
 * selected mode.
 */
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public class MainMenu : MonoBehaviour
    {
        private static void SetDefaultsForGameMode()
        {
            // First throws if no settings entry exists for the selected mode.
            var gameModeSettings = Global.GameModeSettings.First(x => x.Mode == Global.SelectedGameMode);

            // A null or empty list allows any value, so the current choice is kept. Otherwise, a
            // difficulty the list does not contain falls back to the first listed one. The
            // distance check below follows the same rule.
            if (gameModeSettings.Difficulties != null && gameModeSettings.Difficulties.Any() && !gameModeSettings.Difficulties.Contains(Global.SelectedGameDifficulty)) {
                Global.SelectedGameDifficulty = gameModeSettings.Difficulties.First();
            }

            if (gameModeSettings.Distances != null && gameModeSettings.Distances.Any() && !gameModeSettings.Distances.Contains(Global.SelectedTrackDistance)) {
                Global.SelectedTrackDistance = gameModeSettings.Distances.First();
            }
        }


        public void SelectIndividualRun()
        {
            Global.SelectedGameMode = GameMode.IndividualRun;
            SetDefaultsForGameMode();

            LevelService.LoadTrackSelectionMenuLevel();
        }

        public void SelectSingleRunVsCpu()
        {
            Global.SelectedGameMode = GameMode.SingleRunVsCpu;
            SetDefaultsForGameMode();

            LevelService.LoadTrackSelectionMenuLevel();
        }

        public void SelectSingleRunVsUsers()
        {
            Global.SelectedGameMode = GameMode.SingleRunVsUsers;
            SetDefaultsForGameMode();

            LevelService.LoadTrackSelectionMenuLevel();
        }

        public void SelectTournamentVsCpu()
        {
            Global.SelectedGameMode = GameMode.TournamentVsCpu;
            SetDefaultsForGameMode();

            LevelService.LoadTrackSelectionMenuLevel();
        }

        public void SelectTournamentVsUsers()
        {
            Global.SelectedGameMode = GameMode.TournamentVsUsers;
            SetDefaultsForGameMode();

            LevelService.LoadTrackSelectionMenuLevel();
        }

        public void SelectCustom()
        {
            Global.SelectedGameMode = GameMode.Custom;
            SetDefaultsForGameMode();

            LevelService.LoadTrackSelectionMenuLevel();
        }
    }
}
