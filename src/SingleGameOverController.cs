/*
 * Shows the results screen after a race and, in the tournament-versus-CPU mode, moves the
 * tournament on to its next round. Start clears the qualified flag and calls GameOverResult, which
 * first lets LevelUpdate judge qualification and advance the round held on the SingletonManager.
 * It then builds one grid row per participating runner from Global.SortedPlayers and passes the
 * local player's place to PlayerPositionUpdate. That method sets the rank text, sounds, medal and
 * points, blanks the record fields, starts the game-over call and saves or clears tournament
 * progress. The Next button either starts the next round or, for a player who did not qualify,
 * fills the grid with a random standing from UpdateFinalPlayerDetails.
 */
using Assets.Scripts;
using Assets.Scripts.Extensions;
using FitnessRun;
using FitnessRun.Characters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity component whose Start drives the whole screen, so Global.SortedPlayers and the
/// SingletonManager's mode, round, track and difficulty must already be set when it is enabled.
/// </summary>
public class SingleGameOverController : MonoBehaviour
{
    public GameObject ResultPanel;
    public GameObject NextButton;
    public Transform ScrollParentTransform;
    /// <summary>
    /// Row prefab with an Image that takes the row tint and at least four Text children, read by
    /// position as place, name, flag text and time.
    /// </summary>
    public GameObject memberStatusPrefab;
    /// <summary>
    /// Holds the rows built by GameOverResult or UpdateFinalPlayerDetails; each replaces it with a
    /// new eight-slot array indexed by place from 0, so at most eight rows are kept.
    /// </summary>
    public GameObject[] ScrollGameObjectList;
    /// <summary>
    /// Shown and pushed on the back-button stack by PlayerPositionUpdate just before the game-over
    /// call starts.
    /// </summary>
    public GameObject loadingPanel;
    private const int ColumnCount = 4;
    /// <summary>
    /// Number of names UpdateFinalPlayerDetails takes from the front of each group's member list;
    /// for the player's own group those are its finishers in order, as UpdatePlayerDetails stores
    /// them.
    /// </summary>
    private int TopRunnerMax = 4;

    public Text gameRecordText;
    public Text olympicRecordText;
    public Text worldRecordText;
    public Text qualifiedText;
    public Text numberOfRound;
    public Text playerRankDisplayTest;

    public Text distanTxt;
    public Text difficultyTxt;

    public Text labsTimeText;
    public Text personalBestText;
    public Text averageSpeedText;
    public Text topSpeedText;

    public GameSaveController mGameSaveController;
    public void Start()
    {
        // UpdatePlayerDetails only ever sets isQualified to true, so it is cleared here before
        // GameOverResult runs; a value left from an earlier race would otherwise let a player who
        // missed the top four move on.
        Singleton<SingletonManager>.Instance.isQualified = false;
        // The Next button starts visible and is hidden later by LevelUpdate after the final round
        // or by UpdatePlayerDetails when the player finishes fifth or worse.
        NextButton.SetActive(true);
        GameOverResult();
    }

    private void OnDisable()
    {
        // Runs when the results screen is turned off and asks Unity to release loaded assets that
        // no object references any more.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Fills the results screen. The order matters: LevelUpdate must run before the row loop
    /// because it decides qualification and advances numberOfRound, and PlayerPositionUpdate,
    /// called from the loop, reads the advanced round for analytics and to choose between saving
    /// and clearing tournament progress.
    /// </summary>
    void GameOverResult()
    {
        Singleton<SingletonManager>.Instance.SetMatchCount();


        // With record saving on, the running log is started afresh so that only this race's
        // records, added in the loop below, reach SaveRunningStatus at the end.
        if (Singleton<SingletonManager>.Instance.isRecordSave)
        {
            Singleton<SingletonManager>.Instance.runningInfo = new List<SingletonManager.PlayerRun>();
        }

        // trackSelected is shown with an m suffix, so a value of 400 reads 400m.
        distanTxt.text = Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m";

        // Levels 1 to 3 map to the three labels; any other level leaves the text as the scene set
        // it.
        switch (Singleton<SingletonManager>.Instance.difficultyLevel)
        {
            case 1:
                difficultyTxt.text = "Amateur";
                break;
            case 2:
                difficultyTxt.text = "Semi-Pro";
                break;
            case 3:
                difficultyTxt.text = "Pro";
                break;
        }

        ScrollGameObjectList = new GameObject[8];
        // count is the 0-based place among participating runners only; players skipped below for
        // not participating do not use up a place or a row.
        int count = 0;

        LevelUpdate();

        foreach (var player in Global.SortedPlayers)
        {
            // A record is added for every sorted player, including those skipped below, because
            // this step comes before the participation check; each record is stamped with the
            // player's display name first.
            if (Singleton<SingletonManager>.Instance.isRecordSave)
            {
                player.playerRunstatus.name = player.Name;
                Singleton<SingletonManager>.Instance.AddPlayerRecord(player.playerRunstatus);
                string finalPlayerJson = JsonConvert.SerializeObject(player.playerRunstatus);
            }

            if (!player.IsParticipating)
                continue;


            // For the local player, count is the finishing place, 0 for first; the player's total
            // time in milliseconds is stored as the lap time and the place decides rank text,
            // sound, medal and points.
            if (player.IsMe)
            {
                Singleton<SingletonManager>.Instance.laps_time = player.TotalRunMs;

                PlayerPositionUpdate(count);
            }

            // Each row is a new prefab instance placed under the scroll content; passing false to
            // SetParent keeps its local layout values instead of its world position.
            ScrollGameObjectList[count] = Instantiate(memberStatusPrefab);
            ScrollGameObjectList[count].transform.SetParent(ScrollParentTransform, false);

            // The first three places get fixed tints with alpha 200; from fourth place on, only
            // the local player's row is tinted dark, and every other row keeps the prefab's own
            // colour.
            switch (count)
            {
                case 0:
                    ScrollGameObjectList[count].GetComponent<Image>().color = new Color32(247, 220, 111, 200);
                    break;
                case 1:
                    ScrollGameObjectList[count].GetComponent<Image>().color = new Color32(82, 190, 128, 200);
                    break;
                case 2:
                    ScrollGameObjectList[count].GetComponent<Image>().color = new Color32(203, 67, 53, 200);
                    break;
                default:
                    if (player.IsMe)
                    {
                        ScrollGameObjectList[count].GetComponent<Image>().color = new Color32(0, 0, 0, 200);
                    }

                    break;
            }
            // The place column shows count plus one, so the runner at count 0 reads 1.
            ScrollGameObjectList[count].transform.GetChild(0).GetComponent<Text>().text = string.Empty + (count + 1);
            ScrollGameObjectList[count].transform.GetChild(1).GetComponent<Text>().text = player.Name;

            // Stays empty unless a matching participant with a flag texture is found; empty makes
            // the third column show a dash.
            string spriteRendererName = string.Empty;

            // Searches every race participant for the object that owns this player's controller,
            // the AI controller when the player has one and the PlayerController otherwise. On a
            // match the customisation component's female flag mesh is used when set, else the male
            // one, and the name of its main texture is kept; if several participants match, the
            // last one wins.
            for (int index = 0; index < RaceParticipants.GetInstance().participants.Count; index++)
            {
                if (player.aiCharacter != null)
                {
                    if (player.aiCharacter == RaceParticipants.GetInstance().participants[index].GetComponent<AIPlayerController>())
                    {
                        if (RaceParticipants.GetInstance().participants[index].GetComponent<AICharacterCustomization>() != null)
                        {
                            if (RaceParticipants.GetInstance().participants[index].GetComponent<AICharacterCustomization>().femaleFlagMat != null)
                            {
                                if (RaceParticipants.GetInstance().participants[index].GetComponent<AICharacterCustomization>().femaleFlagMat.GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex") != null)
                                {
                                    spriteRendererName = RaceParticipants.GetInstance().participants[index].GetComponent<AICharacterCustomization>().femaleFlagMat.GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex").name;
                                }
                            }
                            else if (RaceParticipants.GetInstance().participants[index].GetComponent<AICharacterCustomization>().maleFlagMat != null)
                            {
                                if (RaceParticipants.GetInstance().participants[index].GetComponent<AICharacterCustomization>().maleFlagMat.GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex") != null)
                                {
                                    spriteRendererName = RaceParticipants.GetInstance().participants[index].GetComponent<AICharacterCustomization>().maleFlagMat.GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex").name;
                                }
                            }
                        }
                    }
                }
                else if (player.Character != null)
                {
                    if (player.Character == RaceParticipants.GetInstance().participants[index].GetComponent<PlayerController>())
                    {
                        if (RaceParticipants.GetInstance().participants[index].GetComponent<UpdatePlayerCustomDetails>() != null)
                        {
                            if (RaceParticipants.GetInstance().participants[index].GetComponent<UpdatePlayerCustomDetails>().femaleFlagMat != null)
                            {
                                if (RaceParticipants.GetInstance().participants[index].GetComponent<UpdatePlayerCustomDetails>().femaleFlagMat.GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex") != null)
                                {
                                    spriteRendererName = RaceParticipants.GetInstance().participants[index].GetComponent<UpdatePlayerCustomDetails>().femaleFlagMat.GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex").name;
                                }
                            }
                            else if (RaceParticipants.GetInstance().participants[index].GetComponent<UpdatePlayerCustomDetails>().maleFlagMat != null)
                            {
                                if (RaceParticipants.GetInstance().participants[index].GetComponent<UpdatePlayerCustomDetails>().maleFlagMat.GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex") != null)
                                {
                                    spriteRendererName = RaceParticipants.GetInstance().participants[index].GetComponent<UpdatePlayerCustomDetails>().maleFlagMat.GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex").name;
                                }
                            }
                        }
                    }
                }
            }

            if (spriteRendererName != string.Empty)
            {
                // The flag texture name is split on hyphens and its third piece is shown, so a
                // name like a-b-c shows c; the name must therefore have at least three
                // hyphen-separated pieces.
                char splitChar = '-';
                string[] countryName = spriteRendererName.Split(splitChar);
                ScrollGameObjectList[count].transform.GetChild(2).GetComponent<Text>().text = countryName[2];
            }
            else
            {
                ScrollGameObjectList[count].transform.GetChild(2).GetComponent<Text>().text = "-";
            }

            // A total of zero or less means no finish time was recorded, so an estimate from speed
            // and track length is shown instead.
            if (player.TotalRunMs <= 0)
            {
                ScrollGameObjectList[count].transform.GetChild(3).GetComponent<Text>().text = AIFormattedTime(player);
            }
            else
            {
                // Recorded totals are milliseconds; the cast to long drops any fraction before the
                // TimeSpan is built.
                ScrollGameObjectList[count].transform.GetChild(3).GetComponent<Text>().text = TimeSpan.FromMilliseconds((long)player.TotalRunMs).ToLocalizedString();
            }

            count++;
        }

        // The log filled in the loop is written out once, after every row has been built.
        if (Singleton<SingletonManager>.Instance.isRecordSave)
        {
            Singleton<SingletonManager>.Instance.SaveRunningStatus(Singleton<SingletonManager>.Instance.runningInfo);
        }
    }

    /// <summary>
    /// Fills the record and speed fields from mGameOverInfo, whose times are milliseconds and whose
    /// speeds are shown with a km/hr suffix, then opens the feedback panel; it is the method in
    /// this class that replaces the dashes CallGameOverAPI puts in these fields.
    /// </summary>
    public void DisplayResult()
    {
        olympicRecordText.text = Singleton<SingletonManager>.Instance.OlympicRecords(Singleton<SingletonManager>.Instance.trackSelected);
        worldRecordText.text = Singleton<SingletonManager>.Instance.WorldRecords(Singleton<SingletonManager>.Instance.trackSelected);
        labsTimeText.text = TimeSpan.FromMilliseconds(Singleton<SingletonManager>.Instance.mGameOverInfo.current_game_laps_time).ToLocalizedString();
        personalBestText.text = TimeSpan.FromMilliseconds(Singleton<SingletonManager>.Instance.mGameOverInfo.personal_best.laps_time).ToLocalizedString();
        gameRecordText.text = TimeSpan.FromMilliseconds(Singleton<SingletonManager>.Instance.mGameOverInfo.game_record.laps_time).ToLocalizedString();
        averageSpeedText.text = Singleton<SingletonManager>.Instance.mGameOverInfo.average_speed.ToString() + " km/hr";
        topSpeedText.text = Singleton<SingletonManager>.Instance.mGameOverInfo.best_speed.ToString() + " km/hr";
        BackBtnController.Instance.OpenFeedbackPanel();
    }

    /// <summary>
    /// Estimates a finish time by treating the speed as kilometres per hour; the AI controller's
    /// speed, when there is one, replaces the player's own Speed. For example, a 1000 m track at
    /// speed 20 gives 1 / 20 = 0.05 hours, and 0.05 × 3,600,000 = 180,000 ms, which is three
    /// minutes.
    /// </summary>
    private string AIFormattedTime(Assets.Scripts.Entities.Player player)
    {
        double trackDistanceInKm = Global.SelectedTrackDistance / 1000.0;
        double aiCharacterSpeed = player.Speed;

        if (player.aiCharacter != null)
        {
            aiCharacterSpeed = player.aiCharacter.speed;
        }

        double aiCharacterTotalRunTimeInHrs = trackDistanceInKm / aiCharacterSpeed;
        double aiCharacterTotalRunTimeInMs = aiCharacterTotalRunTimeInHrs * 60 * 60 * 1000;

        return TimeSpan.FromMilliseconds(aiCharacterTotalRunTimeInMs).ToLocalizedString();
    }

    /// <summary>
    /// Runs before the round counter moves on, so numberOfRound still names the round just raced
    /// and the matching group list is updated. UpdatePlayerDetails decides isQualified, and the
    /// message follows it; round three is the last, so a qualifier there is only congratulated. A
    /// player who fails gets the disqualified clip, started as a coroutine by method name on the
    /// audio manager.
    /// </summary>
    private void TournamentVsCpu()
    {
        switch (Singleton<SingletonManager>.Instance.numberOfRound)
        {
            case SingletonManager.Round.one:
                UpdatePlayerDetails(Singleton<SingletonManager>.Instance.RoundOneGropusList);
                if (Singleton<SingletonManager>.Instance.isQualified)
                {
                    qualifiedText.text = "Congrats! You are qualified for the next round";
                }
                else
                {
                    qualifiedText.text = "You are disqualified since you didn't make to top 4.";
                    GenericAudioManager.Instance().StartCoroutine("StartAudioClip", GenericAudioManager.Instance().disqualified);
                }
                break;
            case SingletonManager.Round.two:
                UpdatePlayerDetails(Singleton<SingletonManager>.Instance.RoundTwoGropusList);
                if (Singleton<SingletonManager>.Instance.isQualified)
                {
                    qualifiedText.text = "Congrats! You are qualified for the next round";
                }
                else
                {
                    qualifiedText.text = "You are disqualified since you didn't make to top 4.";
                    GenericAudioManager.Instance().StartCoroutine("StartAudioClip", GenericAudioManager.Instance().disqualified);
                }
                break;
            case SingletonManager.Round.three:
                UpdatePlayerDetails(Singleton<SingletonManager>.Instance.RoundThereGropusList);
                if (Singleton<SingletonManager>.Instance.isQualified)
                {
                    qualifiedText.text = "Congratulations! ";
                }
                else
                {
                    qualifiedText.text = "You are disqualified since you didn't make to top 4.";
                    GenericAudioManager.Instance().StartCoroutine("StartAudioClip", GenericAudioManager.Instance().disqualified);
                }
                break;
        }
    }

    /// <summary>
    /// Only the group marked as the player's own is changed: its member list is replaced by the
    /// names of participating runners in finishing order, so its first four entries are the top
    /// four, which GetRoundTwoDetails and GetRoundThreeDetails later copy. Other groups keep their
    /// lists.
    /// </summary>
    private void UpdatePlayerDetails(List<TournamentGroup> GroupList)
    {
        bool isMyInstance = false;

        for (int i = 0; i < GroupList.Count; i++)
        {
            if (GroupList[i].isMeGroup)
            {
                isMyInstance = true;

                List<string> playerNames = new List<string>();

                int count = 0;

                foreach (var player in Global.SortedPlayers)
                {
                    if (!player.IsParticipating)
                        continue;

                    // count is the number of participating runners ahead of the player, so places
                    // 0 to 3 qualify; from fifth place on the Next button is hidden instead.
                    if (player.IsMe)
                    {
                        if (count < 4)
                        {
                            Singleton<SingletonManager>.Instance.isQualified = true;
                        }
                        else
                        {
                            NextButton.SetActive(false);
                        }
                    }

                    playerNames.Add(player.Name);

                    count++;
                }

                GroupList[i].membersName = playerNames;
            }
            else
            {
                for (int j = 0; j < GroupList[i].membersName.Count; j++)
                {

                }
            }
        }
    }

    /// <summary>
    /// Only the tournament-versus-CPU mode does anything here; other modes leave round text and
    /// counter alone. The round advances right after TournamentVsCpu has read it: one becomes two,
    /// two becomes three and any other value becomes none, which marks the tournament finished and
    /// hides Next. roundId records the round just raced as a string.
    /// </summary>
    private void LevelUpdate()
    {
        switch (Singleton<SingletonManager>.Instance.gameModeSelected)
        {
            case Assets.Scripts.Entities.GameMode.IndividualRun:
                break;
            case Assets.Scripts.Entities.GameMode.SingleRunVsCpu:
                break;
            case Assets.Scripts.Entities.GameMode.SingleRunVsUsers:
                break;
            case Assets.Scripts.Entities.GameMode.TournamentVsCpu:
                TournamentVsCpu();

                if (Singleton<SingletonManager>.Instance.numberOfRound == SingletonManager.Round.one)
                {
                    numberOfRound.text = "Tournament Vs Cpu : Round 1";
                    Singleton<SingletonManager>.Instance.roundId = "1";
                    Singleton<SingletonManager>.Instance.numberOfRound = SingletonManager.Round.two;
                }
                else if (Singleton<SingletonManager>.Instance.numberOfRound == SingletonManager.Round.two)
                {
                    numberOfRound.text = "Tournament Vs Cpu : Round 2";
                    Singleton<SingletonManager>.Instance.roundId = "2";
                    Singleton<SingletonManager>.Instance.numberOfRound = SingletonManager.Round.three;
                }
                else
                {
                    numberOfRound.text = "Tournament Vs Cpu : Round 3";
                    Singleton<SingletonManager>.Instance.roundId = "3";
                    Singleton<SingletonManager>.Instance.numberOfRound = SingletonManager.Round.none;
                    NextButton.SetActive(false);
                }
                break;
            case Assets.Scripts.Entities.GameMode.TournamentVsUsers:
                break;
        }
    }

    /// <summary>
    /// Plays the tap sound, then takes the tournament step in GetTournamentVsCPUNext.
    /// </summary>
    public void OnClickNext()
    {
        GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
        GetTournamentVsCPUNext();
    }

    /// <summary>
    /// A qualified player leaves the results screen for the tournament panel: the results screen is
    /// taken off the back-button stack and hidden, the panel is shown and pushed, and the next
    /// round is started. Otherwise the grid is rebuilt from the groups of the round just raced,
    /// found from numberOfRound as LevelUpdate left it.
    /// </summary>
    void GetTournamentVsCPUNext()
    {
        if (Singleton<SingletonManager>.Instance.isQualified)
        {
            BackBtnController.Instance.screenHolder.Remove(GameUIController.Instance.gameOverScreen_SingleVSCPU);
            GameUIController.Instance.gameOverScreen_SingleVSCPU.SetActive(false);
            GameUIController.Instance.TournamentVsCPUCheatPanel.SetActive(true);
            BackBtnController.Instance.screenHolder.Add(GameUIController.Instance.TournamentVsCPUCheatPanel);
            global::TournamentVsCpu.TournamentVsCpuController.mInstance.StartTournament();
        }
        else
        {
            // The graph data is cleared and then replaced by a new empty dictionary, so no graph
            // entries from this tournament remain.
            Singleton<SingletonManager>.Instance.GraphManager.Clear();
            Singleton<SingletonManager>.Instance.GraphManager = new Dictionary<string, GraphController>();
            NextButton.SetActive(false);
            // The standing is headed as PlayerPositionUpdate's default case heads it; medal and
            // point keep their values, and the race, reported at its place, is not reported again.
            playerRankDisplayTest.text = "TOURNAMENT RESULT";
            SaveGameData();
            // numberOfRound was advanced after the race, so two means round one was just raced and
            // three means round two was; any other value leaves the grid unchanged.
            switch (Singleton<SingletonManager>.Instance.numberOfRound)
            {
                case SingletonManager.Round.two:
                    UpdateFinalPlayerDetails(Singleton<SingletonManager>.Instance.RoundOneGropusList);
                    break;
                case SingletonManager.Round.three:
                    UpdateFinalPlayerDetails(Singleton<SingletonManager>.Instance.RoundTwoGropusList);
                    break;
            }
        }
    }

    /// <summary>
    /// Replaces the grid with an eight-row standing built from the first TopRunnerMax names of each
    /// group, in random order with random times. Each group needs at least four names and the
    /// groups together at least eight, since eight rows are filled; the two round-two groups give
    /// exactly eight names, while with more groups only eight of the shuffled names appear.
    /// </summary>
    private void UpdateFinalPlayerDetails(List<TournamentGroup> GroupList)
    {
        bool isMyInstance = false;
        List<string> TopPlayerNames = new List<string>();

        for (int i = 0; i < GroupList.Count; i++)
        {
            for (int j = 0; j < TopRunnerMax; j++)
            {
                TopPlayerNames.Add(GroupList[i].membersName[j]);
            }
        }

        ClearGrid();
        // uniqueRandom is a shuffle of every index into TopPlayerNames, so no name appears twice
        // in the rows.
        List<int> uniqueRandom = NonRepeatedRandom(0, TopPlayerNames.Count);

        // Nine distinct times from 2000 to 6999 ms are drawn and sorted ascending, so row 1 gets
        // the smallest and times rise down the list; only the first eight are used. For example, a
        // first value of 2150 makes row 1 show 2150 ms.
        List<int> times = NonRepeatedRandomLimit(2000, 7000, 9);
        times.Sort();
        numberOfRound.text = "Tournament Vs Cpu : Round 3";
        qualifiedText.text = "You are disqualified since you didn't make to top 4.";

        distanTxt.text = Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m";

        switch (Singleton<SingletonManager>.Instance.difficultyLevel)
        {
            case 1:
                difficultyTxt.text = "Amateur";
                break;
            case 2:
                difficultyTxt.text = "Semi-Pro";
                break;
            case 3:
                difficultyTxt.text = "Pro";
                break;
        }

        ScrollGameObjectList = new GameObject[8];

        // count and i move together here, so row i holds name uniqueRandom[i] and time times[i].
        int count = 0;
        for (int i = 0; i < 8; i++)
        {
            ScrollGameObjectList[count] = Instantiate(memberStatusPrefab);
            ScrollGameObjectList[count].transform.SetParent(ScrollParentTransform, false);

            // Same top-three tints as GameOverResult; no row is marked as the player's, so later
            // rows keep the prefab colour.
            switch (count)
            {
                case 0:
                    ScrollGameObjectList[count].GetComponent<Image>().color = new Color32(247, 220, 111, 200);
                    break;
                case 1:
                    ScrollGameObjectList[count].GetComponent<Image>().color = new Color32(82, 190, 128, 200);
                    break;
                case 2:
                    ScrollGameObjectList[count].GetComponent<Image>().color = new Color32(203, 67, 53, 200);
                    break;
                default:

                    break;
            }
            ScrollGameObjectList[count].transform.GetChild(0).GetComponent<Text>().text = string.Empty + (count + 1);
            ScrollGameObjectList[count].transform.GetChild(1).GetComponent<Text>().text = TopPlayerNames[uniqueRandom[i]];
            // The flag column shows the same fixed text in every row of this standing.
            ScrollGameObjectList[count].transform.GetChild(2).GetComponent<Text>().text = "LAT";
            ScrollGameObjectList[count].transform.GetChild(3).GetComponent<Text>().text = TimeSpan.FromMilliseconds(Convert.ToInt64(times[i])).ToLocalizedString();

            count++;
        }
    }

    /// <summary>
    /// Destroys every row under the scroll content. Unity carries out Destroy at the end of the
    /// frame, so the children stay in place while the loop walks them, and rows added after this
    /// call are not visited.
    /// </summary>
    public void ClearGrid()
    {
        foreach (Transform child in ScrollParentTransform.transform)
        {
            if (child != null)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns a random ordering of every integer from minRange up to, but not including, maxRange.
    /// For example, (0, 7) gives seven distinct values from 0 to 6. It returns an empty list when
    /// maxRange is not above minRange. Both helpers draw from the one System.Random below, so
    /// calls within the same frame give different orders.
    /// </summary>
    static readonly System.Random random = new System.Random();
    /// <summary>
    /// Draws values and keeps only unseen ones until the count reaches maxRange minus minRange;
    /// repeated draws are thrown away, and each check scans the list so far.
    /// </summary>
    List<int> NonRepeatedRandom(int minRange, int maxRange)
    {
        List<int> uniqueval = new List<int>(); //empty list of int
        int i = minRange;
        while (i < maxRange)
        {
            int randomnum = random.Next(minRange, maxRange);
            if (!uniqueval.Contains(randomnum))
            {
                uniqueval.Add(randomnum);
                i = i + 1;
            }
        }
        return uniqueval;
    }

    /// <summary>
    /// Returns limit distinct values from minRange up to, but not including, maxRange, in draw
    /// order. Repeated draws are rejected and drawn again, so limit must not exceed maxRange minus
    /// minRange for the loop to end; for example, (2000, 7000, 9) picks nine of 5000 possible
    /// values.
    /// </summary>
    List<int> NonRepeatedRandomLimit(int minRange, int maxRange, int limit)
    {
        List<int> uniqueval = new List<int>(); //empty list of int
        int numberOfItemAdded = 0;

        while (numberOfItemAdded < limit)
        {
            int randomnum = random.Next(minRange, maxRange);

            if (!uniqueval.Contains(randomnum))
            {
                uniqueval.Add(randomnum);
                numberOfItemAdded++;
            }
        }

        return uniqueval;
    }

    /// <summary>
    /// Handles the local player's finishing place, 0 for first. When called from GameOverResult,
    /// numberOfRound has already been advanced by LevelUpdate.
    /// </summary>
    void PlayerPositionUpdate(int position)
    {
        Singleton<SingletonManager>.Instance.DisplayFeedBackAtLose(position);

        // While the round's numeric value is below 3, a loss event goes out only for fifth place
        // or worse and nothing is sent for the top four; otherwise first place sends a win event
        // and any other place a loss event.
        if ((int)Singleton<SingletonManager>.Instance.numberOfRound < 3)
        {
            if (position > 3)
            {
                AnalyticsController.Instance().CPUGameEvents(false);
            }
        }
        else if (position == 0)
        {
            AnalyticsController.Instance().CPUGameEvents(true);
        }
        else
        {
            AnalyticsController.Instance().CPUGameEvents(false);
        }

        // Places 0 to 3 play the win music, a place announcement and the congratulation clip;
        // places 4 to 7 play only a place clip. First gives medal 1 and 3 points, second medal 2
        // and 2 points, third medal 3 and 1 point, and fourth to eighth give 0 and 0.
        switch (position)
        {
            case 0:
                // The firstwin key is stored on the first first-place finish on this device, so
                // the first-win feedback state is chosen once and later wins choose None.
                if (!PlayerPrefs.HasKey("firstwin"))
                {
                    PlayerPrefs.SetInt("firstwin", 1);
                    Singleton<SingletonManager>.Instance.feedbackStateSelected = SingletonManager.FeedbackState.AtFirstWin;
                }
                else
                {
                    Singleton<SingletonManager>.Instance.feedbackStateSelected = SingletonManager.FeedbackState.None;
                }

                playerRankDisplayTest.text = "YOU CAME FIRST";
                GenericAudioManager.Instance().StartCoroutine("StartWinAudioClip", GenericAudioManager.Instance().winAudio);
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().first, false);
                GenericAudioManager.Instance().StartCoroutine("StartAudioClip", GenericAudioManager.Instance().congratulations);

                Singleton<SingletonManager>.Instance.medal = 1;
                Singleton<SingletonManager>.Instance.point = 3;
                break;
            case 1:
                playerRankDisplayTest.text = "YOU CAME SECOND";
                GenericAudioManager.Instance().StartCoroutine("StartWinAudioClip", GenericAudioManager.Instance().winAudio);
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().second_win, false);
                GenericAudioManager.Instance().StartCoroutine("StartAudioClip", GenericAudioManager.Instance().congratulations);

                Singleton<SingletonManager>.Instance.medal = 2;
                Singleton<SingletonManager>.Instance.point = 2;
                break;
            case 2:
                playerRankDisplayTest.text = "YOU CAME THIRD";
                GenericAudioManager.Instance().StartCoroutine("StartWinAudioClip", GenericAudioManager.Instance().winAudio);
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().third_win, false);
                GenericAudioManager.Instance().StartCoroutine("StartAudioClip", GenericAudioManager.Instance().congratulations);

                Singleton<SingletonManager>.Instance.medal = 3;
                Singleton<SingletonManager>.Instance.point = 1;
                break;
            case 3:
                playerRankDisplayTest.text = "YOU CAME FOURTH";
                GenericAudioManager.Instance().StartCoroutine("StartWinAudioClip", GenericAudioManager.Instance().winAudio);
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().fourth_win, false);
                GenericAudioManager.Instance().StartCoroutine("StartAudioClip", GenericAudioManager.Instance().congratulations);

                Singleton<SingletonManager>.Instance.medal = 0;
                Singleton<SingletonManager>.Instance.point = 0;
                break;
            case 4:
                playerRankDisplayTest.text = "YOU CAME FIFTH";
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().fifth_lose, false);

                Singleton<SingletonManager>.Instance.medal = 0;
                Singleton<SingletonManager>.Instance.point = 0;
                break;
            case 5:
                playerRankDisplayTest.text = "YOU CAME SIXTH";
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().sixth_lose, false);

                Singleton<SingletonManager>.Instance.medal = 0;
                Singleton<SingletonManager>.Instance.point = 0;
                break;
            case 6:
                playerRankDisplayTest.text = "YOU CAME SEVENTH";
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().seventh_lose, false);

                Singleton<SingletonManager>.Instance.medal = 0;
                Singleton<SingletonManager>.Instance.point = 0;
                break;
            case 7:
                playerRankDisplayTest.text = "YOU CAME EIGHTH";
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().eight, false);

                Singleton<SingletonManager>.Instance.medal = 0;
                Singleton<SingletonManager>.Instance.point = 0;
                break;
            default:
                playerRankDisplayTest.text = "TOURNAMENT RESULT";
                break;
        }
        // The loading panel is shown and pushed on the back-button stack before the game-over call
        // starts.
        BackBtnController.Instance.screenHolder.Add(loadingPanel);
        loadingPanel.SetActive(true);
        CallGameOverAPI();
        // numberOfRound is none only after the final has been run, so tournament progress is
        // cleared instead of saved. As in SaveGameData, only the TournamentVsCpu mode clears it.
        if (Singleton<SingletonManager>.Instance.numberOfRound != SingletonManager.Round.none)
        {
            SaveGameData();
        }
        else if (Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsCpu)
        {
            // Same difficulty key mapping as SaveGameData, so the entry cleared here is the one
            // that was saved.
            string difficulty = "Amateur";
            switch (Singleton<SingletonManager>.Instance.difficultyLevel)
            {
                case 1:
                    difficulty = "Amateur";
                    break;
                case 2:
                    difficulty = "SemiPro";
                    break;
                case 3:
                    difficulty = "Pro";
                    break;
            }
            Singleton<SingletonManager>.Instance.ClearTournamentSaveData(Singleton<SingletonManager>.Instance.trackSelected, difficulty);
        }
    }

    /// <summary>
    /// Saves or clears tournament-versus-CPU progress for the selected track and difficulty; other
    /// modes do nothing. Since it runs after LevelUpdate, two means round one has just been raced:
    /// a qualifier gets the round-two groups built and saved as JSON with round one, and anyone
    /// else has the saved progress cleared. Three does the same with the final built from round
    /// two, and one saves nothing.
    /// </summary>
    public void SaveGameData()
    {
        if (Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsCpu)
        {
            // The difficulty key writes SemiPro without the hyphen used on screen and falls back
            // to Amateur for levels outside 1 to 3.
            string difficulty = "Amateur";

            switch (Singleton<SingletonManager>.Instance.difficultyLevel)
            {
                case 1:
                    difficulty = "Amateur";
                    break;
                case 2:
                    difficulty = "SemiPro";
                    break;
                case 3:
                    difficulty = "Pro";
                    break;
            }

            switch (Singleton<SingletonManager>.Instance.numberOfRound)
            {
                case SingletonManager.Round.one:
                    break;
                case SingletonManager.Round.two:
                    if (Singleton<SingletonManager>.Instance.isQualified)
                    {
                        GetRoundTwoDetails();

                        // qualifiedGroupsList holds the groups of the round to be played next;
                        // roundTwoList is null because round two has not been drawn yet.
                        string str = JsonUtility.ToJson(new TournamentVsCpuDetails()
                        {
                            qualifiedGroupsList = Singleton<SingletonManager>.Instance.RoundTwoGropusList,
                            roundOneList = Singleton<SingletonManager>.Instance.RoundOneGropusList,
                            roundTwoList = null
                        });

                        Debug.Log(str);
                        Singleton<SingletonManager>.Instance.SaveTournamentData(str, Singleton<SingletonManager>.Instance.trackSelected, difficulty);
                    }
                    else
                    {
                        Singleton<SingletonManager>.Instance.ClearTournamentSaveData(Singleton<SingletonManager>.Instance.trackSelected, difficulty);
                    }
                    break;
                case SingletonManager.Round.three:
                    if (Singleton<SingletonManager>.Instance.isQualified)
                    {
                        GetRoundThreeDetails();

                        string str = JsonUtility.ToJson(new TournamentVsCpuDetails()
                        {
                            qualifiedGroupsList = Singleton<SingletonManager>.Instance.RoundThereGropusList,
                            roundOneList = Singleton<SingletonManager>.Instance.RoundOneGropusList,
                            roundTwoList = Singleton<SingletonManager>.Instance.RoundTwoGropusList
                        });

                        Singleton<SingletonManager>.Instance.SaveTournamentData(str, Singleton<SingletonManager>.Instance.trackSelected, difficulty);
                    }
                    else
                    {
                        Singleton<SingletonManager>.Instance.ClearTournamentSaveData(Singleton<SingletonManager>.Instance.trackSelected, difficulty);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Builds two round-two groups of eight from the four round-one groups: Group1 and Group2 feed
    /// the first, Group3 and Group4 the second, four names each. The player's group gives its first
    /// four entries, stored in finishing order by UpdatePlayerDetails; each other group gives four
    /// distinct members picked at random from positions 0 to 6, so it needs at least seven names. A
    /// new group is marked as the player's only if the user name is among the names it took.
    /// </summary>
    public void GetRoundTwoDetails()
    {
        bool isMyInstance = true;
        Singleton<SingletonManager>.Instance.RoundTwoGropusList = new List<TournamentGroup>(2);
        List<string> names1 = new List<string>(8);
        List<string> names2 = new List<string>(8);
        bool isGroup1Mine = false;
        bool isGroup2Mine = false;

        int count = 0;

        // Exactly four groups are read, so RoundOneGropusList must hold at least four; a group
        // with any other name adds nothing.
        for (int i = 0; i < 4; i++)
        {
            if (Singleton<SingletonManager>.Instance.RoundOneGropusList[i].groupName == "Group1" || Singleton<SingletonManager>.Instance.RoundOneGropusList[i].groupName == "Group2")
            {
                bool isMyInstance1 = Singleton<SingletonManager>.Instance.RoundOneGropusList[i].isMeGroup;

                if (!isMyInstance1)
                {
                    List<int> uniqueValList1 = NonRepeatedRandom(0, 7);

                    for (int h = 0; h < 4; h++)
                    {
                        names1.Add(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[uniqueValList1[h]]);
                        count++;
                    }
                }
                else if (isMyInstance1 == isMyInstance)
                {
                    for (int h = 0; h < 4; h++)
                    {
                        if (Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[h] == Singleton<ServerAPIManager>.Instance.userName)
                        {
                            isGroup1Mine = true;
                        }
                        names1.Add(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[h]);
                        count++;
                    }
                }
            }

            if (Singleton<SingletonManager>.Instance.RoundOneGropusList[i].groupName == "Group3" || Singleton<SingletonManager>.Instance.RoundOneGropusList[i].groupName == "Group4")
            {
                bool isMyInstance2 = Singleton<SingletonManager>.Instance.RoundOneGropusList[i].isMeGroup;

                if (!isMyInstance2)
                {
                    List<int> uniqueValList1 = NonRepeatedRandom(0, 7);

                    for (int h = 0; h < 4; h++)
                    {
                        names2.Add(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[uniqueValList1[h]]);
                        count++;
                    }
                }
                else if (isMyInstance2 == isMyInstance)
                {
                    for (int h = 0; h < 4; h++)
                    {
                        if (Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[h] == Singleton<ServerAPIManager>.Instance.userName)
                        {
                            isGroup2Mine = true;
                        }
                        names2.Add(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[h]);
                        count++;
                    }
                }
            }
        }
        // When called from SaveGameData, numberOfRound already reads two here, so both groups are
        // tagged with round two.
        Singleton<SingletonManager>.Instance.RoundTwoGropusList.Add(new TournamentGroup("Group1", names1, SingletonManager.Groups.one, isGroup1Mine, Singleton<SingletonManager>.Instance.numberOfRound));
        Singleton<SingletonManager>.Instance.RoundTwoGropusList.Add(new TournamentGroup("Group2", names2, SingletonManager.Groups.two, isGroup2Mine, Singleton<SingletonManager>.Instance.numberOfRound));
    }

    /// <summary>
    /// Builds the single final group the same way from the two round-two groups: the player's group
    /// gives its first four names in finishing order and the other gives four random members from
    /// positions 0 to 6, eight names in all. The final is marked as the player's only if the user
    /// name is among the names taken from the player's group.
    /// </summary>
    public void GetRoundThreeDetails()
    {
        bool isMyInstance = true;
        int count = 0;
        Singleton<SingletonManager>.Instance.RoundThereGropusList = new List<TournamentGroup>(1);
        List<string> names1 = new List<string>(8);
        bool isFinalMine = false;

        for (int i = 0; i < 2; i++)
        {
            bool isMyInstance1 = Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].isMeGroup;

            if (!isMyInstance1)
            {
                List<int> uniqueValList1 = NonRepeatedRandom(0, 7);

                for (int h = 0; h < 4; h++)
                {
                    names1.Add(Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[uniqueValList1[h]]);
                    count++;
                }
            }
            else if (isMyInstance1 == isMyInstance)
            {
                for (int h = 0; h < 4; h++)
                {
                    if (Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[h] == Singleton<ServerAPIManager>.Instance.userName)
                    {
                        isFinalMine = true;
                    }
                    names1.Add(Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[h]);
                    count++;
                }
            }
        }
        // When called from SaveGameData, numberOfRound already reads three here, so the final is
        // tagged with round three.
        Singleton<SingletonManager>.Instance.RoundThereGropusList.Add(new TournamentGroup("Final", names1, SingletonManager.Groups.one, isFinalMine, Singleton<SingletonManager>.Instance.numberOfRound));
    }

    /// <summary>
    /// Puts dash placeholders in every record and speed field so no value from an earlier race
    /// stays on screen, then starts the game-over call on the game-save controller held by
    /// GameData; DisplayResult is where these fields get real values.
    /// </summary>
    public void CallGameOverAPI()
    {
        olympicRecordText.text = " - - : - - : - - : - -";
        worldRecordText.text = " - - : - - : - - : - -";
        labsTimeText.text = " - - : - - : - - : - -";
        personalBestText.text = " - - : - - : - - : - -";
        gameRecordText.text = " - - : - - : - - : - -";
        averageSpeedText.text = " - - km/hr";
        topSpeedText.text = " - - km/hr";
        GameData.GetInstance().gameSaveController.CallGameOverApi();
    }
}
