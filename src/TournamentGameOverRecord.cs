/*
 * Builds a tournament results panel each time it is enabled. It clears the old rows, takes the
 * players marked game over from the singleton's status map, orders them by rank and turns their
 * time strings into milliseconds. It then adds one prefab row per finisher and marks the local
 * user's rank. The record and speed fields show dashes first, and a coroutine fills them from the
 * singleton's game-over info after three seconds. Round-id checks decide the header, the
 * congratulation and the notice, and GoToMainMenu closes the panel.
 */
using Assets.Scripts.Extensions;
using FitnessRun;
using FitnessRun.GamePlay;
using FitnessRun.UI;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TournamentGameOverRecord : MonoBehaviour
{
    public Text distanTxt;
    public Text gameRecordText;
    public Text olympicRecordText;
    public Text worldRecordText;
    public Text labsTimeText;
    public Text personalBestText;
    public Text averageSpeedText;
    public Text topSpeedText;
    private const int ColumnCount = 4;
    public GameObject ResultPanel;
    public Transform ScrollParentTransform;
    public GameObject memberStatusPrefab;
    /// <summary>
    /// Reallocated with eight slots on every enable, and slot i holds the row for the i-th finisher
    /// in rank order.
    /// </summary>
    public GameObject[] ScrollGameObjectList;
    public GameSaveController mGameSaveController;
    public Text qualifiedText, numberOfRound, playerRankDisplayTest;
    public Text tournamentRoundTxt,userNameTxt,RoomNameTxt;
    public GameObject CONGRATSTxt,noticeText;
    /// <summary>
    /// Zero-based row of the local user, reset to 0 on each enable and overwritten only when a
    /// row's name matches the signed-in user name.
    /// </summary>
    public int userPosition;

    public void OnEnable()
    {
        // Old rows are destroyed before new ones are added, so rows from an earlier result don't
        // pile up under the parent.
        ClearGrid();
        userPosition = 0;
        userNameTxt.text= ServerAPIManager.Instance.userName;
        RoomNameTxt.text = SingletonManager.Instance.roomName;
        GameStateManager.gameState = GameStateManager.GameState.GameOver;
        tournamentRoundTxt.text = "Tournament VS User : " + SingletonManager.Instance.roundId;
        // The trimmed round id is compared case-sensitively, so " Final " matches but "final" does
        // not.
        if (SingletonManager.Instance.roundId.Trim().Equals("Final"))
        {
            CONGRATSTxt.SetActive(true);
        }
        else { CONGRATSTxt.SetActive(false); }

        // When isRecordSave is set, runningInfo is replaced by a fresh empty list.
        if (SingletonManager.Instance.isRecordSave)
        {
            SingletonManager.Instance.runningInfo = new System.Collections.Generic.List<SingletonManager.PlayerRun>();
        }
        distanTxt.text = SingletonManager.Instance.trackSelected.ToString() + "m";
        ScrollGameObjectList = new GameObject[8];

        // The finished players' times (ms) from the race, in finishing order.
        SingletonManager.Instance.playerTournamentReachedStatus = SingletonManager.Instance.playerUsrVSUsrReachedStatus.Where(p => p.Value.isGameOver).OrderBy(p => p.Value.rank).ToDictionary(p => p.Key, p => double.Parse(p.Value.time));
        // i is both the count of rows built so far and the zero-based place used for colour, label
        // and rank message.
        int i = 0;
        foreach (var pair in SingletonManager.Instance.playerTournamentReachedStatus)
        {
            if (SingletonManager.Instance.playerUsrVSUsrReachedStatus[pair.Key].isGameOver)
            {
                ScrollGameObjectList[i] = Instantiate(memberStatusPrefab);
                ScrollGameObjectList[i].transform.SetParent(ScrollParentTransform, false);
                // Rows 0, 1 and 2 each get their own tint, and rows 3 to 7 all get black, all at
                // alpha 200.
                switch (i)
                {
                    case 0:
                        ScrollGameObjectList[i].GetComponent<Image>().color = new Color32(247, 220, 111, 200); break;
                    case 1:
                        ScrollGameObjectList[i].GetComponent<Image>().color = new Color32(82, 190, 128, 200); break;
                    case 2:
                        ScrollGameObjectList[i].GetComponent<Image>().color = new Color32(203, 67, 53, 200); break;
                    case 3:
                        ScrollGameObjectList[i].GetComponent<Image>().color = new Color32(0, 0, 0, 200); break;
                    case 4:
                        ScrollGameObjectList[i].GetComponent<Image>().color = new Color32(0, 0, 0, 200); break;
                    case 5:
                        ScrollGameObjectList[i].GetComponent<Image>().color = new Color32(0, 0, 0, 200); break;
                    case 6:
                        ScrollGameObjectList[i].GetComponent<Image>().color = new Color32(0, 0, 0, 200); break;
                    case 7:
                        ScrollGameObjectList[i].GetComponent<Image>().color = new Color32(0, 0, 0, 200); break;
                }
                UserVsUserplayerRankDisplay(pair.Key, i, pair.Value);
                // Child indices follow the prefab's child order: 0 is the one-based place, 1 the
                // name, 2 a fixed "LAT" label and 3 the time.
                ScrollGameObjectList[i].transform.GetChild(0).GetComponent<Text>().text = "" + (i + 1);
                ScrollGameObjectList[i].transform.GetChild(2).GetComponent<Text>().text = "LAT";
                i++;
            }
        }
        CallDisplayResult();
        // Passes the number of rows built and the user's one-based place, which is 1 if no row
        // matched.
        UserQualifiedForTournament(i, userPosition + 1);
    }
    public void CallDisplayResult()
    {
        olympicRecordText.text = " - - : - - : - - : - -";
        worldRecordText.text = " - - : - - : - - : - -";
        labsTimeText.text = " - - : - - : - - : - -";
        personalBestText.text = " - - : - - : - - : - -";
        gameRecordText.text = " - - : - - : - - : - -";
        averageSpeedText.text = " - - km/hr";
        topSpeedText.text = " - - km/hr";
        // The coroutine is started by its string name, so renaming DisplayResult stops it from
        // being found.
        StartCoroutine("DisplayResult");
    }
    private void OnDisable()
    {
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// The fields keep the dashes from CallDisplayResult for a fixed three-second wait before these
    /// values replace them.
    /// </summary>
    IEnumerator DisplayResult()
    {
        yield return new WaitForSeconds(3f);
        olympicRecordText.text = SingletonManager.Instance.OlympicRecords(SingletonManager.Instance.trackSelected);
        worldRecordText.text = SingletonManager.Instance.WorldRecords(SingletonManager.Instance.trackSelected);
        // laps_time is read as milliseconds, so 83456 becomes a span of 1 minute 23.456 seconds
        // before localized formatting.
        personalBestText.text = System.TimeSpan.FromMilliseconds(SingletonManager.Instance.mGameOverInfo.personal_best.laps_time).ToLocalizedString();
        gameRecordText.text = System.TimeSpan.FromMilliseconds(SingletonManager.Instance.mGameOverInfo.game_record.laps_time).ToLocalizedString();
        averageSpeedText.text = SingletonManager.Instance.mGameOverInfo.average_speed.ToString() + " km/hr";
        topSpeedText.text = SingletonManager.Instance.mGameOverInfo.best_speed.ToString() + " km/hr";
    }
    /// <summary>
    /// Shows the notice for every round except the trimmed, case-sensitive "Final".
    /// </summary>
    public void UserQualifiedForTournament(int totalUser, int position)
    {
        if (!SingletonManager.Instance.roundId.Trim().Equals("Final"))
        {
            noticeText.SetActive(true);
        }
        else { noticeText.SetActive(false); }
    }

    /// <summary>
    /// The time is cast to long, so fractional milliseconds are dropped, e.g. 83456.7 shows as
    /// 83456. A row whose trimmed name equals the user name stores that time in laps_time and sets
    /// the rank message and userPosition. If more than one row matches, the last one wins.
    /// </summary>
    private void UserVsUserplayerRankDisplay(string currentKey, int rowIndex, double time)
    {
        ScrollGameObjectList[rowIndex].transform.GetChild(3).GetComponent<Text>().text =
                    System.TimeSpan.FromMilliseconds((long)time).ToLocalizedString();
        ScrollGameObjectList[rowIndex].transform.GetChild(1).GetComponent<Text>().text = SingletonManager
            .Instance.playerUsrVSUsrReachedStatus[currentKey].name;
        if (SingletonManager.Instance.playerUsrVSUsrReachedStatus[currentKey].name.Trim().Equals(
            ServerAPIManager.Instance.userName))
        {
            SingletonManager.Instance.laps_time = time;
            PlayerPositionUpdate(rowIndex);
            userPosition = rowIndex;
        }
    }
    public void ClearGrid()
    {
        // Destroy is deferred to the end of the frame, so the children are still present while
        // this loop and the rest of OnEnable run.
        foreach (Transform child in ScrollParentTransform.transform)
        {
            if (child != null)
            {
                Destroy(child.gameObject);
            }
        }
    }
    /// <summary>
    /// Places 0 to 7 map to ordinal messages, and any other value falls back to a generic result
    /// heading.
    /// </summary>
    private void PlayerPositionUpdate(int position)
    {
        switch (position)
        {
            case 0:
                playerRankDisplayTest.text = "YOU CAME FIRST";
                break;
            case 1:
                playerRankDisplayTest.text = "YOU CAME SECOND";
                break;
            case 2:
                playerRankDisplayTest.text = "YOU CAME THIRD";
                break;
            case 3:
                playerRankDisplayTest.text = "YOU CAME FOURTH";
                break;
            case 4:
                playerRankDisplayTest.text = "YOU CAME FIFTH";
                break;
            case 5:
                playerRankDisplayTest.text = "YOU CAME SIXTH";
                break;
            case 6:
                playerRankDisplayTest.text = "YOU CAME SEVENTH";
                break;
            case 7:
                playerRankDisplayTest.text = "YOU CAME EIGHTH";
                break;
            default:
                playerRankDisplayTest.text = "TOURNAMENT RESULT";
                break;
        }
    }
    public void GoToMainMenu()
    {
        // Plays the tap sound, shows the main-menu logo and then disables this panel, which
        // triggers OnDisable.
        GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
        UIManager.Instance.mainMenuController.EnableLogo();
        this.gameObject.SetActive(false);
    }
}
