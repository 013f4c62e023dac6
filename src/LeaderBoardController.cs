/*
 * Shows a leaderboard of runners, ranked either by medals or by time, for six race distances,
 * three difficulty levels and two genders. Opening the panel, or changing the view, distance,
 * difficulty or gender, clears that distance's grid and sends a GET request with the current
 * distance, difficulty and gender. The callback renders rows only if the reply's distance still
 * matches the last selected one and its view is still shown. A successful reply is deserialized
 * with Newtonsoft.Json and laid out as one prefab row per player. A pinned status bar shows the
 * local user's own rank, found by matching user ids.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Extensions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Linq;
using FitnessRun;
using FitnessRun.UI;

public class LeaderBoardController : MonoBehaviour
{
    /// <summary>
    /// The ordinal order matters: each value's integer is used as the index of its tab in the
    /// view's header row, so Distance1500 (2) lights the third header child. Adding or reordering
    /// values must follow the header children's order.
    /// </summary>
    enum Distance
    {
        Distance400,
        Distance800,
        Distance1500,
        Distance3000,
        Distance5000,
        Distance10000,
        none
    };

    /// <summary>
    /// Compared against the requested distance in both Enable*StatusPanel methods, which only
    /// rebuild and fetch when the two differ. OnEnable resets it to none, which differs from every
    /// real distance.
    /// </summary>
    private Distance CurrentSelectedDistance;

    /// <summary>
    /// Twelve grid parents, one per distance in each view; row prefabs are instantiated under them,
    /// and ClearGrid empties them.
    /// </summary>
    public Transform ScrollRectTransform400M, ScrollRectTransform800M, ScrollRectTransform1500M, ScrollRectTransform3000M,
        ScrollRectTransform5000M, ScrollRectTransform10000M, TimeScrollRectTransform400M, TimeScrollRectTransform800M,
        TimeScrollRectTransform1500M, TimeScrollRectTransform3000M, TimeScrollRectTransform5000M, TimeScrollRectTransform10000M;
    
    /// <summary>
    /// The grid that the next successful reply is drawn into. It is set when a request is sent and
    /// read when the reply arrives, and the medal and time views share it.
    /// </summary>
    private Transform SelectedScrollRectPanel;

    /// <summary>
    /// The view roots, one container per distance in each view, the two row prefabs, the two pinned
    /// user status bars and the selected and unselected tab images for each view.
    /// </summary>
    public GameObject MedalsPanel, TimesPanel, Distance400MPanel, Distance800MPanel, Distance1500MPanel, Distance3000MPanel,
        Distance5000MPanel, Distance10000MPanel, TimeDistance400MPanel, TimeDistance800MPanel, TimeDistance1500MPanel,
        TimeDistance3000MPanel, TimeDistance5000MPanel, TimeDistance10000MPanel, playerstatusPrefab, TimePlayerstatusPrefab,
        UserStatus, timeUserStatus, TimeSelectObject, TimeUnSelectObject, MedalSelectObject, MedalUnSelectObject;

    public Toggle AmateurToggle, semiProToggle, proToggle, maleToggle, femaleToggle;
    public GameObject loadingIcon;
    public Text noDataAvailable;
    public RawImage blankImage;

    /// <summary>
    /// Difficulty code sent as difficulty_level. Both views share it, so switching views keeps the
    /// chosen difficulty.
    /// </summary>
    int difficultylevel;
    [HideInInspector]
    GameObject[] playerStatusList;
    /// <summary>
    /// Distance in metres of the last request (400, 800, ... 10000). The toggle handlers use it to
    /// refetch, and the reply callbacks use it to reject replies for another distance. It starts at
    /// 0.
    /// </summary>
    int selectedDist;
    /// <summary>
    /// Gender code sent with every request: 1 for male, 2 for female.
    /// </summary>
    int selectedGender;

    /// <summary>
    /// Listeners are attached once, in Start; on a later opening switching isOn here can already
    /// fire the gender handler and trigger a fetch.
    /// </summary>
    void OnEnable()
    {
        // Any stored gender other than 1 is treated as female, so a value of 0 maps to 2.
        selectedGender = SingletonManager.Instance.gender == 1 ? 1 : 2;

        if (SingletonManager.Instance.gender == 1)
        {
            maleToggle.isOn = true;
        }
        else
        {
            femaleToggle.isOn = true;
        }
        MedalSelectObject.SetActive(true);
        MedalUnSelectObject.SetActive(false);
        TimeSelectObject.SetActive(false);
        TimeUnSelectObject.SetActive(true);
        MedalsPanel.SetActive(true);
        TimesPanel.SetActive(false);
        UserStatus.SetActive(true);
        timeUserStatus.SetActive(false);
        // Difficulty codes: 1 amateur, 2 semi-pro, 3 pro. Each open starts at amateur on the 400 m
        // medal view, with the amateur toggle on.
        difficultylevel = 1;
        // On a reopen, if this toggle was off, switching it on fires OnAmateurToggleClicked, which
        // can refetch the previously selected distance before the 400 m request below.
        AmateurToggle.isOn = true;
        // Resetting to none guarantees that the 400 m request below passes the change check in
        // EnableDistanceStatusPanel.
        CurrentSelectedDistance = Distance.none;
        OnClickDistance(400);
    }

    /// <summary>
    /// Each handler acts only when its toggle turns on, so the toggle that turns off in the same
    /// change triggers no second request.
    /// </summary>
    void Start()
    {
        AmateurToggle.onValueChanged.AddListener(OnAmateurToggleClicked);
        semiProToggle.onValueChanged.AddListener(OnSemiProToggleClicked);
        proToggle.onValueChanged.AddListener(OnProToggleClicked);
        maleToggle.onValueChanged.AddListener(OnClickLeaderboardMale);
        femaleToggle.onValueChanged.AddListener(OnClickLeaderboardFemale);
    }

    void OnAmateurToggleClicked(bool value)
    {
        if (value)
        {
            OnClickDifficultyBtn(1);
        }
    }

    void OnSemiProToggleClicked(bool value)
    {
        if (value)
        {
            OnClickDifficultyBtn(2);
        }
    }

    void OnProToggleClicked(bool value)
    {
        if (value)
        {
            OnClickDifficultyBtn(3);
        }

    }

    /// <summary>
    /// Only the gender changes. The distance and the view stay as they were, and the matching
    /// view's fetch runs again.
    /// </summary>
    void OnClickLeaderboardMale(bool value)
    {
        if (value)
        {
            selectedGender = 1;
            if (MedalsPanel.activeInHierarchy)
            {
                OnClickDistance(selectedDist);
            }
            else
            {
                OnClickTimeOfDistance(selectedDist);
            }
        }
    }

    void OnClickLeaderboardFemale(bool value)
    {
        if (value)
        {
            selectedGender = 2;
            if (MedalsPanel.activeInHierarchy)
            {
                OnClickDistance(selectedDist);
            }
            else
            {
                OnClickTimeOfDistance(selectedDist);
            }
        }
    }

    /// <summary>
    /// Switches to the time view and always restarts it at 400 m, which also resets selectedDist to
    /// 400.
    /// </summary>
    public void OnClickTimeBasedLeaderBoard()
    {
        TimeSelectObject.SetActive(true);
        TimeUnSelectObject.SetActive(false);
        MedalSelectObject.SetActive(false);
        MedalUnSelectObject.SetActive(true);
        TimesPanel.SetActive(true);
        MedalsPanel.SetActive(false);
        UserStatus.SetActive(false);
        timeUserStatus.SetActive(true);
        TimeDistance400MPanel.SetActive(true);
        TimeDistance800MPanel.SetActive(false);
        TimeDistance1500MPanel.SetActive(false);
        TimeDistance3000MPanel.SetActive(false);
        TimeDistance10000MPanel.SetActive(false);
        OnClickTimeOfDistance(400);
    }

    /// <summary>
    /// Mirror of OnClickTimeBasedLeaderBoard for the medal view, restarting at 400 m.
    /// </summary>
    public void OnClickMedalsBasedLeaderBoard()
    {
        MedalSelectObject.SetActive(true);
        MedalUnSelectObject.SetActive(false);
        TimeSelectObject.SetActive(false);
        TimeUnSelectObject.SetActive(true);
        MedalsPanel.SetActive(true);
        TimesPanel.SetActive(false);
        timeUserStatus.SetActive(false);
        UserStatus.SetActive(true);
        Distance400MPanel.SetActive(true);
        Distance800MPanel.SetActive(false);
        Distance1500MPanel.SetActive(false);
        Distance3000MPanel.SetActive(false);
        Distance10000MPanel.SetActive(false);
        OnClickDistance(400);
    }

    /// <summary>
    /// Only these six distances are handled. Any other value turns the loading icon on and then
    /// does nothing else, so the icon stays visible.
    /// </summary>
    public void OnClickDistance(int distance)
    {
        loadingIcon.SetActive(true);
        switch (distance)
        {
            case 400:
                ClearGrid(ScrollRectTransform400M);
                EnableDistanceStatusPanel(Distance400MPanel, 400, ScrollRectTransform400M, Distance.Distance400);
                break;
            case 800:
                ClearGrid(ScrollRectTransform800M);
                EnableDistanceStatusPanel(Distance800MPanel, 800, ScrollRectTransform800M, Distance.Distance800);
                break;
            case 1500:
                ClearGrid(ScrollRectTransform1500M);
                EnableDistanceStatusPanel(Distance1500MPanel, 1500, ScrollRectTransform1500M, Distance.Distance1500);
                break;
            case 3000:
                ClearGrid(ScrollRectTransform3000M);
                EnableDistanceStatusPanel(Distance3000MPanel, 3000, ScrollRectTransform3000M, Distance.Distance3000);
                break;
            case 5000:
                ClearGrid(ScrollRectTransform5000M);
                EnableDistanceStatusPanel(Distance5000MPanel, 5000, ScrollRectTransform5000M, Distance.Distance5000);
                break;
            case 10000:
                ClearGrid(ScrollRectTransform10000M);
                EnableDistanceStatusPanel(Distance10000MPanel, 10000, ScrollRectTransform10000M, Distance.Distance10000);
                break;
        }
    }

    /// <summary>
    /// The header is the first child of MedalsPanel, and each header tab keeps its highlight as its
    /// second child. The loop turns on only the tab whose index equals the enum ordinal and turns
    /// off the rest.
    /// </summary>
    void EnableDistanceStatusPanel(GameObject EnableGameObject, int distance, Transform rectTransform, Distance selectedDistance)
    {
        if (CurrentSelectedDistance != selectedDistance)
        {
            var headerPanel = MedalsPanel.transform.GetChild(0).gameObject;
            var headerCount = headerPanel.transform.childCount;
            for (var i = 0; i < headerCount; i++)
            {
                if (i == (int)selectedDistance)
                {
                    var childGameobject = headerPanel.transform.GetChild(i).gameObject;
                    childGameobject.transform.GetChild(1).gameObject.SetActive(true);
                }
                else {
                    var childGameobject = headerPanel.transform.GetChild(i).gameObject;
                    childGameobject.transform.GetChild(1).gameObject.SetActive(false);
                }
            }
            Distance400MPanel.SetActive(false);
            Distance800MPanel.SetActive(false);
            Distance1500MPanel.SetActive(false);
            Distance3000MPanel.SetActive(false);
            Distance5000MPanel.SetActive(false);
            Distance10000MPanel.SetActive(false);
            EnableGameObject.SetActive(true);
            // selectedDist is set before the request, so that the callback's distance check
            // accepts this reply and drops replies still pending for other distances.
            selectedDist = distance;
            SelectedScrollRectPanel = rectTransform;
            noDataAvailable.gameObject.SetActive(false);
            LeaderBoardMedalsServerCalls(distance, difficultylevel);
        }
    }

    #region Time Based LaderBoard

    /// <summary>
    /// Time-view counterpart of OnClickDistance. It uses the time grids and panels and the time
    /// endpoint.
    /// </summary>
    public void OnClickTimeOfDistance(int distance)
    {
        loadingIcon.SetActive(true);
        switch (distance)
        {
            case 400:
                ClearGrid(TimeScrollRectTransform400M);
                EnableTimeStatusPanel(TimeDistance400MPanel, 400, TimeScrollRectTransform400M, Distance.Distance400);
                break;
            case 800:
                ClearGrid(TimeScrollRectTransform800M);
                EnableTimeStatusPanel(TimeDistance800MPanel, 800, TimeScrollRectTransform800M, Distance.Distance800);
                break;
            case 1500:
                ClearGrid(TimeScrollRectTransform1500M);
                EnableTimeStatusPanel(TimeDistance1500MPanel, 1500, TimeScrollRectTransform1500M, Distance.Distance1500);
                break;
            case 3000:
                ClearGrid(TimeScrollRectTransform3000M);
                EnableTimeStatusPanel(TimeDistance3000MPanel, 3000, TimeScrollRectTransform3000M, Distance.Distance3000);
                break;
            case 5000:
                ClearGrid(TimeScrollRectTransform5000M);
                EnableTimeStatusPanel(TimeDistance5000MPanel, 5000, TimeScrollRectTransform5000M, Distance.Distance5000);
                break;
            case 10000:
                ClearGrid(TimeScrollRectTransform10000M);
                EnableTimeStatusPanel(TimeDistance10000MPanel, 10000, TimeScrollRectTransform10000M, Distance.Distance10000);
                break;
        }
    }

    /// <summary>
    /// Same steps as EnableDistanceStatusPanel, but the header comes from TimesPanel's first child.
    /// </summary>
    void EnableTimeStatusPanel(GameObject EnableGameObject, int distance, Transform rectTransform, Distance selectedDistance)
    {
        if (CurrentSelectedDistance != selectedDistance)
        {
            var headerPanel = TimesPanel.transform.GetChild(0).gameObject;
            var headerCount = headerPanel.transform.childCount;
            for (var i = 0; i < headerCount; i++)
            {
                if (i == (int)selectedDistance)
                {
                    var childGameobject = headerPanel.transform.GetChild(i).gameObject;
                    childGameobject.transform.GetChild(1).gameObject.SetActive(true);
                }
                else {
                    var childGameobject = headerPanel.transform.GetChild(i).gameObject;
                    childGameobject.transform.GetChild(1).gameObject.SetActive(false);
                }
            }
            TimeDistance400MPanel.SetActive(false);
            TimeDistance800MPanel.SetActive(false);
            TimeDistance1500MPanel.SetActive(false);
            TimeDistance3000MPanel.SetActive(false);
            TimeDistance10000MPanel.SetActive(false);
            TimeDistance5000MPanel.SetActive(false);
            EnableGameObject.SetActive(true);
            selectedDist = distance;
            SelectedScrollRectPanel = rectTransform;
            noDataAvailable.gameObject.SetActive(false);
            LeaderBoardTimesServerCalls(distance, difficultylevel);
        }
    }

    #endregion

    /// <summary>
    /// Stores the new difficulty, then refetches the current distance in whichever view is showing.
    /// This is also reached from the difficulty toggles' listeners.
    /// </summary>
    public void OnClickDifficultyBtn(int difficulty)
    {
        difficultylevel = difficulty;

        if (MedalsPanel.activeInHierarchy)
        {
            OnClickDistance(selectedDist);
        }
        else {
            OnClickTimeOfDistance(selectedDist);
        }
    }
    #region LeaderBoardMedal Calls
    /// <summary>
    /// Requests the medal ranking. The distance is captured by the lambda, so a response is
    /// rendered only if the player is still on that distance and on the medal view when it
    /// arrives. Responses for the same distance but an earlier difficulty or gender are not told
    /// apart by this check.
    /// </summary>
    void LeaderBoardMedalsServerCalls(int distance, int difficultylevel)
    {
        // The callback receives the parsed output dictionary, the raw body text, an error string,
        // the status code and custom data. distance is the value for this request, captured by the
        // lambda.
        FitnessApi fitnessAPI = new FitnessApi(ServerConstant.LEADERBOARD_GETMEDALBASED, (output, text, error, responseCode, inCustomData) =>
       {
           if (distance == selectedDist && MedalsPanel.activeInHierarchy)
           {
               ServerResponseForLeaderBoardMedalsServer(output, text, error, responseCode, inCustomData);
           }
       });
        // The three query parameters define a leaderboard: for example distance=800,
        // difficulty_level=2 and gender=1 ask for semi-pro men over 800 m.
        fitnessAPI.param("distance", distance);
        fitnessAPI.param("difficulty_level", difficultylevel);
        fitnessAPI.param("gender", selectedGender);
        fitnessAPI.get(this);
    }

    /// <summary>
    /// Only responseCode 1 renders rows. Any other code, and a null output, leaves the grid as it
    /// was; every reply hides the loading icon.
    /// </summary>
    private void ServerResponseForLeaderBoardMedalsServer(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        loadingIcon.SetActive(false);
        if (output != null)
        {
            string responseInfo = (string)output["responseInfo"];
            // The branch is chosen by the callback's responseCode argument, not by the
            // responseCode field inside the body.
            switch (responseCode)
            {
                case ServerConstant.STATUS_SUCCESS:
                    var leaderBoardMedalResponse = new LeaderBoardMedalResponse();
                    // The raw body text, not the output dictionary, is deserialized. Its
                    // responseMsg list holds one entry per ranked player, in the order they will
                    // be drawn.
                    leaderBoardMedalResponse = JsonConvert.DeserializeObject<LeaderBoardMedalResponse>(text);
                    DisplayLeaderBoardDetails(leaderBoardMedalResponse.responseMsg, SelectedScrollRectPanel);
                    break;
                case 207:

                    break;
                default:

                    break;
            }
        }
        else
        {
            // The loading icon was already hidden above, so a failed reply leaves an empty grid
            // without the spinner.
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
        }
    }


    /// <summary>
    /// Rebuilds the grid from the list and fills the pinned UserStatus bar. Row children by index
    /// are: 0 rank, 1 flag, 2 name, 3 gold, 4 silver, 5 bronze, 6 points.
    /// </summary>
    void DisplayLeaderBoardDetails(List<MedalPlayerStatus> playerLists, Transform StausPanelRectTransform)
    {
        // Cleared again here because the grid may have gained rows since the click that sent the
        // request.
        ClearGrid(StausPanelRectTransform);
        // Stays true until a row marked self is reached. Until then every non-self row resets the
        // user bar to dashes, and after it the bar is left alone.
        bool isPlayerExist = true;
        if (playerLists.Count > 0)
        {
            playerStatusList = new GameObject[playerLists.Count];
            var i = 0;
            var userId = 0;
            userId = ServerAPIManager.Instance.userID;
            foreach (var player in playerLists)
            {
                // Worked out per row, before any UI is touched, so that a flag string in a bad
                // format fails before this player's row is created.
                var flagIndex = GetUserFlagIndex(player.flag);
                if (isPlayerExist)
                {
                    if (!player.self)
                    {
                        UserStatus.transform.FindChild("rank").transform.GetComponent<Text>().text = "-";
                        UserStatus.transform.FindChild("name").transform.GetComponent<Text>().text = "-";
                        UserStatus.transform.FindChild("gold").transform.GetComponent<Text>().text = "-";
                        UserStatus.transform.FindChild("silver").transform.GetComponent<Text>().text = "-";
                        UserStatus.transform.FindChild("bronze").transform.GetComponent<Text>().text = "-";
                        UserStatus.transform.FindChild("point").transform.GetComponent<Text>().text = "-";
                    }
                    else
                    {
                        isPlayerExist = false;
                    }
                }
                // The user bar is filled from the row whose user_id equals the logged-in user's
                // id, whatever its position in the list. Later non-self rows before the first self
                // row would overwrite it with dashes again.
                if (player.user_id == ServerAPIManager.Instance.userID)
                {
                    UserStatus.transform.FindChild("rank").transform.GetComponent<Text>().text = player.normal_rank.ToString();
                    UserStatus.transform.FindChild("name").transform.GetComponent<Text>().text = player.name.ToString();
                    // Medal codes are 1 gold, 2 silver and 3 bronze; other codes are ignored. A
                    // code missing from the list leaves that field showing what it already had.
                    foreach (var medal in player.medals)
                    {
                        switch (medal.medal)
                        {
                            case 1:
                                UserStatus.transform.FindChild("gold").transform.GetComponent<Text>().text = medal.medal_count.ToString();
                                break;

                            case 2:
                                UserStatus.transform.FindChild("silver").transform.GetComponent<Text>().text = medal.medal_count.ToString();
                                break;

                            case 3:
                                UserStatus.transform.FindChild("bronze").transform.GetComponent<Text>().text = medal.medal_count.ToString();
                                break;

                        }
                    }
                    UserStatus.transform.FindChild("point").transform.GetComponent<Text>().text = player.total_point.ToString();
                }
                playerStatusList[i] = Instantiate(playerstatusPrefab);
                // worldPositionStays false keeps the prefab's local layout under the grid instead
                // of preserving its world position.
                playerStatusList[i].transform.SetParent(StausPanelRectTransform, false);
                playerStatusList[i].transform.GetChild(0).GetComponent<Text>().text = player.normal_rank.ToString();
                if(flagIndex != -1){
                    // The flag texture is taken from the customization panel's flags array at the
                    // parsed index. A null flag gives -1, which shows blankImage instead.
                    playerStatusList[i].transform.GetChild(1).GetComponent<RawImage>().texture = UIManager.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().flags[flagIndex].texture;
                }else{
                    playerStatusList[i].transform.GetChild(1).GetComponent<RawImage>().texture = blankImage.texture;
                }
                playerStatusList[i].transform.GetChild(2).GetComponent<Text>().text = player.name.ToString();
                // Same medal mapping as for the user bar. Columns with no matching entry keep the
                // prefab's default text.
                foreach (var medal in player.medals)
                {
                    switch (medal.medal)
                    {
                        case 1:
                            playerStatusList[i].transform.GetChild(3).GetComponent<Text>().text = medal.medal_count.ToString();
                            break;

                        case 2:
                            playerStatusList[i].transform.GetChild(4).GetComponent<Text>().text = medal.medal_count.ToString();
                            break;

                        case 3:
                            playerStatusList[i].transform.GetChild(5).GetComponent<Text>().text = medal.medal_count.ToString();
                            break;

                    }
                }
                playerStatusList[i].transform.GetChild(6).GetComponent<Text>().text = player.total_point.ToString();
                i++;
            }
        }
        else
        {
            // An empty list shows the no-data label and sets the user bar to dashes, while the
            // grid stays cleared.
            noDataAvailable.gameObject.SetActive(true);
            UserStatus.transform.FindChild("rank").transform.GetComponent<Text>().text = "-";
            UserStatus.transform.FindChild("name").transform.GetComponent<Text>().text = "-";
            UserStatus.transform.FindChild("gold").transform.GetComponent<Text>().text = "-";
            UserStatus.transform.FindChild("silver").transform.GetComponent<Text>().text = "-";
            UserStatus.transform.FindChild("bronze").transform.GetComponent<Text>().text = "-";
            UserStatus.transform.FindChild("point").transform.GetComponent<Text>().text = "-";
        }
    }
    #endregion

    #region LeaderBoardTimes Calls
    /// <summary>
    /// Same stale-response filter as the medal request, on the time view, but against the time
    /// endpoint.
    /// </summary>
    void LeaderBoardTimesServerCalls(int distance, int difficultylevel)
    {
        FitnessApi fitnessAPI = new FitnessApi(ServerConstant.LEADERBOARD_GETTIMEBASED, (output, text, error, responseCode, inCustomData) =>
       {
           if (distance == selectedDist && TimesPanel.activeInHierarchy)
           {
               ServerResponseForLeaderBoardTimeServer(output, text, error, responseCode, inCustomData);
           }
       });
        fitnessAPI.param("distance", distance);
        fitnessAPI.param("difficulty_level", difficultylevel);
        fitnessAPI.param("gender", selectedGender);
        fitnessAPI.get(this);
    }

    /// <summary>
    /// Same handling as ServerResponseForLeaderBoardMedalsServer, but the body is deserialized into
    /// the time model and drawn as time rows.
    /// </summary>
    private void ServerResponseForLeaderBoardTimeServer(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        loadingIcon.SetActive(false);
        if (output != null)
        {
            string responseInfo = (string)output["responseInfo"];
            switch (responseCode)
            {
                case ServerConstant.STATUS_SUCCESS:
                    var leaderBoardTimeResponse = new LeaderBoardTimeResponse();
                    leaderBoardTimeResponse = JsonConvert.DeserializeObject<LeaderBoardTimeResponse>(text);
                    DisplayTimeLeaderBoardDetails(leaderBoardTimeResponse.responseMsg, SelectedScrollRectPanel);
                    break;
                case 207:

                    break;
                default:

                    break;
            }
        }
        else
        {
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
        }
    }

    /// <summary>
    /// Time rows use child indices 0 rank, 1 flag, 2 name, 3 time, and the pinned bar's children
    /// are Rank, Name and Time. Resetting to dashes and matching on the user id work exactly as in
    /// the medal version.
    /// </summary>
    void DisplayTimeLeaderBoardDetails(List<TimePlayerStatus> playerLists, Transform StausPanelRectTransform)
    {
        ClearGrid(StausPanelRectTransform);
        bool isPlayerExist = true;
        if (playerLists.Count > 0)
        {
            playerStatusList = new GameObject[playerLists.Count];
            var i = 0;
            var userId = 0;
            userId = ServerAPIManager.Instance.userID;
            foreach (var player in playerLists)
            {
                var flagIndex = GetUserFlagIndex(player.flag);
                if (isPlayerExist)
                {
                    if (!player.self)
                    {
                        timeUserStatus.transform.FindChild("Rank").transform.GetComponent<Text>().text = "-";
                        timeUserStatus.transform.FindChild("Name").transform.GetComponent<Text>().text = "-";
                        timeUserStatus.transform.FindChild("Time").transform.GetComponent<Text>().text = "-";
                    }
                    else
                    {
                        isPlayerExist = false;
                    }
                }
                if (player.user_id == ServerAPIManager.Instance.userID)
                {
                    timeUserStatus.transform.FindChild("Rank").transform.GetComponent<Text>().text = player.normal_rank.ToString();
                    timeUserStatus.transform.FindChild("Name").transform.GetComponent<Text>().text = player.name.ToString();
                    // total_laps_time is read as milliseconds. For example, 95500 becomes a
                    // TimeSpan of 1 minute 35.5 seconds before the ToLocalizedString extension
                    // formats it.
                    timeUserStatus.transform.FindChild("Time").transform.GetComponent<Text>().text = TimeSpan.FromMilliseconds(player.total_laps_time).ToLocalizedString();
                }
                playerStatusList[i] = Instantiate(TimePlayerstatusPrefab);
                playerStatusList[i].transform.SetParent(StausPanelRectTransform, false);
                playerStatusList[i].transform.GetChild(0).GetComponent<Text>().text = player.normal_rank.ToString();
                if(flagIndex != -1){
                    playerStatusList[i].transform.GetChild(1).GetComponent<RawImage>().texture = UIManager.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().flags[flagIndex].texture;
                }else{
                    playerStatusList[i].transform.GetChild(1).GetComponent<RawImage>().texture = blankImage.texture;
                }
                playerStatusList[i].transform.GetChild(2).GetComponent<Text>().text = player.name.ToString();
                playerStatusList[i].transform.GetChild(3).GetComponent<Text>().text = TimeSpan.FromMilliseconds(player.total_laps_time).ToLocalizedString();
                i++;
            }
        }
        else
        {
            noDataAvailable.gameObject.SetActive(true);
            timeUserStatus.transform.FindChild("Rank").transform.GetComponent<Text>().text = "-";
            timeUserStatus.transform.FindChild("Name").transform.GetComponent<Text>().text = "-";
            timeUserStatus.transform.FindChild("Time").transform.GetComponent<Text>().text = "-";
        }
    }
    #endregion

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so removing children while iterating over
    /// them does not disturb the loop. Destroyed rows still count as children until then.
    /// </summary>
    public void ClearGrid(Transform mScrollParentTransform)
    {
        foreach (Transform transform in mScrollParentTransform.transform)
        {
            if (transform != null)
            {
                Destroy(transform.gameObject);
            }
        }
    }

    /// <summary>
    /// Splits on underscores and reads the second piece as a 1-based number. For example, "flag_3"
    /// gives words ["flag","3"] and returns index 2. Null returns -1. A name without an underscore
    /// throws IndexOutOfRangeException, and a non-numeric second piece makes int.Parse throw
    /// FormatException.
    /// </summary>
    public int GetUserFlagIndex(string flagname){
        char[] delimiterChars = { '_' };
        if (flagname != null)
        {
            string[] words = flagname.Split(delimiterChars);
            return int.Parse(words[1]) - 1;
        }
        else
        {
            return -1;
        }
    }

    #region LeaderBoardMedal Model
    /// <summary>
    /// One medal tally per player: medal is the code (1 to 3, as mapped in the display) and
    /// medal_count is how many of that medal the player has.
    /// </summary>
    public class Medal
    {
        public int medal_count { get; set; }
        public int medal { get; set; }
    }

    /// <summary>
    /// Newtonsoft.Json fills these properties from JSON keys of the same names. normal_rank is the
    /// rank shown, and self marks the entry that ends the resetting of the user bar.
    /// </summary>
    public class MedalPlayerStatus
    {
        public int normal_rank { get; set; }
        public int smart_rank { get; set; }
        public int user_id { get; set; }
        public int total_point { get; set; }
        public string name { get; set; }
        public bool self { get; set; }
        public List<Medal> medals { get; set; }
        public string flag { get; set; }
    }

    /// <summary>
    /// The outer body of the medal reply. Only responseMsg is drawn.
    /// </summary>
    public class LeaderBoardMedalResponse
    {
        public int responseCode { get; set; }
        public List<MedalPlayerStatus> responseMsg { get; set; }
        public string responseInfo { get; set; }
    }
    #endregion

    #region LeaderBoardTimeBased Model
    /// <summary>
    /// total_laps_time is in milliseconds, as the display converts it. name is typed object, so any
    /// JSON value is accepted and shown through ToString.
    /// </summary>
    public class TimePlayerStatus
    {
        public int normal_rank { get; set; }
        public int smart_rank { get; set; }
        public int user_id { get; set; }
        public int total_laps_time { get; set; }
        public object name { get; set; }
        public bool self { get; set; }
        public string flag { get; set; }
    }

    /// <summary>
    /// The outer body of the time reply, with the same layout as the medal one but holding time
    /// entries.
    /// </summary>
    public class LeaderBoardTimeResponse
    {
        public int responseCode { get; set; }
        public List<TimePlayerStatus> responseMsg { get; set; }
        public string responseInfo { get; set; }
    }
    #endregion
}
