/*
 * Shows a paged leaderboard for the selected track distance, in either a Time or a Medals view,
 * plus a one-row panel with the player's own entry. Awake looks up the scene's controls, clones
 * the prefab text into a grid of labels for each view, and then calls Reload. Every click handler
 * except Share goes through Reload. Reload updates the static view mode or the shared
 * Global.SelectedTrackDistance, resets button states and calls FillData. FillData fetches a page
 * through StatisticsService, and DrawTable places the labels over the two panels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;
using Assets.Scripts.Entities;
using Assets.Scripts.Entities.Stats;
using Assets.Scripts.Extensions;
using Assets.Scripts.Helpers;
using Assets.Scripts.Libraries;
using Assets.Scripts.Services;
using Text = UnityEngine.UI.Text;

public class StatisticsHandler : MonoBehaviour
{
	/// <summary>
	/// Count sets the number of table rows per page and the page size requested from
	/// StatisticsService. A page holding exactly Count rows is what enables the Down button.
	/// </summary>
	private const int Count = 3; 

	/// <summary>
	/// Each view has one extra horizontal offset per column, and each list length must match that
	/// view's entry in Columns. DrawTable indexes these lists by column.
	/// </summary>
	private static readonly Dictionary<StatsMode, List<float>> ColumnsOffsets = new Dictionary<StatsMode, List<float>>
	{
		{ StatsMode.Medals, new List<float> { 5, -35, 80, 80, 60, 40, 20 } },
		{ StatsMode.Time, new List<float> { 70, -25, 10, -50 } }
	};

	private static readonly Dictionary<StatsMode, int> Columns = new Dictionary<StatsMode, int>
	{
		{ StatsMode.Medals, 7 },
		{ StatsMode.Time, 4 }
	};

	private static readonly Color DisabledColor = new Color(189f / 255f, 189f / 255f, 189f / 255f);
	private static readonly Color EnabledColor = new Color(254f / 255f, 197f / 255f, 9f / 255f);

	/// <summary>
	/// This is static, so the chosen view survives new instances of this handler.
	/// </summary>
	private static StatsMode _statsMode = StatsMode.Time;

	private GameObject _bronzeText;
	private Canvas _canvas;
	private Button _distance10000Button;
	private Button _distance1500Button;
	private Button _distance3000Button;
	private Button _distance400Button;
	private Button _distance5000Button;
	private Button _distance800Button;
	private Button _downButton;
	private GameObject _goldText;
	private Button _medalsButton;
	private GameObject _playerPanel;
	private Stats _playerStats;
	private GameObject _pointsText;
	private Text _prefabText;
	private GameObject _silverText;
	/// <summary>
	/// The paging offset passed to StatisticsService. Up and Down move it by one, and FillData
	/// resets it to 0 when a page comes back nearly empty.
	/// </summary>
	private int _skip;
	private List<Stats> _statistics;
	private GameObject _tablePanel;
	private Button _timeButton;
	private Button _upButton;
	private Dictionary<StatsMode, Dictionary<int, List<Text>>> Texts { get; set; }
	private Dictionary<StatsMode, Dictionary<int, List<Text>>> PlayerTexts { get; set; }

	private void Awake()
	{
		// Each reference is looked up by name only when it is still unset.
		_goldText = _goldText ?? UnityObjectHelper.GetObject("GoldText");
		_silverText = _silverText ?? UnityObjectHelper.GetObject("SilverText");
		_bronzeText = _bronzeText ?? UnityObjectHelper.GetObject("BronzeText");
		_pointsText = _pointsText ?? UnityObjectHelper.GetObject("PointsText");

		_medalsButton = _medalsButton ?? UnityObjectHelper.GetObject<Button>("MedalsButton");
		_timeButton = _timeButton ?? UnityObjectHelper.GetObject<Button>("TimeButton");
		_upButton = _upButton ?? UnityObjectHelper.GetObject<Button>("UpButton");
		_downButton = _downButton ?? UnityObjectHelper.GetObject<Button>("DownButton");

		_distance400Button = _distance400Button ?? UnityObjectHelper.GetObject<Button>("Distance400Button");
		_distance800Button = _distance800Button ?? UnityObjectHelper.GetObject<Button>("Distance800Button");
		_distance1500Button = _distance1500Button ?? UnityObjectHelper.GetObject<Button>("Distance1500Button");
		_distance3000Button = _distance3000Button ?? UnityObjectHelper.GetObject<Button>("Distance3000Button");
		_distance5000Button = _distance5000Button ?? UnityObjectHelper.GetObject<Button>("Distance5000Button");
		_distance10000Button = _distance10000Button ?? UnityObjectHelper.GetObject<Button>("Distance10000Button");

		_prefabText = _prefabText ?? UnityObjectHelper.GetObject<Text>("PrefabText");

		_tablePanel = _tablePanel ?? UnityObjectHelper.GetObject("TablePanel");
		_playerPanel = _playerPanel ?? UnityObjectHelper.GetObject("PlayerPanel");
		_canvas = _canvas ?? UnityObjectHelper.GetObject<Canvas>("CanvasForInteractions");

		// Both label grids must be built after _prefabText and _canvas are found, because
		// SetStatsModes clones and reparents into them.
		Texts = Texts ?? SetStatsModes();
		PlayerTexts = PlayerTexts ?? SetStatsModes(isPlayerStats: true);

		Reload();
	}

	/// <summary>
	/// Builds one label grid per view: Count rows for the table, or a single row for the player
	/// panel, with Columns[view] labels in each row. Keys are row indices from 0.
	/// </summary>
	private Dictionary<StatsMode, Dictionary<int, List<Text>>> SetStatsModes(bool isPlayerStats = false)
	{
		var statsModes = new Dictionary<StatsMode, Dictionary<int, List<Text>>>();
		foreach (var statsMode in new List<StatsMode> { StatsMode.Time, StatsMode.Medals })
		{
			var rows = new Dictionary<int, List<Text>>();
			for (var i = 0; isPlayerStats ? i < 1 : i < Count; i++)
			{
				var cols = new List<Text>();
				for (var k = 0; k < Columns[statsMode]; k++)
				{
					var text = Instantiate(_prefabText);
					// The prefab's rect layout is captured before reparenting and copied back
					// afterwards, so the clone keeps the prefab's layout under the new parent.
					var info = new RectTransformInfo(text.transform as RectTransform);
					text.transform.parent = _canvas.transform;
					info.CopyTo(text.transform as RectTransform);
					// The name encodes view, row and column, for example "m:Time,i:0,c:3".
					text.name = string.Format("m:{0},i:{1},c:{2}", statsMode, i, k);
					cols.Add(text);
				}
				rows.Add(i, cols);
			}

			statsModes.Add(statsMode, rows);
		}

		return statsModes;
	}

	/// <summary>
	/// Hides every label of the inactive view. For the active view it fills each label through
	/// SetText and positions it, using the enumeration order of rows and columns as the row and
	/// column index.
	/// </summary>
	private static void DrawTable(GameObject targetPanel, Dictionary<StatsMode, Dictionary<int, List<Text>>> texts, List<Stats> statistics)
	{
		var panelSize = ((RectTransform)targetPanel.transform).rect;
		foreach (var group in texts)
		{
			if (group.Key != _statsMode)
			{
				foreach (var text in group.Value.SelectMany(row => row.Value))
				{
					text.gameObject.SetActive(false);
				}
				continue;
			}

			var i = 0;
			foreach (var row in group.Value)
			{
				var j = 0;
				foreach (var text in row.Value)
				{
					var rect = ((RectTransform)text.transform).rect;
					text.text = SetText(statistics, group.Key, i, j);

					// Column j starts at the panel's left edge plus j equal column widths plus its
					// offset, then shifts by half the label width. Example: a 700-wide panel in
					// Time view, j = 2, gives center − 350 + 175·2 + 10 + w/2 = center + 10 + w/2.
					var x = targetPanel.transform.position.x - panelSize.width / 2 + panelSize.width / Columns[@group.Key] * j + ColumnsOffsets[@group.Key][j] + rect.width / 2;
					// Rows step down by a third of the panel height from its top edge, which fits
					// the three rows of a table page.
					var y = targetPanel.transform.position.y + panelSize.height / 2 - panelSize.height / 3 * i - rect.height / 2;
					text.transform.position = new Vector3(x, y, 0);
					text.gameObject.SetActive(true);
					j++;
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Returns the cell text for row i and a column. The text is empty when the row is past the end
	/// of the list, when the entry is not of the view's stats type, or when the column is not
	/// mapped.
	/// </summary>
	private static string SetText(List<Stats> statistics, StatsMode statsMode, int i, int column)
	{
		if (statistics.Count <= i)
		{
			return string.Empty;
		}

		switch (statsMode)
		{
			case StatsMode.Time:
				var timeStats = statistics[i] as TimeStats;
				if (timeStats == null)
				{
					return string.Empty;
				}

				switch (column)
				{
					case 0:
						return timeStats.Position.ToString();
					case 1:
						return timeStats.Name;
					case 2:
						return timeStats.CountryCode;
					case 3:
						return timeStats.Time.ToLocalizedString();
					default:
						return string.Empty;
				}

			case StatsMode.Medals:
				var medalStats = statistics[i] as MedalStats;
				if (medalStats == null)
				{
					return string.Empty;
				}

				switch (column)
				{
					case 0:
						return medalStats.Position.ToString();
					case 1:
						return medalStats.Name;
					case 2:
						return medalStats.CountryCode;
					case 3:
						return medalStats.Gold.ToString();
					case 4:
						return medalStats.Silver.ToString();
					case 5:
						return medalStats.Bronze.ToString();
					case 6:
						return string.Format("{0} p", medalStats.Points);
					default:
						return string.Empty;
				}
			default:
				throw new System.NotImplementedException(string.Format("{0} is not implemented", _statsMode));
		}
	}

	/// <summary>
	/// Each argument that is null keeps its current value, so Reload() alone just redraws with the
	/// current view, distance and page.
	/// </summary>
	private void Reload(StatsMode? statsMode = null, double? distance = null)
	{
		if (statsMode != null)
		{
			_statsMode = (StatsMode)statsMode;
		}

		if (distance != null)
		{
			Global.SelectedTrackDistance = (double)distance;
		}

		_goldText.SetActive(false);
		_silverText.SetActive(false);
		_bronzeText.SetActive(false);
		_pointsText.SetActive(false);

		// Everything is reset to enabled and grey first. The switch below then disables and
		// highlights the button of the active view.
		_medalsButton.SetInteractable(true);
		_timeButton.SetInteractable(true);
		_upButton.SetInteractable(true);
		_downButton.SetInteractable(true);

		_medalsButton.GetComponentInChildren<Text>().color = DisabledColor;
		_timeButton.GetComponentInChildren<Text>().color = DisabledColor;

		SetSelectedDistance();

		switch (_statsMode)
		{
			case StatsMode.Time:
				_timeButton.SetInteractable(false);
				_timeButton.GetComponentInChildren<Text>().color = EnabledColor;
				break;
			case StatsMode.Medals:
				_medalsButton.SetInteractable(false);
				_medalsButton.GetComponentInChildren<Text>().color = EnabledColor;
				// The medal column headers are shown only in the Medals view.
				_goldText.SetActive(true);
				_silverText.SetActive(true);
				_bronzeText.SetActive(true);
				_pointsText.SetActive(true);
				break;
			default:
				throw new System.NotImplementedException(string.Format("{0} is not implemented", _statsMode));
		}

        FillData();
	}

    private void FillData()
    {
        // If the current page has fewer than 2 rows, it jumps back to the first page and fetches
        // again. For example, switching to a distance with few entries while on a later page
        // returns to the start.
        GetStatistics();
        if (_statistics.Count < 2)
        {
            _skip = 0;
            GetStatistics();
        }

        _upButton.SetInteractable(_skip > 0);
        // A full page is taken as a sign that more entries may follow.
        _downButton.SetInteractable(_statistics.Count == Count);

        DrawTable(_tablePanel, Texts, _statistics);
        // The player panel gets a one-element list, or an empty one so that its labels show blank.
        DrawTable(_playerPanel, PlayerTexts, _playerStats == null ? new List<Stats>() : new List<Stats> { _playerStats });	
    }

	private void GetStatistics()
	{
		switch (_statsMode)
		{
			case StatsMode.Time:
				// Both stats types are cast to the Stats base so DrawTable and SetText can take
				// either view. SetText then casts back per view.
				_statistics = StatisticsService.GetStatistics<TimeStats>(Global.SelectedTrackDistance, _skip, Count).Select(x => (Stats)x).ToList();
				_playerStats = StatisticsService.GetPlayerStats<TimeStats>(Global.SelectedTrackDistance);
				break;
			case StatsMode.Medals:
				_statistics = StatisticsService.GetStatistics<MedalStats>(Global.SelectedTrackDistance, _skip, Count).Select(x => (Stats)x).ToList();
				_playerStats = StatisticsService.GetPlayerStats<MedalStats>(Global.SelectedTrackDistance);
				break;
			default:
				throw new System.NotImplementedException(string.Format("{0} is not implemented", _statsMode));
		}
	}

	private void SetSelectedDistance()
	{
		// The button for the current distance is disabled, which marks it as selected. The
		// comparison is an exact match against the values the distance click handlers pass in.
		_distance400Button.SetInteractable(Global.SelectedTrackDistance != 400);
		_distance800Button.SetInteractable(Global.SelectedTrackDistance != 800);
		_distance1500Button.SetInteractable(Global.SelectedTrackDistance != 1500);
		_distance3000Button.SetInteractable(Global.SelectedTrackDistance != 3000);
		_distance5000Button.SetInteractable(Global.SelectedTrackDistance != 5000);
		_distance10000Button.SetInteractable(Global.SelectedTrackDistance != 10000);
	}

	public void TimeClick()
	{
		Reload(StatsMode.Time);
	}

	public void MedalsClick()
	{
		Reload(StatsMode.Medals);
	}

	public void UpClick()
	{
		if (_skip > 0)
		{
			_skip--;
			Reload();
		}
	}

	public void DownClick()
	{
		// Down only advances when the last page was full, which mirrors the enabled state set in
		// FillData.
		if (_statistics.Count == Count)
		{
			_skip++;
            Reload();
		}
	}

	public void Distance400Click()
	{
		Reload(distance: 400);
	}

	public void Distance800Click()
	{
		Reload(distance: 800);
	}

	public void Distance1500Click()
	{
		Reload(distance: 1500);
	}

	public void Distance3000Click()
	{
		Reload(distance: 3000);
	}

	public void Distance5000Click()
	{
		Reload(distance: 5000);
	}

	public void Distance10000Click()
	{
		Reload(distance: 10000);
	}

	public void ShareClick()
	{
        throw new System.NotImplementedException("Shre is not yet implemented!");
	}
}
