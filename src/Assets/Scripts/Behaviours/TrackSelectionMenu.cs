/*
 * Builds the track-selection screen for the selected game mode and turns button presses into
 * global selections. Awake clones a prefab button for each distance and each difficulty in that
 * mode's settings, places it in a layout panel and keeps it in a ButtonConfig. OnGUI then
 * refreshes on every GUI event: it updates the back button label, marks as selected the buttons
 * matching the current global distance or difficulty, swaps their sprites and attaches click
 * handlers where needed. A click writes the button's value into Global, and the next refresh shows
 * it. PlayClick starts the countdown and loads the track level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Extensions;
using Assets.Scripts.Helpers;
using Assets.Scripts.Libraries;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace Assets.Scripts.Behaviours
{
    public class TrackSelectionMenu : MonoBehaviour
    {
        /// <summary>
        /// These cached scene objects are static, so they are shared by every instance of the menu
        /// and survive between scenes.
        /// </summary>
        private static Text _backButtonText;
        private static Button _prefabButton;
        private static Text _selectDifficultyText;

        private static Text BackButtonText
        {
            get
            {
                // Unity's overloaded null check treats a destroyed object as null, so a cached
                // object that was destroyed with its scene is looked up again by name.
                if (_backButtonText != null)
                {
                    return _backButtonText;
                }

                _backButtonText = UnityObjectHelper.GetObject<Text>("BackButtonText");
                return _backButtonText;
            }
        }

        private static Text SelectDifficultyText
        {
            get
            {
                if (_selectDifficultyText != null)
                {
                    return _selectDifficultyText;
                }

                _selectDifficultyText = UnityObjectHelper.GetObject<Text>("SelectDifficultyText");
                return _selectDifficultyText;
            }
        }

        private static Button PrefabButton
        {
            get
            {
                if (_prefabButton != null)
                {
                    return _prefabButton;
                }

                _prefabButton = UnityObjectHelper.GetObject<Button>("PrefabButton");
                return _prefabButton;
            }
        }

        private GameObject _distance6X1Panel;
        private GameObject _distance3X2Panel;
        private GameObject _distance3X1Panel;
        private GameObject _difficulty3X1Panel;
        private GameObject _difficulty2X1Panel;
        private List<ButtonConfig> _buttonConfigs;
        private Canvas _canvas;
        private GameModeSettings _currentSettings;

        private void Awake()
        {
            // First throws if no settings entry matches the selected mode, so each mode shown here
            // needs exactly one matching settings entry.
            _currentSettings = Global.GameModeSettings.First(x => x.Mode == Global.SelectedGameMode);
            _distance6X1Panel = UnityObjectHelper.GetObject("Distance6x1Panel");
            _distance3X1Panel = UnityObjectHelper.GetObject("Distance3x1Panel");
            _distance3X2Panel = UnityObjectHelper.GetObject("Distance3x2Panel");
            _difficulty3X1Panel = UnityObjectHelper.GetObject("Difficulty3x1Panel");
            _difficulty2X1Panel = UnityObjectHelper.GetObject("Difficulty2x1Panel");
            _canvas = UnityObjectHelper.GetObject<Canvas>("CanvasForInteractions");

            var buttonConfigs = new List<ButtonConfig>();
            // A null list adds no buttons. Distances and difficulties count positions separately,
            // so each row starts at slot 0.
            if (_currentSettings.Distances != null)
            {
                var position = 0;
                foreach (var distance in _currentSettings.Distances)
                {
                    var button = CloneButton(distance, null, position);
                    buttonConfigs.Add(new ButtonConfig { Button = button, Distance = distance });
                    position++;
                }
            }

            if (_currentSettings.Difficulties != null)
            {
                var position = 0;
                foreach (var difficulty in _currentSettings.Difficulties)
                {
                    var button = CloneButton(null, difficulty, position);
                    buttonConfigs.Add(new ButtonConfig { Button = button, Difficulty = difficulty });
                    position++;
                }
            }

            // Runs once before the list is stored, so sprites and click handlers are in place
            // before the first OnGUI call.
            UpdateButtonConfigs(buttonConfigs);
            _buttonConfigs = buttonConfigs;
        }

        /// <summary>
        /// Returns a prefab copy placed under the interaction canvas. Exactly one of distance or
        /// difficulty must have a value; position is the button's index within its own list.
        /// </summary>
        private Button CloneButton(double? distance, GameDifficulty? difficulty, int position)
        {
            var button = Instantiate(PrefabButton);
            var rtContentInfo = (RectTransform) button.transform;
            // The RectTransform is captured before reparenting and copied back after it, so the
            // prefab's layout values survive the parent change.
            var originalBounds = new RectTransformInfo(rtContentInfo);
            button.transform.parent = _canvas.transform;
            originalBounds.CopyTo(rtContentInfo);
            var text = button.GetComponentInChildren<Text>();

            int cnt;
            var rowPosition = position;
            GameObject panel;

            if (distance.HasValue)
            {
                button.name = string.Format("Select{0}Distance", distance);
                cnt = _currentSettings.Distances.Count;

                switch (Global.SelectedGameMode)
                {
                    case GameMode.SingleRunVsCpu:
                    case GameMode.SingleRunVsUsers:
                    case GameMode.TournamentVsCpu:
                    case GameMode.TournamentVsUsers:
                        panel = _distance6X1Panel;
                        break;
                    case GameMode.IndividualRun:
                        // IndividualRun splits the distances into two rows: indexes 0–2 go to the
                        // 3x1 panel, and later ones go to the 3x2 panel with their slot shifted
                        // back by 3. With 6 distances, cnt is 6 / 2 = 3 slots per row.
                        if (rowPosition < 3)
                        {
                            panel = _distance3X1Panel;
                            cnt = _currentSettings.Distances.Count / 2;
                        }
                        else
                        {
                            rowPosition = position - 3;
                            panel = _distance3X2Panel;
                            cnt = _currentSettings.Distances.Count / 2;
                        }

                        // This mode shows distances only, so the difficulty heading is blanked.
                        SelectDifficultyText.text = string.Empty;
                        break;
                    case GameMode.Custom:
                        panel = null;
                        break;
                    default:
                        throw new NotImplementedException(string.Format("{0} is not implemented", Global.SelectedGameMode));
                }

                text.text = string.Format("{0} m", distance);
            }
            else if (difficulty.HasValue)
            {
                button.name = string.Format("Select{0}Difficulty", difficulty);
                cnt = _currentSettings.Difficulties.Count;

                switch (Global.SelectedGameMode)
                {
                    case GameMode.SingleRunVsCpu:
                    case GameMode.TournamentVsCpu:
                        panel = _difficulty3X1Panel;
                        break;
                    case GameMode.SingleRunVsUsers:
                    case GameMode.TournamentVsUsers:
                        panel = _difficulty2X1Panel;
                        break;
                    case GameMode.IndividualRun:
                    case GameMode.Custom:
                        panel = null;
                        break;
                    default:
                        throw new NotImplementedException(string.Format("{0} is not implemented", Global.SelectedGameMode));
                }

                text.text = string.Format("{0}", difficulty.Value.GetDescription());
            }
            else
            {
                throw new NotImplementedException("Only distance and difficulty is supported");
            }

            var panelRect = panel.transform.GetComponent<RectTransform>().rect;
            // The panel is divided into cnt equal slots. The button's centre sits half a button
            // width past the left edge of its slot. Example: panel centre x 400, width 600, cnt 3,
            // slot 1, button width 100 gives 400 − 300 + 200 + 50 = 350. The y value is the
            // panel's centre, and z is 2.
            var x = panel.transform.position.x - panelRect.width / 2 + panelRect.width / cnt * rowPosition + rtContentInfo.rect.width / 2;
            var y = panel.transform.position.y;
            button.transform.position = new Vector3(x, y, 2);
            return button;
        }

        /// <summary>
        /// The selected button shows its pressed sprite and every other button shows its disabled
        /// sprite. The sprite is assigned only when it differs, so repeated OnGUI calls don't
        /// reassign it.
        /// </summary>
        private void SwapButtonSprites(ButtonConfig config)
        {
            var imageContent = config.Button.GetComponent<Image>();

            if (config.Selected)
            {
                if (imageContent.sprite != config.Button.spriteState.pressedSprite)
                {
                    imageContent.sprite = config.Button.spriteState.pressedSprite;
                }
            }

            if (!config.Selected)
            {
                if (imageContent.sprite != config.Button.spriteState.disabledSprite)
                {
                    imageContent.sprite = config.Button.spriteState.disabledSprite;
                }
            }
        }

        /// <summary>
        /// OnGUI can run several times per frame, so the label is written only when the upper-cased
        /// mode description changes.
        /// </summary>
        public void OnGUI()
        {
            var buttonText = Global.SelectedGameMode.GetDescription().ToUpper();
            if (BackButtonText.text != buttonText)
            {
                BackButtonText.text = buttonText;
            }

            UpdateButtonConfigs(_buttonConfigs);
        }

        private void UpdateButtonConfigs(List<ButtonConfig> configs)
        {
            if (configs == null)
            {
                return;
            }

            foreach (var config in configs)
            {
                // A distance button has a null Difficulty, and the lifted comparison with a value
                // is false, so only the field the button carries can make it selected.
                config.Selected = config.Difficulty == Global.SelectedGameDifficulty || config.Distance == Global.SelectedTrackDistance;
                SwapButtonSprites(config);

                // Selected buttons and buttons that already have a handler are skipped. Once the
                // user picks another value, a clicked button (its HasEvent was cleared) gets a
                // fresh handler.
                if (config.HasEvent || config.Selected)
                {
                    continue;
                }

                // Clearing the listeners first keeps at most one listener per button, however many
                // times a handler is rebuilt.
                config.Button.onClick.RemoveAllListeners();
                config.Button.onClick.AddListener(PrefabButtonClick(config));
                config.HasEvent = true;
            }
        }

        /// <summary>
        /// The closure keeps its own ButtonConfig, so each button writes only the distance or
        /// difficulty it was built for. Resetting HasEvent lets UpdateButtonConfigs rebuild the
        /// handler once the button is no longer selected.
        /// </summary>
        private UnityEngine.Events.UnityAction PrefabButtonClick(ButtonConfig buttonConfig)
        {
            return () =>
            {
                if (buttonConfig.Difficulty != null)
                {
                    Global.SelectedGameDifficulty = buttonConfig.Difficulty.Value;
                }

                if (buttonConfig.Distance != null)
                {
                    Global.SelectedTrackDistance = buttonConfig.Distance.Value;
                }

                buttonConfig.HasEvent = false;
            };
        }

        public void PlayClick()
        {
            // The race clock is reset before the countdown starts. The screen is kept awake for
            // the run, then the track level is loaded.
            Global.StartTime.Reset();
            Global.Game.Start(GameState.GameCountDown);
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            LevelService.LoadTrackLevel();
        }

        /// <summary>
        /// With no argument the current distance is kept and only logged.
        /// </summary>
        public static void SetDistance(double? selectedDistance = null)
        {
            if (selectedDistance != null)
            {
                Global.SelectedTrackDistance = selectedDistance.Value;
            }

            Global.Log = string.Format("SelectedTrackDistance = {0}", Global.SelectedTrackDistance);
        }
    }
}
