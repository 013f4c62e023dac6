/*
 * Handles the device back key and the quit and feedback prompts, using screenHolder as a stack of
 * open screens. Each frame, Update checks for Escape. It reads the name of the last GameObject in
 * screenHolder and calls the back or close method that matches that name, mostly on the main menu
 * controller or on GameUIController. OpenQuitPanel sets the shared feedback state to AtQuit and
 * passes control to OpenFeedbackPanel. That method uses PlayerPrefs counters to choose between the
 * feedback panel and the quit panel, and pushes whichever it opens onto screenHolder.
 */
using FitnessRun;
using FitnessRun.UI;
using System.Collections.Generic;
using UnityEngine;

public class BackBtnController : MonoBehaviour
{
    private static BackBtnController _instance;
    /// <summary>
    /// Looks the instance up lazily and caches it in _instance. It first searches the scene with
    /// FindObjectOfType, and only when none exists does it create a GameObject named
    /// "BackBtnController" carrying this component. Unity's overloaded == also treats a destroyed
    /// object as null, so an instance that was destroyed triggers a fresh lookup.
    /// </summary>
    public static BackBtnController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BackBtnController>();
            }
            if (_instance == null)
            {
                GameObject instanceObject = new GameObject("BackBtnController");
                _instance = instanceObject.AddComponent<BackBtnController>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Acts as a stack, where the last element is the screen Escape acts on. Update matches entries
    /// by GameObject.name, so an entry's name must equal a case label exactly to be handled.
    /// </summary>
    public List<GameObject> screenHolder;
    public GameObject quitPanel;
    public GameObject feedbackPanel;
    public GameObject feedbackLikePanel;
    public GameObject feedbackReplyPanel;

    public void CloseQuitPanel()
    {
        // List.Remove drops only the first matching entry, so the quit panel has to be pushed once
        // per opening for it to leave the stack completely.
        this.screenHolder.Remove(this.quitPanel);
        this.quitPanel.SetActive(false);
    }

    /// <summary>
    /// Acts on the feedback state stored in SingletonManager. Callers set that state first, as
    /// OpenQuitPanel does, and this method then decides which panel to show.
    /// </summary>
    public void OpenFeedbackPanel()
    {
        Debug.Log(Singleton<SingletonManager>.Instance.feedbackStateSelected);
        switch (Singleton<SingletonManager>.Instance.feedbackStateSelected)
        {
            case SingletonManager.FeedbackState.AtQuit:
                {
                    // Clears the state before deciding, so a later call falls through every case
                    // unless some caller selects a state again.
                    Singleton<SingletonManager>.Instance.feedbackStateSelected = SingletonManager.FeedbackState.None;
                    // The quit counter starts at 8 when the key is missing, so the very first quit
                    // shows the feedback panel and resets the counter to 0. After that, quits
                    // raise it to 1 through 7 and show the quit panel, and the next quit reaches 8
                    // and shows feedback again. That gives one feedback prompt every eighth quit.
                    if (PlayerPrefs.HasKey("feedbackAtQuit"))
                    {
                        int quits = PlayerPrefs.GetInt("feedbackAtQuit");
                        quits++;
                        PlayerPrefs.SetInt("feedbackAtQuit", quits);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("feedbackAtQuit", 8);
                    }
                    int quitCount = PlayerPrefs.GetInt("feedbackAtQuit");
                    if (quitCount == 8)
                    {
                        quitCount = 0;
                        PlayerPrefs.SetInt("feedbackAtQuit", quitCount);
                        // In the feedback branch, feedbackLikePanel is pushed instead of
                        // quitPanel, so the quit panel is not shown on this press.
                        this.screenHolder.Add(this.feedbackLikePanel);
                        this.feedbackPanel.SetActive(true);
                        this.feedbackLikePanel.SetActive(true);
                        this.feedbackReplyPanel.SetActive(false);
                    }
                    else
                    {
                        this.screenHolder.Add(this.quitPanel);
                        this.quitPanel.SetActive(true);
                    }
                    break;
                }
            case SingletonManager.FeedbackState.AtFirstWin:
                {
                    Singleton<SingletonManager>.Instance.feedbackStateSelected = SingletonManager.FeedbackState.None;
                    // Shows feedback only while "firstwin" is 1 and then sets it to 0, so it fires
                    // once until other code sets the flag back to 1.
                    if (PlayerPrefs.GetInt("firstwin") == 1)
                    {
                        PlayerPrefs.SetInt("firstwin", 0);
                        this.screenHolder.Add(this.feedbackLikePanel);
                        this.feedbackPanel.SetActive(true);
                        this.feedbackLikePanel.SetActive(true);
                        this.feedbackReplyPanel.SetActive(false);
                    }
                    break;
                }
            case SingletonManager.FeedbackState.AtLose:
                {
                    // Fires only when DisplayFeedBackAtLose has counted "firstlose" up to 3.
                    // Writing 4 stops both this branch and that method's counting from firing
                    // again. This case leaves feedbackStateSelected unchanged.
                    int loseCount = PlayerPrefs.GetInt("firstlose");
                    if (loseCount == 3)
                    {
                        PlayerPrefs.SetInt("firstlose", 4);
                        this.screenHolder.Add(this.feedbackLikePanel);
                        this.feedbackPanel.SetActive(true);
                        this.feedbackLikePanel.SetActive(true);
                        this.feedbackReplyPanel.SetActive(false);
                    }
                    break;
                }
            case SingletonManager.FeedbackState.AtUnstableInternet:
                {
                    // Shows the feedback panel without pushing anything onto screenHolder, so
                    // Escape dispatch in Update does not see this panel. It returns instead of
                    // breaking, which has the same effect here because it is the last case.
                    this.feedbackPanel.SetActive(true);
                    this.feedbackLikePanel.SetActive(true);
                    this.feedbackReplyPanel.SetActive(false);
                    return;
                }
        }
    }

    /// <summary>
    /// Entry point for the quit flow. Setting AtQuit before the call is what makes
    /// OpenFeedbackPanel take its quit-counter branch.
    /// </summary>
    public void OpenQuitPanel()
    {
        Singleton<SingletonManager>.Instance.feedbackStateSelected = SingletonManager.FeedbackState.AtQuit;
        this.OpenFeedbackPanel();
    }

    public void QuitGame()
    {
        // Removes the quit panel from the stack before asking the application to quit. On
        // platforms where Application.Quit has no effect, the stack then no longer lists the
        // panel.
        this.screenHolder.Remove(this.quitPanel);
        Application.Quit();
    }

    private void Start()
    {
    }

    private void Update()
    {
        // The Count check keeps the top-of-stack index from going negative when no screen is
        // registered.
        if (Input.GetKeyDown(KeyCode.Escape) && (this.screenHolder.Count > 0))
        {
            // Dispatches on the name of the top screen only. Names with no matching case are
            // ignored, and nothing happens on that key press.
            switch (this.screenHolder[this.screenHolder.Count - 1].name)
            {
                case "Login":
                    {
                        // Both the login screen and the home panel treat back as a request to
                        // quit, going through the same feedback and quit decision.
                        this.OpenQuitPanel();
                        break;
                    }
                case "SignUp":
                    {
                        PanelSwitchController.instance.panelList.Find((GameObject y) => y.name == "SignUp").GetComponent<UserSignUp>().OnBackButtonClicked();
                        break;
                    }
                case "SignIn":
                    {
                        PanelSwitchController.instance.panelList.Find((GameObject y) => y.name == "SignIn").GetComponent<UserLogin>().OnBackButtonClicked();
                        break;
                    }
                case "ForgotPasswordPanel":
                    {
                        PanelSwitchController.instance.panelList.Find((GameObject y) => y.name == "SignIn").GetComponent<UserLogin>().CloseForgotPopUpPanel();
                        break;
                    }
                case "FeedBackSystem":
                    {
                        this.feedbackPanel.GetComponent<FeedbackSystem>().CloseFeedbackPanel();
                        break;
                    }
                case "HomePanel":
                    {
                        this.OpenQuitPanel();
                        break;
                    }
                case "QuitPanel":
                    {
                        CloseQuitPanel();
                        break;
                    }
                case "SelectionPanel":
                    {
                        // The back target depends on the screen beneath the selection panel. For
                        // example, with [HomePanel, GameUsrVsUsrMode, SelectionPanel] on the
                        // stack, the entry at index Count-2 is GameUsrVsUsrMode, so the
                        // user-vs-user back handler runs. The index check covers a stack that
                        // holds only the selection panel.
                        if ((this.screenHolder.Count - 2) >= 0)
                        {
                            if (this.screenHolder[this.screenHolder.Count - 2].name == "GameUsrVsUsrMode")
                            {
                                Singleton<UIManager>.Instance.mainMenuController.OnSingleRunVsUsersBackButtonClicked();
                            }
                            else
                            {
                                Singleton<UIManager>.Instance.mainMenuController.OnBackButtonClicked();
                            }
                        }
                        else
                        {
                            Singleton<UIManager>.Instance.mainMenuController.OnBackButtonClicked();
                        }
                        break;
                    }
                // This hyphenated name goes to the main menu controller, while
                // "TournamentResetPopUp" further down goes to GameUIController. Each entry's name
                // must match its own label.
                case "TournamentReset-PopUp":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.OnClickResetCancel();
                        break;
                    }
                case "CharacterCustomization":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.OnBackButtonClicked();
                        break;
                    }
                case "GameUsrVsUsrMode":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.OnClickUserVsUserBackBtn();
                        break;
                    }
                case "Settings":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.OnMainMenuButtonClicked();
                        break;
                    }
                case "LeaderBoardPanel":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.OnMainMenuButtonClicked();
                        break;
                    }
                case "GameResult":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.OnMainMenuButtonClicked();
                        break;
                    }
                case "AlertPopup":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().OnOkButtonClicked();
                        break;
                    }
                case "StorePanel":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.OnMainMenuButtonClicked();
                        break;
                    }
                case "Credit":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.CreditsScreenPanel.GetComponent<CreditsController>().CloseCreditsScreen();
                        break;
                    }
                case "MatchMaking":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.matchMakingPanel.GetComponent<RandomUserCall>().GoBack();
                        break;
                    }
                case "FacebookFriendInvitePanel":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.facebookInviteScreen.GetComponent<FrientInviteManager>().Back();
                        break;
                    }
                case "MainMenuChartPanel":
                    {
                        Singleton<UIManager>.Instance.mainMenuController.CloseTournamentChartPanel();
                        break;
                    }
                case "ExitLobby-PopUp":
                    {
                        // Unlike the other cases, this one is handled here directly. It hides the
                        // popup and removes it from the stack itself.
                        Singleton<UIManager>.Instance.mainMenuController.exitLobbyPopUp.SetActive(false);
                        this.screenHolder.Remove(Singleton<UIManager>.Instance.mainMenuController.exitLobbyPopUp);
                        break;
                    }
                // The cases from here on belong to gameplay screens and are routed to
                // GameUIController.Instance rather than the main menu controller.
                case "TournamentVsCPUChartPanel":
                    {
                        GameUIController.Instance.OnMainMenuButtonClicked();
                        break;
                    }
                case "TournamentResetPopUp":
                    {
                        GameUIController.Instance.OnClickResetCancel();
                        break;
                    }
                case "PasuePanel":
                    {
                        GameUIController.Instance.OnResumeButtonClicked();
                        break;
                    }
                case "ReplayCanvas":
                    {
                        GameUIController.Instance.replayPopUpControllerRef.CancelButtonClicked();
                        break;
                    }
                case "GraphScreen":
                    {
                        GameUIController.Instance.OnClickGraphDisble();
                        break;
                    }
                // All of these game-over screen names share one handler, which returns to the main
                // menu.
                case "GameOver":
                case "SingleRunVsCPUGameOver":
                case "SingleRunVsFriendsGameOver":
                case "TournamentVsUserGameOver":
                case "TournamentVsCPUGameOver":
                case "SingleRunVsUserGameOver ":
                    {
                        GameUIController.Instance.OnMainMenuButtonClicked();
                        break;
                    }
            }
        }
    }
}
