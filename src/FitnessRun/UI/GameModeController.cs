/*
 * Routes a main-menu mode choice into shared game state and the next screen. A button passes a
 * mode string to OnModeSelectionButtonClicked, which stores the matching GameMode, round ID and
 * panel title in the SingletonManager and UIManager singletons. In most cases it then hides the
 * parent menu and shows the track selection panel. The tournament-versus-users choice instead
 * sends a request through FitnessApi, and its callback copies the returned tournament settings
 * into SingletonManager. Depending on the response code and the state recorded for that game ID,
 * the callback shows a game-over panel, an alert, the track panel or the tournament begin panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using FitnessRun.GamePlay;
using Assets.Scripts.Entities;
using Facebook.MiniJSON;
using System.Linq;

namespace FitnessRun.UI
{
    public class GameModeController : MonoBehaviour
    {
        /// <summary>
        /// Panel shown after most mode choices; several branches add it to
        /// BackBtnController.screenHolder before activating it.
        /// </summary>
        public GameObject trackSelectionPanel;

        protected void OnEnable()
        {
        }
        /// <summary>
        /// Receives the mode string from a menu button. It must match a case label exactly; any
        /// other string only plays the sound, hides the logo and resets the top menu.
        /// </summary>
        public void OnModeSelectionButtonClicked(string gameMode)
        {
            GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);

            Singleton<UIManager>.Instance.mainMenuController.DisableLogo();

            // Reset before the switch so every branch, including an unmatched string, leaves the
            // top menu in the none state.
            Singleton<UIManager>.Instance.mainMenuController.topMenuState = MainMenuController.TopMenu.none;
            switch (gameMode)
            {
                // Single Run Mode

                case "SingleRun":
                    BackBtnController.Instance.screenHolder.Add(trackSelectionPanel);
                    Singleton<SingletonManager>.Instance.gameModeSelected = GameMode.IndividualRun;
                    Singleton<SingletonManager>.Instance.roundId = "0"; //for single run
                    Singleton<UIManager>.Instance.mainMenuController.panelTitle.text = "Single Run";
                    // Hides the whole parent menu, not just this object, before the track panel
                    // appears.
                    this.transform.parent.gameObject.SetActive(false);
                    trackSelectionPanel.SetActive(true);
                    break;

                // Tounament Vs CPU

                case "TournamentVsCPU":
                    BackBtnController.Instance.screenHolder.Add(trackSelectionPanel);
                    // No roundId is assigned in this branch, so whatever an earlier selection
                    // stored stays in SingletonManager.
                    Singleton<SingletonManager>.Instance.gameModeSelected = GameMode.TournamentVsCpu;
                    Singleton<UIManager>.Instance.mainMenuController.panelTitle.text = "Tournament Vs CPU";
                    this.transform.parent.gameObject.SetActive(false);
                    trackSelectionPanel.SetActive(true);
                    break;
                // SingleRun vs CPU

                case "SingleRunVsCPU":
                    BackBtnController.Instance.screenHolder.Add(trackSelectionPanel);
                    Singleton<SingletonManager>.Instance.gameModeSelected = GameMode.SingleRunVsCpu;
                    Singleton<SingletonManager>.Instance.roundId = "1"; //for single run vs cpu
                    Singleton<UIManager>.Instance.mainMenuController.panelTitle.text = "SingleRun Vs CPU";
                    this.transform.parent.gameObject.SetActive(false);
                    trackSelectionPanel.SetActive(true);
                    break;

                // Tournament vs Friends

                case "TournamentVsUser":

                    // A fresh GraphController replaces any previous one for the local player
                    // before tournament details are fetched.
                    Singleton<SingletonManager>.Instance.IsMinePlayerGraphManager = new GraphController();
                    Singleton<SingletonManager>.Instance.gameModeSelected = GameMode.TournamentVsUsers;
                    Singleton<UIManager>.Instance.mainMenuController.panelTitle.text = "Tournament Vs User";
                    // Cleared before the request; the response handler may clear it again but
                    // never sets it.
                    Singleton<SingletonManager>.Instance.isTournamentSelected = false;

                    // The screen does not change here; every panel change for this mode happens
                    // later in the server callback.
                    TOURNAMENT_GETDETAIL();

                    break;


                case "SingleRunVsUsers":

                    // Opens a sub-menu of user modes instead of the track panel and hides only
                    // this object, leaving the parent visible; the SingleRunVsFriends and
                    // SingleRunVsOther cases hide that sub-menu again.
                    BackBtnController.Instance.screenHolder.Add(Singleton<UIManager>.Instance.mainMenuController.userVsUserMode);
                    Singleton<UIManager>.Instance.mainMenuController.userVsUserMode.SetActive(true);
                    Singleton<UIManager>.Instance.mainMenuController.EnableLogo();
                    this.transform.gameObject.SetActive(false);
                    break;

                case "SingleRunVsFriends":

                    BackBtnController.Instance.screenHolder.Add(trackSelectionPanel);
                    Singleton<UIManager>.Instance.mainMenuController.userVsUserMode.SetActive(false);
                    Singleton<SingletonManager>.Instance.IsMinePlayerGraphManager = new GraphController();
                    Singleton<SingletonManager>.Instance.gameModeSelected = GameMode.SingleRunVsFriends;
                    Singleton<UIManager>.Instance.mainMenuController.panelTitle.text = "SingleRun Vs Friends";
                    Singleton<SingletonManager>.Instance.roundId = "1"; //for single run
                    this.transform.parent.gameObject.SetActive(false);
                    trackSelectionPanel.SetActive(true);
                    break;

                case "SingleRunVsOther":

                    BackBtnController.Instance.screenHolder.Add(trackSelectionPanel);
                    Singleton<UIManager>.Instance.mainMenuController.userVsUserMode.SetActive(false);
                    Singleton<SingletonManager>.Instance.IsMinePlayerGraphManager = new GraphController();
                    Singleton<SingletonManager>.Instance.gameModeSelected = GameMode.SingleRunVsUsers;
                    Singleton<UIManager>.Instance.mainMenuController.panelTitle.text = "SingleRun Vs Other Users";
                    Singleton<SingletonManager>.Instance.roundId = "1"; //for single run
                    this.transform.parent.gameObject.SetActive(false);
                    trackSelectionPanel.SetActive(true);
                    break;


                // Nothing is pushed to screenHolder here; the track panel is shown and the
                // character customization handler is then called as well.
                case "Customize":

                    Singleton<SingletonManager>.Instance.gameModeSelected = GameMode.Custom;
                    Singleton<UIManager>.Instance.mainMenuController.panelTitle.text = "Customize";
                    this.transform.parent.gameObject.SetActive(false);
                    trackSelectionPanel.SetActive(true);
                    Singleton<UIManager>.Instance.mainMenuController.OnCharacterCustomizationClick();
                    break;

            }

        }

        // To check tournament availiability
        public void TOURNAMENT_GETDETAIL()
        {
            // fitnessApi.get receives this component, and the reply arrives later through
            // ServerResponseForTOURNAMENT_GETDETAIL rather than as a return value.
            FitnessApi fitnessApi = new FitnessApi(ServerConstant.TOURNAMENT_GETDETAIL, new RestApiHelper.CallBack(ServerResponseForTOURNAMENT_GETDETAIL));
            fitnessApi.get(this);
        }

        /// <summary>
        /// A null output dictionary only logs the raw text. Otherwise responseCode selects the
        /// branch, and codes not listed reach default and change nothing on screen.
        /// </summary>
        private void ServerResponseForTOURNAMENT_GETDETAIL(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
        {
            if (output != null)
            {
                string responseinfo = (string)output["responseInfo"];
                switch (responseCode)
                {
                    case (int)ServerConstant.ResponseCode.SUCCESS:
                        SeralizedClassServer.TournamentGetDetails mTournamentGetDetails = new SeralizedClassServer.TournamentGetDetails();
                        // The typed object is built only from the response-message section of the
                        // reply, extracted by GetResponseMessage, not from the full body text.
                        mTournamentGetDetails = Newtonsoft.Json.JsonConvert.DeserializeObject<SeralizedClassServer.TournamentGetDetails>(GetResponseMessage(text));

                        Singleton<SingletonManager>.Instance.trackSelected = mTournamentGetDetails.distance;
                        // difficulty_level is cast directly to GameDifficulty, so the server's
                        // numeric values must line up with that enum's values.
                        Singleton<SingletonManager>.Instance.gameDifficultySelected = (GameDifficulty)mTournamentGetDetails.difficulty_level;
                        Singleton<SingletonManager>.Instance.gameID = mTournamentGetDetails.game_id;
                        Singleton<SingletonManager>.Instance.roundId = mTournamentGetDetails.round_id;
                        Singleton<SingletonManager>.Instance.tournamentRemainingTime = mTournamentGetDetails.registration_remaining_time;
                        Singleton<SingletonManager>.Instance.tournament_start_date_remaining_time = mTournamentGetDetails.start_date_remaining_time;

                        // On the first request the status map is null; the else branch creates it
                        // empty and continues as it would for an unknown game ID.
                        if (Singleton<SingletonManager>.Instance.tournamentStatus != null)
                        {
                            // The state stored for this game ID decides which panel is shown.
                            // The Stop branch and the final else put up the same alert text.
                            if (Singleton<SingletonManager>.Instance.tournamentStatus.ContainsKey(Singleton<SingletonManager>.Instance.gameID))
                            {
                                // Example: if the map holds GameOver for the returned game_id,
                                // only the game-over panel opens and NextStep is never reached.
                                if (Singleton<SingletonManager>.Instance.tournamentStatus[Singleton<SingletonManager>.Instance.gameID] == GamePlay.GameStateManager.GameState.GameOver)
                                {
                                    Singleton<UIManager>.Instance.mainMenuController.TournamentGameOver.SetActive(true);
                                    return;
                                }
                                else if (Singleton<SingletonManager>.Instance.tournamentStatus[Singleton<SingletonManager>.Instance.gameID] == GamePlay.GameStateManager.GameState.Stop)
                                {
                                    Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
                                    Singleton<UIManager>.Instance.mainMenuController.AlertPop.transform.GetComponent<AlertController>().alertText.text = " No Tournament Available Now";
                                    return;
                                }
                                else
                                {
                                    Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
                                    Singleton<UIManager>.Instance.mainMenuController.AlertPop.transform.GetComponent<AlertController>().alertText.text = " No Tournament Available Now";
                                    return;
                                }
                            }
                            else
                            {
                                Singleton<SingletonManager>.Instance.tournamentStatus.Remove(Singleton<SingletonManager>.Instance.gameID);
                                // Only a game ID with no recorded state reaches NextStep.
                                NextStep(mTournamentGetDetails);
                            }

                        }
                        else
                        {
                            Singleton<SingletonManager>.Instance.tournamentStatus = new Dictionary<int, GamePlay.GameStateManager.GameState>();
                            NextStep(mTournamentGetDetails);
                        }
                        break;
                    case (int)ServerConstant.ResponseCode.TOURNAMENT_DETAILS_EMPTY: // for no curr_tournament
                        // With empty details the status map is reset and the track panel opens
                        // directly, with isTournamentSelected left false.
                        Singleton<SingletonManager>.Instance.tournamentStatus = new Dictionary<int, GamePlay.GameStateManager.GameState>();
                        Singleton<SingletonManager>.Instance.isTournamentSelected = false;
                        this.transform.parent.gameObject.SetActive(false);
                        trackSelectionPanel.SetActive(true);
                        break;
                    case 247: // for "not_available_tournament_found"

                        // Brings back the logo that was hidden at button click; the current menu
                        // stays in place beneath the alert.
                        Singleton<UIManager>.Instance.mainMenuController.EnableLogo();
                        Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
                        Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Currently no tournament is available";

                        break;
                    default:
                        break;
                }
            }
            else Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);

        }

        /// <summary>
        /// Stores the details in SingletonManager and opens the tournament begin panel. With a null
        /// argument it clears the stored details and shows the track panel, and it still opens the
        /// begin panel afterwards because that call sits outside both branches.
        /// </summary>
        private void NextStep(SeralizedClassServer.TournamentGetDetails mTournamentGetDetails)
        {
            if (mTournamentGetDetails != null)
            {
                Singleton<SingletonManager>.Instance.mTournamentGetDetails = new SeralizedClassServer.TournamentGetDetails();
                Singleton<SingletonManager>.Instance.mTournamentGetDetails = mTournamentGetDetails;
            }
            else
            {
                Singleton<SingletonManager>.Instance.mTournamentGetDetails = null;
                Singleton<SingletonManager>.Instance.isTournamentSelected = false;

                this.transform.parent.gameObject.SetActive(false);
                trackSelectionPanel.SetActive(true);


            }

            // Runs after either branch above, so the begin panel is activated whether or not
            // details were stored.
            Singleton<UIManager>.Instance.mainMenuController.TournamentBeginPanel.SetActive(true);

        }

        /// <summary>
        /// Parses the raw reply with MiniJSON, takes the value under ServerConstant.RESPONSE_MSG
        /// and re-serializes that value alone with Newtonsoft, giving the caller a JSON string for
        /// typed deserialization.
        /// </summary>
        string GetResponseMessage(string serverResponse)
        {
            IDictionary ResultData = (IDictionary)Json.Deserialize(serverResponse);
            return Newtonsoft.Json.JsonConvert.SerializeObject(ResultData[ServerConstant.RESPONSE_MSG]);
        }
    }
}
