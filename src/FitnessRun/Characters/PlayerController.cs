/*
 * Drives one runner in a race. Each frame it turns GPS speed, a manual value or a fixed finishing
 * speed into forward movement along z, and it applies distance events clamped to the track length.
 * In networked user modes the locally owned runner moves itself and publishes its animation speed
 * through Photon. Remote runners take that speed and, when this device goes offline, keep moving
 * at a recent average speed that then decays to zero. Update relies on Start having created the
 * speed lists and, in networked modes, the Photon view reference. Race state is shared through
 * SingletonManager, Global and GameUIController.
 */
using Assets.Scripts;
using Assets.Scripts.Entities;
using Assets.Scripts.Gps;
using FitnessRun.GamePlay;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace FitnessRun.Characters
{
    public class PlayerController : CharacterBase, IPunObservable
    {
        /// <summary>
        /// Track slot from 1 to 8; PlayerIndex maps it in reverse onto 0 to 7.
        /// </summary>
        [SerializeField]
        [Range(1, 8)]
        private int SelectedTrack;

        [SerializeField]
        private bool Active;

        /// <summary>
        /// The character being controlled by this controller
        /// </summary>
        public PlayerController Character { get; private set; }

        /// <summary>
        /// Example: SelectedTrack 3 gives PlayerIndex 5, and setting PlayerIndex 5 stores 3 again;
        /// this index picks the Global.Players entry that SetLastPosition updates.
        /// </summary>
        public int PlayerIndex
        {
            get { return 8 - SelectedTrack; }
            set { SelectedTrack = 8 - value; }
        }

        public bool IsActive
        {
            get { return Active; }
            set { Active = value; }
        }

        public float speed;
        public GameObject ball;

        /// <summary>
        /// SetLastPosition records a sample, then skips the next 30 calls, so one sample is taken
        /// every 31 moves.
        /// </summary>
        const int FramesToSkip = 30;
        int _framesUntilData;

        Vector3 _lastPosition;
        DateTime _lastPositionTime;

        public GameObject trackObject;

        Assets.Scripts.Entities.Timer waitingTimer;

        float animSpeed;

        public float characterPresentSpeed;

        float _progressbarEndXPos;
        float _progressbarStartXPos;
        float _progressbarWidth;

        public float currentSpeed;

        float currentAnimSpeedMultiplier;

        Vector3 expectedPosition;

        public Slider playerSlider;

        public float previousZPos;

        /// <summary>
        /// Graph bucket last computed by UpdateDistanceForGraph.
        /// </summary>
        private int X_Axis_frquency;

        bool isInternetAvailable;
        float averageSpeedTimer;
        float disconnectionTimer;
        /// <summary>
        /// Rounded-second stamps and the speed recorded at each; CalculateAverageSpeed keeps the
        /// two lists the same length, with at most ten entries.
        /// </summary>
        List<int> averageTimes;
        List<float> averageSpeeds;
        float speedLerpTime;  // Used to smoothly reduce character speed on internet disconnection
        float characterAverageSpeed;  // After Disconnection, character speed needs to be reduced smoothly from this average speed

        public CCModel.Gender gender;

        void OnEnable()
        {
            // Paired with the removals in OnDisable so repeated enable cycles do not stack
            // handlers.
            EventManager.GetInstance().OnInternetStatusChange += OnInternetStatusChange;
            EventManager.GetInstance().OnDistanceUpdate += OnDistanceUpdate;
        }

        // Use this for initialization
        void Start()
        {
            if(this.GetComponent<PhotonView>())
            {
                gameObject.name = this.GetComponent<PhotonView>().owner.name;
            }

            averageTimes = new List<int>();
            averageSpeeds = new List<float>();
            isInternetAvailable = true;
            isReached = false;
            SingletonManager.Instance.playerDisconnected = false;
            waitingTimer = new Assets.Scripts.Entities.Timer(0);
            SingletonManager.Instance.isGameOver = false;
            iOSRemoteNotification.InRace();
            SingletonManager.Instance.playerLeftFromRun = false;
            // Character is the first PlayerController on this object; Move and SetSpeed are called
            // through it.
            Character = GetComponent<PlayerController>();
            // An unset game mode is handled like the CPU modes: the runner registers and is always
            // taken as the local player.
            if (SingletonManager.Instance.gameModeSelected == default(GameMode) || SingletonManager.Instance.gameModeSelected == GameMode.SingleRunVsCpu || SingletonManager.Instance.gameModeSelected == GameMode.TournamentVsCpu)
            {
                RaceParticipants.GetInstance().AddParticipants(gameObject);
                RaceParticipants.GetInstance().playerObject = gameObject;
            }
            else if (SingletonManager.Instance.gameModeSelected == GameMode.SingleRunVsFriends ||
                SingletonManager.Instance.gameModeSelected == GameMode.SingleRunVsUsers || SingletonManager.Instance.gameModeSelected == GameMode.TournamentVsUsers)
            {
                RaceParticipants.GetInstance().AddParticipants(gameObject);
                characterPhotonView = GetComponent<PhotonView>();
                // In networked modes every runner registers, but only the one this client owns
                // becomes playerObject.
                if (characterPhotonView.isMine)
                {
                    RaceParticipants.GetInstance().playerObject = gameObject;
                }
            }
            if (isModeUserVsUser())
            {
                if (SingletonManager.Instance.gameModeSelected == GameMode.TournamentVsUsers)
                {
                    // Adds each room player not yet tracked, keyed by nickname and marked live;
                    // existing entries are left untouched, and a repeated nickname is added only
                    // once.
                    if(SingletonManager.Instance.playerUsrVSUsrReachedStatus != null)
                    {
                        foreach (PhotonPlayer photonPlayer in PhotonNetwork.playerList)
                        {
                            if (!SingletonManager.Instance.playerUsrVSUsrReachedStatus.ContainsKey(photonPlayer.NickName))
                            {
                                PlayerStatus playerStatus = new PlayerStatus(photonPlayer.NickName, true, photonPlayer.ID);
                                SingletonManager.Instance.playerUsrVSUsrReachedStatus.Add(photonPlayer.NickName, playerStatus);
                            }
                        }
                    }
                    else
                    {
                        // Same fill as above, starting from a new dictionary.
                        SingletonManager.Instance.playerUsrVSUsrReachedStatus = new Dictionary<string, PlayerStatus>();
                        foreach (PhotonPlayer photonPlayer in PhotonNetwork.playerList)
                        {
                            if (!SingletonManager.Instance.playerUsrVSUsrReachedStatus.ContainsKey(photonPlayer.NickName))
                            {
                                PlayerStatus playerStatus = new PlayerStatus(photonPlayer.NickName, true, photonPlayer.ID);
                                SingletonManager.Instance.playerUsrVSUsrReachedStatus.Add(photonPlayer.NickName, playerStatus);
                            }
                        }
                    }
                }

                if (SingletonManager.Instance.isRejoining)
                {
                    // A rejoin into a room holding a single player disqualifies this player:
                    // audio, popup, removal from the game and, in tournaments, removal from the
                    // tournament.
                    if (PhotonNetwork.playerList.Length == 1)
                    {
                        Debug.LogError("Disqualified at the start");
                        GenericAudioManager.Instance().StartCoroutine("StartAudioClip", GenericAudioManager.Instance().disqualified);
                        GenericAudioManager.Instance().StopAudioClip(GenericAudioManager.Instance().stadium);
                        GenericAudioManager.Instance().GameStopAudioClip();
                        GameUIController.Instance.alertDisqualifiedPopup.SetActive(true);
                        SceneManagement.GetInstance().RemoveUserFromGame(SingletonManager.Instance.gameID);
                        AnalyticsController.Instance().DisqualificationEvents(CheckInternet.Disqualification.ReadyUpFailed);

                        if (SingletonManager.Instance.gameModeSelected == GameMode.TournamentVsUsers)
                        {
                            // Kick out the user from the tournament
                            SceneManagement.GetInstance().RemoveUserFromTournament(-1);
                        }
                    }
                    else
                    {
                        // Otherwise the runner returns to the position saved by Update or
                        // OnDestroy.
                        ResetThePlayer(SingletonManager.Instance.playerLasPos);
                    }
                    // Cleared in both cases so a later Start does not treat the race as a rejoin.
                    SingletonManager.Instance.isRejoining = false;
                }
                else
                {
                    ResetPlayer();
                }
                characterPhotonView = GetComponent<PhotonView>();
                if (characterPhotonView.isMine)
                {
                    Global.Me.Character = this;
                    Global.Me.Character.IsActive = true;
                }
                else
                {
                    // Remote runners are made kinematic so physics forces do not move them on this
                    // client.
                    GetComponent<Rigidbody>().isKinematic = true;
                }
                StartCoroutine(SetSlider());
            }
        }

        void OnDisable()
        {
            EventManager.GetInstance().OnInternetStatusChange -= OnInternetStatusChange;
            EventManager.GetInstance().OnDistanceUpdate -= OnDistanceUpdate;
            Resources.UnloadUnusedAssets();
        }

        void OnDistanceUpdate(int distance)
        {
            // If mode is not user vs user, skip checking
            if (isModeUserVsUser() && !characterPhotonView.isMine)
                return;
            // Example: track 100, z 95 and distance 10 give a step of 5, leaving z exactly at 100;
            // once z reaches the track distance, further updates are ignored.
            if(transform.position.z < Global.SelectedTrackDistance)
            {
                float floatDistance = distance;
                if ((transform.position.z + floatDistance) >= Global.SelectedTrackDistance)
                {
                    floatDistance = (float)Global.SelectedTrackDistance - transform.position.z;
                }
                transform.position = transform.position + new Vector3(0, 0, floatDistance);
            }
        }

        void UpdateDistanceForGraph(double value)
        {
            if (value > 1)
            {
                // The cast happens before the division: value 250.7 with frequency 100 gives
                // bucket 2. Each nonzero bucket records Global.StartTime.DeltaMs only the first
                // time it is reached.
                X_Axis_frquency = (int)value / SingletonManager.Instance.Graph_XAxixFrequency;
                if (!SingletonManager.Instance.IsMinePlayerGraphManager.playerLevelUpdation.ContainsKey(X_Axis_frquency) && X_Axis_frquency != 0)
                {
                    SingletonManager.Instance.IsMinePlayerGraphManager.playerLevelUpdation.Add(X_Axis_frquency, Global.StartTime.DeltaMs);
                }
            }
        }

        void disqualified()
        {
            // Starts UpdateGameOver by name, which shows the loading scene after three seconds.
            StartCoroutine("UpdateGameOver");
        }

        IEnumerator UpdateGameOver()
        {
            yield return new WaitForSeconds(3f);
            GameUIController.Instance.loadingScene.SetActive(true);
        }

        void ResetPlayer()
        {
            // Clears the reached count and the game-over and rejoin flags for a fresh race.
            SingletonManager.Instance.playerReached = 0;
            SingletonManager.Instance.isGameOver = false;
            iOSRemoteNotification.InRace();
            SingletonManager.Instance.isRejoining = false;
        }

        IEnumerator SetSlider()
        {
            // Waits one second before touching the race UI.
            yield return new WaitForSeconds(1f);
            if (characterPhotonView.isMine)
            {
                GameUIController.Instance.playerOne.gameObject.SetActive(true);
                playerSlider = GameUIController.Instance.playerOne;
                // The slider maximum is the track length, so its value, set to z in Update, shows
                // progress directly.
                playerSlider.maxValue = SingletonManager.Instance.trackSelected;
                playerSlider.gameObject.SetActive(true);
            }
            else
            {
                // The tracker prefab is picked by the runner's owner's ID minus one, so IDs must
                // start at 1 and stay within the tracker array.
                trackObject = Instantiate(GameUIController.Instance.runnerTrackerObject[characterPhotonView.owner.ID - 1], GameUIController.Instance.runnerTrackerObject[characterPhotonView.owner.ID - 1].transform.position, Quaternion.identity);
                trackObject.transform.SetParent(GameUIController.Instance.runnerTrackerObject[characterPhotonView.owner.ID - 1].transform.parent, true);
                trackObject.transform.localScale = new Vector3(1, 1, 1);
                // The clone's starting x and the width to the end point define the mapping Update
                // uses to slide this tracker; each remote runner overwrites the shared width with
                // its own measurement.
                _progressbarStartXPos = trackObject.GetComponent<RectTransform>().position.x;
                GameUIController.Instance.ProgresbarsWidth = GameUIController.Instance.progressBarEndPoint.transform.position.x - trackObject.transform.position.x;
                trackObject.SetActive(true);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // canStop halts all movement and sampling; isReached keeps the runner moving through
            // PlayerUpdate but skips everything else, including speed averaging.
            if (canStop)
            {
                return;
            }
            if (isReached)
            {
                PlayerUpdate();
                return;
            }
            if (isModeUserVsUser())
            {
                if (playerSlider != null)
                {
                    playerSlider.value = transform.position.z;
                }
                if (characterPhotonView.isMine)
                {
                    // Saved every frame so a rejoin has the latest position.
                    SingletonManager.Instance.playerLasPos = transform.position;
                    PlayerUpdate();
                    UpdateDistanceForGraph(transform.position.z);
                    if (!PhotonNetwork.connected && !characterPhotonView.isMine)
                    {
                        if (trackObject != null)
                        {
                            Destroy(trackObject);
                        }
                    }
                }
                else
                {
                    if (isInternetAvailable)
                    {
                        // While this device is online, a remote runner's animation follows the
                        // multiplier received in OnPhotonSerializeView.
                        characterAnim.speed = currentAnimSpeedMultiplier;
                    }
                    else
                    {
                        // Offline, the remote runner is moved here at the held-then-decaying
                        // average speed.
                        CharacterSpeedOnDisconnection();
                        SingletonManager.Instance.playerLasPos = transform.position;
                        UpdateDistanceForGraph(transform.position.z);
                        MovePlayer(characterPresentSpeed);
                    }
                    if (trackObject != null)
                    {
                        // Example: start x 100, width 500 and z 250 on a 1000 track give x 225;
                        // the tracker's y and z stay put.
                        float tempPos = (_progressbarStartXPos) + (GameUIController.Instance.ProgresbarsWidth) * (transform.position.z / SingletonManager.Instance.trackSelected);
                        trackObject.GetComponent<RectTransform>().position = new UnityEngine.Vector3(tempPos, trackObject.GetComponent<RectTransform>().position.y, trackObject.GetComponent<RectTransform>().position.z);
                    }
                }
            }
            else
            {
                PlayerUpdate();
            }

            // Runs in every branch past the early returns, so the speed window fills only while
            // racing and not after the finish.
            CalculateAverageSpeed();
            previousZPos = transform.position.z;
        }

        void PlayerUpdate()
        {

            if (SingletonManager.Instance.playerLeftFromRun)
            {
                return;
            }

            // The distance text updates even before the run starts.
            GameUIController.Instance.pendingDis.text = ((int)transform.position.z).ToString();


            if (!isRunStart)
            {
                return;
            }

            // Online, GpsSpeed.AverageSpeedKph drives the runner unless manual test mode keeps the
            // current value; offline, CharacterSpeedOnDisconnection supplies the speed.
            if (!SingletonManager.Instance.isUseManualTest && isInternetAvailable)
            {
                characterPresentSpeed = (float)GpsSpeed.AverageSpeedKph;
            }
            CharacterSpeedOnDisconnection();
            if (isReached)
            {
                // After the finish the runner keeps moving at a fixed 18.
                characterPresentSpeed = 18;
            }
            MovePlayer(characterPresentSpeed);
            // Stored truncated to an integer: 7.9 becomes 7.
            SingletonManager.Instance.speed = ((int)characterPresentSpeed);
        }

        // Reduce character speed smoothly after some time on internet disconnection
        void ReduceCharacterSpeedWithTime(float time)
        {
            // Smoothly decrease the character speed
            characterPresentSpeed = Mathf.Lerp(characterAverageSpeed, 0, speedLerpTime);
            // Progressively increase the delta time so that we match
            // the pattern to the animation curve time
            if (speedLerpTime < 1f)
            {
                // t grows by deltaTime/time each frame, so with time 15 it passes 1 after about 15
                // seconds; Mathf.Lerp clamps t, so the speed then stays at 0. Example: average 8
                // at t 0.5 gives 4.
                speedLerpTime += Time.deltaTime / time;
            }
        }

        // Smoothly reduce the character speed on internet disconnection
        void CharacterSpeedOnDisconnection()
        {
            // Freeze the character on internet disconnection
            if (!isInternetAvailable)
            {
                // For the first 5 seconds offline the speed holds at the recent average, then it
                // decays linearly to 0 over 15 seconds, about 20 seconds in all. The average stays
                // fixed meanwhile because CalculateAverageSpeed samples only while online.
                disconnectionTimer += Time.deltaTime;
                if (disconnectionTimer < 5f)
                {
                    characterPresentSpeed = GetAverageSpeed();
                    characterAverageSpeed = characterPresentSpeed;
                }
                else
                {
                    ReduceCharacterSpeedWithTime(15f);
                }
            }
        }

        // Reset the disconnection timers when the internet is available again
        void OnInternetStatusChange(bool isInternetAvailable)
        {
            // Resetting on reconnect means the next disconnection starts its 5-second hold and its
            // decay from the beginning.
            this.isInternetAvailable = isInternetAvailable;
            if (isInternetAvailable)
            {
                disconnectionTimer = 0;
                speedLerpTime = 0;
            }
        }

        // Recalculate speed while internet is available
        void CalculateAverageSpeed()
        {
            if (isInternetAvailable)
            {
                averageSpeedTimer += Time.deltaTime;
                // One sample per rounded second: timer 3.4 rounds to 3 and is skipped if 3 is
                // already stored. Dropping the oldest pair at ten entries keeps roughly the last
                // ten seconds, and the timer does not advance while offline.
                int roundOffTime = Mathf.RoundToInt(averageSpeedTimer);
                if (!averageTimes.Contains(roundOffTime))
                {
                    if (averageTimes.Count == 10)
                    {
                        averageTimes.RemoveAt(0);
                        averageSpeeds.RemoveAt(0);
                    }
                    averageSpeeds.Add(characterPresentSpeed);
                    averageTimes.Add(roundOffTime);
                }
            }
        }

        float GetAverageSpeed()
        {
            // An empty window returns 0 rather than dividing by zero.
            if (averageSpeeds.Count == 0)
            {
                // Startup character speed = 0;
                return 0;
            }
            float totalSum = 0f;
            for (int i = 0; i < averageSpeeds.Count; i++)
            {
                totalSum += averageSpeeds[i];
            }
            // Both lists change together, so the counts match; speeds 10, 12 and 14 give 12.
            return totalSum / averageTimes.Count;
        }

        void OnDestroy()
        {
            if (trackObject != null)
            {
                Destroy(trackObject);
            }
            // Networked modes keep the final position for ResetThePlayer on rejoin.
            if (SingletonManager.Instance.gameModeSelected == GameMode.SingleRunVsUsers || SingletonManager.Instance.gameModeSelected == GameMode.TournamentVsUsers || SingletonManager.Instance.gameModeSelected == GameMode.SingleRunVsFriends)
            {
                SingletonManager.Instance.playerLasPos = transform.position;
            }
        }

        void SetLastPosition(bool initialize = false)
        {
            // Skips runners that are not participating or inactive, then throttles to one sample
            // per 31 calls.
            if (!Global.Players[Character.PlayerIndex].IsParticipating || !Character.IsActive)
            {
                return;
            }

            if (_framesUntilData > 0)
            {
                _framesUntilData--;
                return;
            }

            // With initialize set, only the baseline is taken. Otherwise the distance moved since
            // the last sample accumulates, and speed is that distance over the wall-clock seconds
            // elapsed: 3 units in 0.5 s gives 6 per second.
            if (!initialize)
            {
                var dis = (Character.transform.localPosition - _lastPosition).magnitude;

                Global.Players[Character.PlayerIndex].DistanceInGameWorld += dis;

                Global.Players[Character.PlayerIndex].SpeedInGameWorld = dis / (DateTime.Now - _lastPositionTime).TotalSeconds;
            }

            _lastPosition = Character.transform.localPosition;
            _lastPositionTime = DateTime.Now;
            _framesUntilData = FramesToSkip;
        }

        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            // The owner writes one float and the others read one float, so the write and read
            // order must stay matched.
            if (stream.isWriting)
            {
                stream.SendNext(animSpeedMultiplier);
            }
            else
            {
                currentAnimSpeedMultiplier = (float)stream.ReceiveNext();
            }
        }

        public void MovePlayer(float _characterPresentSpeed)
        {
            // Below 1 the runner stands still and no position sample is taken.
            if (_characterPresentSpeed < 1)
            {
                Character.Move(Vector3.zero, false, false, Vector3.forward);

                return;
            }

            Character.SetSpeed(_characterPresentSpeed);

            // Moves forward, facing a point 100 units ahead.
            Character.Move(Vector3.forward, false, false, Vector3.forward * 100);

            SetLastPosition();
        }

        public void ResetThePlayer(Vector3 pos)
        {
            // Copies all three coordinates, so the runner lands exactly on pos, then hides the
            // alert popup.
            Vector3 playerPos = this.transform.position;
            playerPos.x = pos.x;
            playerPos.y = pos.y;
            playerPos.z = pos.z;
            this.transform.position = playerPos;
            GameUIController.Instance.alertPopup.SetActive(false);
        }

    }
}
