/*
 * Builds and lays out a results table with one row per participating player and four text columns:
 * rank, name, a fixed label, and either a time or a distance. Awake clones a template text object
 * four times per participating player and stores the clones on the player. On each GUI pass, OnGUI
 * walks the sorted players, fills those clones and positions them inside the results panel. Awake
 * must run first because OnGUI indexes the stored clones directly, and errors in either step are
 * written to Global.Log rather than thrown.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Entities;
using Assets.Scripts.Extensions;
using Assets.Scripts.Helpers;
using Assets.Scripts.Libraries;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Behaviours
{
    public class DisplayResults : MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// Found by name on first access and then cached; the lookup is repeated only while the
        /// cached reference is still null.
        /// </summary>
        public GameObject ResultsPanel {
            get
            {
                if (_resultsPanel == null) {
                    _resultsPanel = UnityObjectHelper.GetObject("ResultsPanel", true);
                }
                return _resultsPanel;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Number of text objects in each player row; SetXColumn and SetText handle indices 0 to 3.
        /// </summary>
        private const int ColumnCount = 4;
        private GameObject _resultsPanel;

        #endregion

        #region Methods

        private void Awake()
        {
            try
            {
                var template = UnityObjectHelper.GetObject("PrefabText", true);
                var parent = UnityObjectHelper.GetObject<Canvas>("CanvasForInteractions", true);

                foreach (var player in Global.Players) {
                    if (!player.IsParticipating) {
                        continue;
                    }
                    player.DisplayTexts = new List<GameObject>();

                    for (var column = 0; column < ColumnCount; column++) {

                        var text = Object.Instantiate(template);
                        // The clone's rect values are captured before the parent change and
                        // applied again afterwards, so moving it under the canvas does not alter
                        // its copied layout.
                        var rectTranform = new RectTransformInfo(text.transform as RectTransform);
                        text.transform.parent = parent.transform;
                        rectTranform.CopyTo(text.transform as RectTransform);
                        
                        player.DisplayTexts.Add(text);
                    }
                }
            }
            catch (Exception ex) {
                Global.Log = ex.ToString();
            }
        }

        public void OnGUI()
        {
            try
            {
                var panelRect = (ResultsPanel.transform as RectTransform).rect;
                
                // Counts only participating players in sorted order, so it serves both as the row
                // number and as the rank shown in column 0.
                var index = 0;
                foreach (var player in Global.SortedPlayers) {
                    if (!player.IsParticipating) {
                        continue;
                    }

                    for (var column = 0; column < ColumnCount; column++) {

                        var text = player.DisplayTexts[column];
                        var textRect = (text.transform as RectTransform).rect;
                        
                        var uiText = text.ToComponent<Text>(true);
                        SetText(column, uiText, player, index);

                        // Starts at the panel's left edge, adds the column's fraction of the panel
                        // width, then adds half the text width because position is the text's
                        // center. With an 800-wide panel, column 2 starts 350 units in from the
                        // left edge.
                        var x = ResultsPanel.transform.position.x - panelRect.width/2 + panelRect.width*SetXColumn(column) +
                                textRect.width/2;

                        // Rows step down from the panel's top edge by the panel height divided by
                        // the count of all players, participating or not. With 5 players and a
                        // 500-high panel, row 2 starts 200 below the top.
                        var y = ResultsPanel.transform.position.y + panelRect.height/2 -
                                panelRect.height/Global.Players.Count*index - textRect.height/2;

                        text.transform.position = new Vector3(x, y, 2);
                    }

                    index++;
                }
            }
            catch (Exception ex) {
                Global.Log = ex.ToString();
            }
        }

        /// <summary>
        /// Gives each column's left offset as a fraction of the panel width: 0, 0.0625, 0.4375 and
        /// 0.625 for columns 0 to 3. Any other column throws.
        /// </summary>
        private static float SetXColumn(int column)
        {
            switch (column) {
                case 0: // position column entirely left aligned
                    return column/ColumnCount;
                case 1:
                    return (column-0.75F)/ColumnCount;
                case 2:
                    return (column-0.25F)/ColumnCount;
                case 3:
                    return (column-0.5F)/ColumnCount;
                default:
                    throw new NotImplementedException(string.Format("Column {0} is not implemented", column));
            }
        }

        private static void SetText(int column, Text text, Player player, int playerPosition)
        {
            switch (column) {
                case 0:
                    text.text = (playerPosition + 1).ToString();
                    break;
                case 1:
                    text.text = player.Name;
                    break;
                case 2:
                    text.text = "LAT";
                    break;
                case 3:
                    // A run time of zero or less shows the covered distance rounded to whole
                    // meters, so 1234.6 becomes "1235 m". Otherwise the milliseconds are formatted
                    // as a time span.
                    if (player.TotalRunMs <= 0)
                    {
                        text.text = string.Format("{0} m", (int)Math.Round(player.Distance));
                    }
                    else
                    {
                        text.text = TimeSpanExtensions.ToLocalizedString(TimeSpan.FromMilliseconds((long)player.TotalRunMs));
                    }
                    break;
                default:
                    text.text = string.Format("Column {0} is not implemented", column);
                    break;
            }
        }

        #endregion
    }
}
