/*
 * Holds game-wide state shared through Singleton<SingletonManager>: selected mode, track and
 * difficulty, tournament and user data, and UI flags. One example is feedbackStateSelected, which
 * BackBtnController reads. Beyond its fields, it persists small values in PlayerPrefs: the match
 * count, coins, the losing-streak feedback counter, and tournament saves keyed by distance and
 * difficulty. It also writes and reads recorded player runs as JSON through Storage, converts
 * colors to and from hex text, and returns fixed record-time strings chosen by gender and track
 * length. DisplayFeedBackAtLose only sets state and counters, and
 * BackBtnController.OpenFeedbackPanel later acts on them.
 */
using System;
using System.Collections.Generic;
using static SeralizedClassServer;
using Assets.Scripts.Entities;
using GameState = Assets.Scripts.Entities.GameState;
using Assets.Scripts.Extensions;
using Assets.Scripts.Libraries;
using System.IO;
using FitnessRun;
using Newtonsoft.Json;
using UnityEngine;
using Global = Assets.Scripts.Global;

namespace FitnessRun
{
    public class SingletonManager : Singleton<SingletonManager>
    {
        #region Initialize
        /// <summary>
        /// Track length used as the race distance. TrackController places the end marker at this z
        /// value, and TestEnableGameScreen sets it to 400.
        /// </summary>
        public float trackSelected = 400;
        public string character = "Male";
        public bool isGameOver;
        public float trackEndPoint;
        public int difficultyLevel;
        public int userLevel;
        public int WaitMinimumLimit = 30;
        public string roomName;
        public int sfxSound = 1;
        public int crowdSound = 1;
        public bool playerLeftFromRun;
        public bool playerDisconnected;
        public bool isUseManualTest;
        public double PersonlBest;
        public double TopSpeed;
        public double LapsBest;
        public int playerReached;
        public int gender;
        public Vector3 playerLasPos;
        public bool isRejoining;
        public bool isGameGotOver;// is player end point is reached or not
        public float connectionWaitTimeDuration = 45f;
        private float waitTimer = 20f;
        public int matchCount;

        public int connectionFailedUsersCount;
        public int discualifiedUsersCount;

        public bool IsStartGameOver;

        public int tournamentID;
        public String roundId = "1";
        public int gameID;
        public double laps_time;
        public int speed;
        public int point;
        public int medal;
        public int coinCount;

        public double bestSpeed;
        public bool isTournamentSelected;
        public int isTournamentSelectedId;
        public bool isTournamentScreenSelected;

        public int tournament_next_round_time = 600;
        public int tournament_game_creation_time = 60;
        public int tournament_remainder_time = 120;
        public int tournament_end_time = 300;
        public int tournament_Closing_Remainder_Time = 600;
        public int tournamentCountDown = 500;
        public int tournamentRemainingTime = 100;
        public int tournament_start_date_remaining_time = 100;

        public Dictionary<int, FitnessRun.GamePlay.GameStateManager.GameState> tournamentStatus;
        
        public TournamentInfo mTournamentInfo;
        public TournamentGetDetails mTournamentGetDetails;
        public List<TournamentInfo> mTournamentList;

        public SeralizedClassServer.UserGameStatus userGameStatus;
        public GameResult gameResult;
        public CharacterCustomization CharacterCustomization;
        public InventoryGetMasterList mInventoryGetMasterList;
        public InventoryUserList mInventoryUserList;
        public GenderCharacterCustomList mGenderCharacterCustomList;
        public MaleCharacterCustomList mMaleCharacterCustomList;
        public FemaleCharacterCustomList mFemaleCharacterCustomList;
        public UserInfoMsg mUserInfo;
        public GameOverInfo mGameOverInfo;
        public GetImageUrl mGetImageUrl;

        public Dictionary<string, PlayerStatus> playerUsrVSUsrReachedStatus;
        public Dictionary<string, double> playerTournamentReachedStatus;
        public int UserGameReachPosition;
        public int myPosition;
        public bool isUserVSFriendsModeEnable;
        public string firebaseToken;

        public Dictionary<string, GameNotification> SingleRunVsFriendsGameInfo = new Dictionary<string, GameNotification>();

        //for saving each game data
        public SingletonManager.GameSaveStats mGameSaveStats;

        /// <summary>
        /// Male is 1, female 2 and common 3 through implicit numbering. The values 1 and 2 equal
        /// the int codes that the gender field is tested against elsewhere in this class.
        /// </summary>
        public Gender gender_Account;
        public enum Gender
        {
            Male = 1,
            female,
            common
        };

        /// <summary>
        /// Medal values are explicit: Gold 1, Silver 2, Bronze 3, and none 0.
        /// </summary>
        public enum Medal
        {
            Gold = 1,
            Silver,
            Bronze,
            none = 0//not even bronze
        };

        public List<TournamentGroup> RoundOneGropusList;
        public List<TournamentGroup> RoundTwoGropusList;
        public List<TournamentGroup> RoundThereGropusList;

        public ResetButtonState resetButtonState = ResetButtonState.none;

        public enum ResetButtonState
        {
            none = 0,
            clicked = 1
        };

        public enum Groups
        {
            one = 1,
            two,
            three,
            four
        }

        /// <summary>
        /// Numbering continues from one = 1, so none is 4.
        /// </summary>
        public enum Round
        {
            one = 1,
            two,
            three,
            none
        }

        public Round numberOfRound = Round.one;

        public bool isGpsEnable;
        public Assets.Scripts.Entities.GameMode gameModeSelected;
        public Assets.Scripts.Entities.GameDifficulty gameDifficultySelected;
        public Assets.Scripts.Entities.GameState gameStateSelected;
        public GameLeaderBoardType gameStatusSelected;
        public FeedbackState feedbackStateSelected;
        public double PlayerSpeed;
        public bool GpsSimulationSpeedIsEnable;
        public bool isQualified;
        public bool isRegistorForTournament;

        public UpdatePlayerDetailsMultiplayer myPlayer;
        public Dictionary<string, GraphController> GraphManager = new Dictionary<string, GraphController>();
        public GraphController IsMinePlayerGraphManager;
        public int UserVsFriendsCount;
        public int Graph_XAxixFrequency;

        public bool isRecordSave;
        public string recordname;

        public Dictionary<string, FriendInviteHanduler> CachedFriendsList = new Dictionary<string, FriendInviteHanduler>();

        #region PLayersRunningInfo Data Parameters
        public List<PlayerRun> runningInfo;

        public class PlayerRun
        {
            public string name;
            public List<double> speed { get; set; }
            public List<double> time { get; set; }
        }

        #region Feedback States
        /// <summary>
        /// AtQuit is the first member and has the value 0, so an unset feedbackStateSelected reads
        /// as AtQuit rather than None.
        /// </summary>
        public enum FeedbackState { AtQuit, AtFirstWin, AtLose, AtUnstableInternet, None };
        #endregion
        #region Leader Board Type State
        public enum GameLeaderBoardType { Time, Medals }

        #endregion
        #endregion

        #endregion

        /// <summary>
        /// Because the constructor is protected, code outside the class hierarchy cannot call new.
        /// It reaches the shared object through Singleton&lt;SingletonManager&gt;.Instance instead.
        /// </summary>
        protected SingletonManager()
        {
        }

        //Save local data
        public class GameSaveStats
        {
            public float laps_time;

            /// <summary>
            /// These field names mirror the manager's point, medal, roundId and speed. However,
            /// roundId here is an int while the manager keeps roundId as a string, so copying
            /// between them needs a conversion.
            /// </summary>
            public int point;
            public int medal;
            public int roundId;
            public int speed;
        }

        /// <summary>
        /// Serializes the current user's character customization to JSON and sends it through
        /// myPlayer along with its photonView's viewID. Both mUserInfo (down to
        /// character_customization) and myPlayer must already be set, or the call throws a
        /// NullReferenceException.
        /// </summary>
        public void BroadcastDataToEveryone()
        {
            Debug.Log(Singleton<SingletonManager>.Instance.mUserInfo.user_info.character_customization.ToString());
            myPlayer.SendCharacterInfo(JsonConvert.SerializeObject(Singleton<SingletonManager>.Instance.mUserInfo.user_info.character_customization), myPlayer.photonView.viewID);
        }


        public void UserVSUserModeTest()
        {
        }



        #region MatchCount
        /// <summary>
        /// Increments the in-memory count and then stores it. The saved value is whatever this
        /// field held plus one, for example 4 becomes 5 under "MatchCount".
        /// </summary>
        public void SetMatchCount()
        {
            matchCount++;
            PlayerPrefs.SetInt("MatchCount", matchCount);
        }
        #endregion
        #region Coins
        /// <summary>
        /// Replaces the stored coin total rather than adding to it. Reading the value back keeps
        /// coinCount equal to what PlayerPrefs now holds.
        /// </summary>
        public void SetCoin(int value)
        {
            PlayerPrefs.SetInt("coins", value);
            coinCount = PlayerPrefs.GetInt("coins");
        }
        #endregion 

        /// <summary>
        /// Names longer than seven characters keep their first seven and gain "..". For example,
        /// "Marathoner" becomes "Maratho..", while a name of exactly seven characters is returned
        /// unchanged. A null name throws when Length is read.
        /// </summary>
        public string CropUsername(string name)
        {
            if (name.Length > 7)
            {
                name = name.Substring(0, 7) + "..";
            }
            return name;
        }

        #region On Drop Game Back To Main Screen
        /// <summary>
        /// Sets up a single run against the CPU on a 400 track at level and difficulty 1. It copies
        /// the mode and distance into Global and resets the start time before Global.Game.Start, so
        /// the countdown begins with these values in place.
        /// </summary>
        public void TestEnableGameScreen()
        {
            Singleton<SingletonManager>.Instance.gameModeSelected = Assets.Scripts.Entities.GameMode.SingleRunVsCpu;
            Singleton<SingletonManager>.Instance.userLevel = 1;
            Singleton<SingletonManager>.Instance.difficultyLevel = 1;
            Singleton<SingletonManager>.Instance.trackSelected = 400;
            Assets.Scripts.Global.SelectedTrackDistance = 400;
            Assets.Scripts.Global.SelectedGameMode = Singleton<SingletonManager>.Instance.gameModeSelected;
            Assets.Scripts.Global.StartTime.Reset(0);
            Global.Game.Start(GameState.GameCountDown);
        }
        #endregion

        #region Graph Generation for Particular Mode
        /// <summary>
        /// Records are kept only while isRecordSave is true. Otherwise the run is dropped.
        /// </summary>
        public void AddPlayerRecord(PlayerRun obj)
        {
            if (isRecordSave)
            {
                runningInfo.Add(obj);
            }
        }

        #endregion

        #region Suspense FeedBack
        /// <summary>
        /// Counts consecutive non-zero positions in "firstlose", starting from 0 when the key is
        /// missing. A position of 0 resets the count to 0. Any other position selects AtLose and
        /// adds one, so the third such position in a row stores 3, the value OpenFeedbackPanel
        /// waits for. Once the counter is 4 or more, the state is set to None and the counter no
        /// longer changes.
        /// </summary>
        public void DisplayFeedBackAtLose(int position)
        {
            int firstlose;
            if (PlayerPrefs.HasKey("firstlose"))
            {
                firstlose = PlayerPrefs.GetInt("firstlose");
            }
            else
            {
                PlayerPrefs.SetInt("firstlose", 0);
                firstlose = PlayerPrefs.GetInt("firstlose");
            }
            if (firstlose < 4)
            {               
                if (position == 0)
                {
                    firstlose = 0;
                    PlayerPrefs.SetInt("firstlose", firstlose);
                }
                else
                {
                    feedbackStateSelected = FeedbackState.AtLose;
                    firstlose++;
                    PlayerPrefs.SetInt("firstlose", firstlose);
                }
            }
            else
            {
                feedbackStateSelected = FeedbackState.None;
            }
        }
        #endregion

        #region save game state for tournament

        

        /// <summary>
        /// The key joins the distance and difficulty text. For example, distance 400 and difficulty
        /// "Easy" give "GameSave400_Easy". The clear, check and get methods below build the same
        /// key, so all four must keep the same format to reach the same entry.
        /// </summary>
        public void SaveTournamentData(string data,float distance, string difficultyLevel)
        {
            string key = "GameSave"+distance.ToString() +"_" +difficultyLevel;
            Debug.Log(key+" Data :" + data);
            PlayerPrefs.SetString(key,data);
        }

        public void ClearTournamentSaveData(float distance, string difficultyLevel)
        {
            string key = "GameSave" + distance.ToString() + "_" + difficultyLevel;
            PlayerPrefs.DeleteKey(key);
            Debug.Log("Cleared the playerprefs");
        }

        /// <summary>
        /// Only reports whether the key exists in PlayerPrefs. It does not examine the stored data.
        /// </summary>
        public bool CheckTournamentSaveData(float distance, string difficultyLevel)
        {
            Debug.Log("Checking.....");
            string key = "GameSave" + distance.ToString() + "_" + difficultyLevel;
            {
                if (PlayerPrefs.HasKey(key))
                {                   
                    return true;
                }
                    return false;
            }
            
            
        }

        /// <summary>
        /// Returns the raw saved string. Use CheckTournamentSaveData first to find out whether a
        /// save exists for this distance and difficulty.
        /// </summary>
        public string GetTournamentSaveData(float distance, string difficultyLevel)
        {
            string key = "GameSave" + distance.ToString() + "_" + difficultyLevel;
            return PlayerPrefs.GetString(key);
        }

        #endregion

        /// <summary>
        /// Does nothing unless isRecordSave is true. When no directory exists at recordname, the
        /// folder at Application.persistentDataPath plus Storage.SavePlayerRunningStatus is created
        /// first. Both branches then write the same JSON to recordname through Storage.Write.
        /// </summary>
        public void SaveRunningStatus(List<PlayerRun> playerRunList)
        {
            if (isRecordSave)
            {
                
                string saveData = JsonConvert.SerializeObject(playerRunList);
                if (!Directory.Exists(recordname))
                {
                    Directory.CreateDirectory(Application.persistentDataPath + Storage.SavePlayerRunningStatus);
                    Storage.Write(recordname, saveData);
                }
                else
                {
                    Storage.Write(recordname, saveData);
                }
            }
        }


        /// <summary>
        /// Reads the text at path through Storage.Read and deserializes it as a list of PlayerRun,
        /// the same shape SaveRunningStatus writes.
        /// </summary>
        public List<PlayerRun> Readfile(string path)
        {
            string Jsonstring = Storage.Read(path);
            List<PlayerRun> readList = new List<PlayerRun>();
            readList = JsonConvert.DeserializeObject<List<PlayerRun>>(Jsonstring);
            return readList;
        }

        #region Changing gender value as per string
        /// <summary>
        /// Maps the int gender code to the lowercase text on the customization data: 1 gives "male"
        /// and 2 gives "female". Any other value leaves sex unchanged.
        /// </summary>
        public void SetSelectedGender()
        {
            switch (Singleton<SingletonManager>.Instance.gender)
            {
                case 1:
                    Singleton<SingletonManager>.Instance.CharacterCustomization.Character.sex = "male";
                    break;
                case 2:
                    Singleton<SingletonManager>.Instance.CharacterCustomization.Character.sex = "female";
                    break;
            }
        }
        #endregion

        #region Time Span Convertor
        /// <summary>
        /// Builds a TimeSpan from whole seconds, so 90 becomes 1 minute 30 seconds, and formats it
        /// with the ToLocalizedString extension.
        /// </summary>
        public string secondsConvertTimeSpan(int durationVal)
        {
            return TimeSpan.FromSeconds(durationVal).ToLocalizedString();
        }
        #endregion

        #region Colors Conversion
        /// <summary>
        /// Writes each of red, green and blue as two uppercase hex digits and drops alpha. For
        /// example, (255, 128, 0) gives "#FF8000".
        /// </summary>
        public static string ColorToHex(Color32 color)
        {
            string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
            return "#" + hex;
        }

        /// <summary>
        /// Strips '#' and parses three two-digit hex pairs, forcing alpha to 255, so "#FF8000"
        /// becomes (255, 128, 0, 255). Characters after the sixth are ignored. Fewer than six
        /// characters make Substring throw, and non-hex digits make Parse throw. Null or empty
        /// input returns white.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            if (!string.IsNullOrEmpty(hex))
            {
                hex = hex.Replace("#", string.Empty);
                byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                return new Color32(r, g, b, 255);
            }
            return new Color32(255, 255, 255, 255);
        }
        #endregion

        #region Customization 
        /// <summary>
        /// Loads the per-gender list from the combined list for the current gender code, 1 or 2.
        /// The assignment happens only when both sides are already non-null, so a null per-gender
        /// field stays null.
        /// </summary>
        public void GetCharacterCustomDetailsBasedOnGender()
        {
            switch (gender)
            {
                case 1:
                    if (mGenderCharacterCustomList.male != null && mMaleCharacterCustomList != null)
                    {
                        mMaleCharacterCustomList = mGenderCharacterCustomList.male;
                    }
                    break;
                case 2:
                    if (mGenderCharacterCustomList.female != null && mFemaleCharacterCustomList != null)
                    {
                        mFemaleCharacterCustomList = mGenderCharacterCustomList.female;
                    }
                    break;
            }
        }
        /// <summary>
        /// The reverse of GetCharacterCustomDetailsBasedOnGender: it writes the per-gender list
        /// back into the combined list, under the same guard that both sides are non-null.
        /// </summary>
        public void SetCharacterCustomDetailsBasedOnGender()
        {
            switch (gender)
            {
                case 1:
                    if (mMaleCharacterCustomList != null && mGenderCharacterCustomList.male != null)
                    {
                        mGenderCharacterCustomList.male = mMaleCharacterCustomList;
                    }
                    break;
                case 2:
                    if (mFemaleCharacterCustomList != null && mGenderCharacterCustomList.female != null)
                    {
                        mGenderCharacterCustomList.female = mFemaleCharacterCustomList;
                    }
                    break;

            }
        }

        public void GetCustomDetailInString()
        {
            string data = JsonConvert.SerializeObject(Singleton<SingletonManager>.Instance.mGenderCharacterCustomList);
        }

        #endregion
        #region World Records
        /// <summary>
        /// The length is cast to int, which truncates, so 400.7 selects the 400 entry. A gender
        /// code of 1 uses the first table and every other code uses the second. Lengths other than
        /// the six listed return null.
        /// </summary>
        public string WorldRecords(float tracklength)
        {
            string WorldRecords = null;
            if (gender == 1)
            {
                switch ((int)tracklength)
                {
                    case 400:
                        WorldRecords = "00:00:43.03";
                        break;
                    case 800:
                        WorldRecords = "00:01:40.91";
                        break;
                    case 1500:
                        WorldRecords = "00:03:26.00";
                        break;
                    case 3000:
                        WorldRecords = "00:07:20.67";
                        break;
                    case 5000:
                        WorldRecords = "00:12:37.35";
                        break;
                    case 10000:
                        WorldRecords = "00:26:17.53";
                        break;
                }
            }
            else
            {
                switch ((int)tracklength)
                {
                    case 400:
                        WorldRecords = "00:00:47.60";
                        break;
                    case 800:
                        WorldRecords = "00:01:53.28";
                        break;
                    case 1500:
                        WorldRecords = "00:03:50.07";
                        break;
                    case 3000:
                        WorldRecords = "00:08:06.11";
                        break;
                    case 5000:
                        WorldRecords = "00:14:11.15";
                        break;
                    case 10000:
                        WorldRecords = "00:29:17.45";
                        break;
                }
            }

            return WorldRecords;
        }
        #endregion

        #region Olympic Records
        /// <summary>
        /// Uses the same truncation and gender split as WorldRecords. For gender 1 at 3000, it
        /// returns "-" instead of a time. Unlisted lengths return null.
        /// </summary>
        public string OlympicRecords(float tracklength)
        {
            string OlympicRecords = null;
            if (gender == 1)
            {
                switch ((int)tracklength)
                {
                    case 400:
                        OlympicRecords = "00:00:43.03";
                        break;
                    case 800:
                        OlympicRecords = "00:01:40.91";
                        break;
                    case 1500:
                        OlympicRecords = "00:03:32.07";
                        break;
                    case 3000:
                        OlympicRecords = "-";
                        break;
                    case 5000:
                        OlympicRecords = "00:12:57.82";
                        break;
                    case 10000:
                        OlympicRecords = "00:27:01.17";
                        break;
                }
            }
            else
            {
                switch ((int)tracklength)
                {
                    case 400:
                        OlympicRecords = "00:00:48.25";
                        break;
                    case 800:
                        OlympicRecords = "00:01:53.43";
                        break;
                    case 1500:
                        OlympicRecords = "00:03:53.96";
                        break;
                    case 3000:
                        OlympicRecords = "00:08:35.96";
                        break;
                    case 5000:
                        OlympicRecords = "00:14:26.17";
                        break;
                    case 10000:
                        OlympicRecords = "00:29:17.45";
                        break;
                }
            }
            return OlympicRecords;
        }
        #endregion
    }
}
