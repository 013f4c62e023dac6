/*
 * Header bar button handlers that load the main menu or statistics level through LevelService.
 */
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public class Header : MonoBehaviour
    {
        public void SelectMainMenu()
        {
            LevelService.LoadMainMenuLevel();
        }

        public void SelectCommerce() { }
        public void SelectProfile() { }
        public void SelectCart() { }

        public void SelectStats()
        {
            LevelService.LoadStatisticsLevel();
        }
    }
}
