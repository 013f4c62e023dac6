/*
 * Runs a three-round tournament of one user against AI runners, drawn on three panels of name
 * slots. Round one deals the user and 31 AIs at random into four groups of eight; round two builds
 * two groups of eight from four runners of each pair of round-one groups; round three builds one
 * final of eight from the two round-two groups. The group lists are kept on the SingletonManager,
 * and LoadSaveData refills them from JSON. StartTournament passes the current round to
 * createGroup, which builds that round anew and redraws earlier rounds from the stored lists.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using FitnessRun;
using FitnessRun.UI;
using System;
/// <summary>
/// Snapshot read by JsonUtility in LoadSaveData; qualifiedGroupsList holds the groups of the latest
/// round reached, and the round of its first entry decides how much is restored.
/// </summary>
[Serializable]
public class TournamentVsCpuDetails
{
	public List<TournamentGroup> qualifiedGroupsList;
	public List<TournamentGroup> roundOneList;
	public List<TournamentGroup> roundTwoList;

}
namespace TournamentVsCpu {
public class TournamentVsCpuController : MonoBehaviour {
	public Image redRef;
	public Image greyref;
	/// <summary>
	/// Set by Awake to the first instance that wakes.
	/// </summary>
	public static TournamentVsCpuController mInstance =  null;
	public GameObject RoundOnePanel;
	public GameObject RoundTwoPanel;
	public GameObject RoundThreePanel;
	public GameObject resetButton;
	/// <summary>
	/// Group size, and also the stride between groups in each panel's slot list: member j of group
	/// i sits in slot j + i*8.
	/// </summary>
	private int TeamMemberMaxLimit = 8; // eight
	/// <summary>
	/// Runners each group sends on to the next round.
	/// </summary>
	private int TopRunnerMax = 4; // four
	public GameCreateController mGameCreateController;
	public List<Text> RoundOnePlayersName;
	public List<Text> RoundTwoPlayersName;
	public List<Text> RoundThreePlayersName;
	public Text SelectedDistace;
	public Text SelectedDifficulty;
	/// <summary>
	/// Keeps the first instance; any later one destroys its whole GameObject and returns.
	/// </summary>
	void Awake()
	{
		if(mInstance == null)
		{
			mInstance = this;
		}
		else if(mInstance != this)
		{
			Destroy(gameObject);
			return;
		}
	}
	void Start()
	{
		
	}

	/// <summary>
	/// Difficulty 1, 2 or 3 maps to a save key; any other value keeps "Amateur". The reset button
	/// shows only when save data exists for this track and key.
	/// </summary>
	void OnEnable()
	{
		string difficultyLevel = "Amateur";

		switch(Singleton<SingletonManager>.Instance.difficultyLevel)
		{
		case 1:
			difficultyLevel = "Amateur";
			break;

		case 2:
			difficultyLevel = "SemiPro";
			break;

		case 3:
			difficultyLevel = "Pro";
			break;
		}
		if(Singleton<SingletonManager>.Instance.CheckTournamentSaveData(Singleton<SingletonManager>.Instance.trackSelected,difficultyLevel))
		{
			resetButton.SetActive(true);
		}
		else
		{
			resetButton.SetActive(false);
		}
	}

	/// <summary>
	/// Uses the same "SemiPro" key as OnEnable, so the check and the load address the same save
	/// entry.
	/// </summary>
	public void LoadSaveData()
	{
		SelectedDistace.text = Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m";
		string difficultyLevel = "Amateur";

		switch(Singleton<SingletonManager>.Instance.difficultyLevel)
		{
		case 1:
			difficultyLevel = "Amateur";
			SelectedDifficulty.text = "Amateur";
			break;

		case 2:
			difficultyLevel = "SemiPro";
			SelectedDifficulty.text = "SemiPro";
			break;

		case 3:
			difficultyLevel = "Pro";
			SelectedDifficulty.text = "Pro";
			break;
		}
		Debug.Log("Save data loaded");
		string saveData = Singleton<SingletonManager>.Instance.GetTournamentSaveData(Singleton<SingletonManager>.Instance.trackSelected,difficultyLevel);
		Debug.Log(saveData);

		TournamentVsCpuDetails mdetails = new TournamentVsCpuDetails();
		// FromJson's result replaces the instance built on the line above.
		mdetails = JsonUtility.FromJson<TournamentVsCpuDetails>(saveData);

		// Round one restores nothing and leaves numberOfRound as it was. Rounds two and three set
		// the round, copy the stored lists and redraw those panels with isRandom false; the last
		// Enable call decides which panels stay visible.
		switch(mdetails.qualifiedGroupsList[0].round)

		{
		case SingletonManager.Round.one:
			break;
		case SingletonManager.Round.two:
			Singleton<SingletonManager>.Instance.numberOfRound = SingletonManager.Round.two;
			Singleton<SingletonManager>.Instance.RoundOneGropusList = mdetails.roundOneList;
			Singleton<SingletonManager>.Instance.RoundTwoGropusList = mdetails.qualifiedGroupsList;
			RoundOneEnable(false);
			RoundTwoEnable(false);
			break;
		case SingletonManager.Round.three:
			Singleton<SingletonManager>.Instance.numberOfRound = SingletonManager.Round.three;
			Singleton<SingletonManager>.Instance.RoundOneGropusList = mdetails.roundOneList;
			Singleton<SingletonManager>.Instance.RoundTwoGropusList = mdetails.roundTwoList;
			Singleton<SingletonManager>.Instance.RoundThereGropusList = mdetails.qualifiedGroupsList;
			RoundOneEnable(false);
			RoundTwoEnable(false);
			RoundThreeEnable(false);
			break;
		}
			
	}

	/// <summary>
	/// The label here reads "Semi-Pro" and is display text only, not a save key.
	/// </summary>
	public void StartTournament()
	{
		SelectedDistace.text = Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m";
		switch(Singleton<SingletonManager>.Instance.difficultyLevel)
		{
		case 1:
			SelectedDifficulty.text = "Amateur"; 
			break;

		case 2:
			SelectedDifficulty.text = "Semi-Pro";
			break;

		case 3:
			SelectedDifficulty.text = "Pro";
			break;
		}
		// Round none means a fresh start, so round one is set before building; otherwise the
		// stored round is built again.
		if(Singleton<SingletonManager>.Instance.numberOfRound == SingletonManager.Round.none)
		{
			Singleton<SingletonManager>.Instance.numberOfRound = SingletonManager.Round.one;
			InitTournamement(Singleton<SingletonManager>.Instance.numberOfRound);
		}
		else
		{
			InitTournamement(Singleton<SingletonManager>.Instance.numberOfRound);
		}
	}

	public void InitTournamement(SingletonManager.Round round)
	{
		createGroup(round);
	}


	/// <summary>
	/// Only the current round gets isRandom true and is drawn anew; earlier rounds are redrawn from
	/// their stored lists, which must already hold data.
	/// </summary>
	private void createGroup(SingletonManager.Round round)
	{
		switch(round)
		{
		case SingletonManager.Round.one:
			
			RoundOneEnable(true);
		
			
			break;
		case SingletonManager.Round.two:
			
			RoundOneEnable(false);		
			RoundTwoEnable(true);
			
			
			break;

		case SingletonManager.Round.three:
			
			RoundOneEnable(false);
			RoundTwoEnable(false);
			RoundThreeEnable(true);
			
			break;
		}
	}

	/// <summary>
	/// With isRandom it deals a new round one and stores it; without, it repaints the stored
	/// groups. It needs 32 entries in RoundOnePlayersName.
	/// </summary>
	private void RoundOneEnable(bool isRandom)
	{
		RoundOnePanel.SetActive(true);
		RoundTwoPanel.SetActive(false);
		RoundThreePanel.SetActive(false);
		if(isRandom)
		{
			// Gives each of 1..32 once in random order; number 1 stands for the user and every
			// other number becomes an AI name.
			List<int> playerInLobby = NonRepeatedRandom(1,32+1);
			Singleton<SingletonManager>.Instance.RoundOneGropusList = new List<TournamentGroup>();
			int k=0;
			for(int i=0;i<4;i++)
			{
				string mGroupName = "Group"+(i+1);
				List<string> playerNameList = new List<string>();
				bool isMeGroup = false;
				for(int j=0;j<TeamMemberMaxLimit;j++)
				{
					// Group i takes entries i*8 to i*8+7. If entry 10 is 1, the user lands in
					// Group2 (i=1, j=2) and in slot k=10.
					int randPlayerNo = playerInLobby[j+(i*TeamMemberMaxLimit)];
					if(randPlayerNo == 1)
					{
						playerNameList.Add(Singleton<ServerAPIManager>.Instance.userName);
						RoundOnePlayersName[k].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<ServerAPIManager>.Instance.userName);
						RoundOnePlayersName[k].transform.parent.GetComponent<Image>().color = redRef.color;
						isMeGroup = true;
					}
					else
					{
						playerNameList.Add("AI"+randPlayerNo);
						RoundOnePlayersName[k].text = "AI"+randPlayerNo;
						RoundOnePlayersName[k].color = new Color(0, 0, 0);
						RoundOnePlayersName[k].transform.parent.GetComponent<Image>().color = greyref.color;
					}
					k++;
				}

				// The cast binds before the addition, so the group enum gets underlying value i+1;
				// i=0 gives value 1.
				Singleton<SingletonManager>.Instance.RoundOneGropusList.Add(new TournamentGroup(mGroupName,playerNameList,((SingletonManager.Groups)i+1),isMeGroup,Singleton<SingletonManager>.Instance.numberOfRound));
			}
			
		}
		else
		{
			for(int i=0;i<Singleton<SingletonManager>.Instance.RoundOneGropusList.Count;i++)
			{
				for(int j=0;j<Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName.Count;j++)
				{
					RoundOnePlayersName[j+i*TeamMemberMaxLimit].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[j]);
					// The user's slot is found by matching the stored name to the current user
					// name.
					if(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[j] == Singleton<ServerAPIManager>.Instance.userName)
					{
						RoundOnePlayersName[j+i*TeamMemberMaxLimit].transform.parent.GetComponent<Image>().color = redRef.color;
					}
					else
					{
						RoundOnePlayersName[j+i*TeamMemberMaxLimit].transform.parent.GetComponent<Image>().color = greyref.color;
						RoundOnePlayersName[j+i*TeamMemberMaxLimit].color = new Color(0, 0, 0);
					}
				}
			}
		}
	}


	/// <summary>
	/// With isRandom it builds the two round-two groups from the stored round-one groups; without,
	/// it repaints the stored round-two groups. It needs 16 entries in RoundTwoPlayersName.
	/// </summary>
	private void RoundTwoEnable(bool isRandom)
	{
		// Stays true, so the else-if branches below run exactly when isMeGroup is true.
		bool isAlreadyAssigned=true;
		RoundOnePanel.SetActive(true);
		RoundTwoPanel.SetActive(true);
		RoundThreePanel.SetActive(false);
		if(isRandom)
		{
			Singleton<SingletonManager>.Instance.RoundTwoGropusList = new List<TournamentGroup>(2);
			List<string> playerslist1 = new List<string>(TeamMemberMaxLimit);
			List<string> playerslist2 = new List<string>(TeamMemberMaxLimit);
			bool isMeInGroup1 = false;
			bool isMeInGroup2 = false;
			// One slot counter runs across both new groups; if the round-one list is stored in
			// Group1 to Group4 order, slots 0-7 hold new group 1 and slots 8-15 hold new group 2.
			int k=0;
			for(int i=0;i<4;i++)
			{
				// Groups are matched by name, so only Group1 and Group2 feed the first new group.
				if((Singleton<SingletonManager>.Instance.RoundOneGropusList[i].groupName == "Group1" || Singleton<SingletonManager>.Instance.RoundOneGropusList[i].groupName == "Group2"))
				{
					bool isMeGroup = Singleton<SingletonManager>.Instance.RoundOneGropusList[i].isMeGroup;

					if(isMeGroup == false)
					{
						// A group without the user sends four distinct members chosen at random
						// from indexes 0-7.
						List<int> randIndex = NonRepeatedRandom(0,TeamMemberMaxLimit);
						for(int j=0;j<TopRunnerMax;j++)
						{
							playerslist1.Add(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[randIndex[j]]);
							RoundTwoPlayersName[k].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[randIndex[j]]); 
							RoundTwoPlayersName[k].transform.parent.GetComponent<Image>().color = greyref.color;
							RoundTwoPlayersName[k].color = new Color(0, 0, 0);
							k++;
						}
					}
					else if(isMeGroup == isAlreadyAssigned)
					{
						// The user's group sends its first four stored members. The user advances
						// only when stored at index 0-3; a user at index 5 is left out and
						// isMeInGroup1 stays false.
						for(int j=0;j<TopRunnerMax;j++)
						{
							if(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[j] == Singleton<ServerAPIManager>.Instance.userName)
							{
								isMeInGroup1 = true;
								RoundTwoPlayersName[k].transform.parent.GetComponent<Image>().color = redRef.color;
							}
							else
							{
								RoundTwoPlayersName[k].transform.parent.GetComponent<Image>().color = greyref.color;
								RoundTwoPlayersName[k].color = new Color(0, 0, 0);
							}
							playerslist1.Add(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[j]);
							RoundTwoPlayersName[k].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[j]);
							RoundTwoPlayersName[k].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[j]);
							k++;
						}
					}


				}
				// Group3 and Group4 feed the second new group in the same way.
				if((Singleton<SingletonManager>.Instance.RoundOneGropusList[i].groupName == "Group3" || Singleton<SingletonManager>.Instance.RoundOneGropusList[i].groupName == "Group4"))
				{
					bool isMeGroup = Singleton<SingletonManager>.Instance.RoundOneGropusList[i].isMeGroup;
					if(isMeGroup == false)
					{
						List<int> randIndex = NonRepeatedRandom(0,TeamMemberMaxLimit);
						for(int j=0;j<TopRunnerMax;j++)
						{
							playerslist2.Add(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[randIndex[j]]);
							RoundTwoPlayersName[k].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[randIndex[j]]); 
							RoundTwoPlayersName[k].transform.parent.GetComponent<Image>().color = greyref.color;
							RoundTwoPlayersName[k].color = new Color(0, 0, 0);
							k++;
						}
					}
					else if(isMeGroup == isAlreadyAssigned)
					{
						for(int j=0;j<TopRunnerMax;j++)
						{
							if(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[j] == Singleton<ServerAPIManager>.Instance.userName)
							{
								RoundTwoPlayersName[k].transform.parent.GetComponent<Image>().color = redRef.color;
								isMeInGroup2 = true;

							}
							else
							{
								RoundTwoPlayersName[k].transform.parent.GetComponent<Image>().color = greyref.color;
								RoundTwoPlayersName[k].color = new Color(0, 0, 0);
							}
							playerslist2.Add(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[j]);
							RoundTwoPlayersName[k].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundOneGropusList[i].membersName[j]);
							k++;
						}
					}
				}
			}
			// New groups record whether the user made it, which RoundThreeEnable reads as
			// isMeGroup.
			Singleton<SingletonManager>.Instance.RoundTwoGropusList.Add(new TournamentGroup("Group1",playerslist1,SingletonManager.Groups.one,isMeInGroup1,Singleton<SingletonManager>.Instance.numberOfRound));
			Singleton<SingletonManager>.Instance.RoundTwoGropusList.Add(new TournamentGroup("Group2",playerslist2,SingletonManager.Groups.two,isMeInGroup2,Singleton<SingletonManager>.Instance.numberOfRound));

			// When the user advanced in neither group, the final is drawn at once.
			if(isMeInGroup1 == false && isMeInGroup2 == false)
			{
				RoundThreeEnable(true);
			}
			
		}
		else
		{
			for(int i=0;i<Singleton<SingletonManager>.Instance.RoundTwoGropusList.Count;i++)
			{
				for(int j=0;j<Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName.Count;j++)
				{
					RoundTwoPlayersName[j+i*TeamMemberMaxLimit].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[j]);
					if(Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[j] == Singleton<ServerAPIManager>.Instance.userName)
					{
						RoundTwoPlayersName[j+i*TeamMemberMaxLimit].transform.parent.GetComponent<Image>().color = redRef.color;
					}
					else
					{
						RoundTwoPlayersName[j+i*TeamMemberMaxLimit].transform.parent.GetComponent<Image>().color = greyref.color;
						RoundTwoPlayersName[j+i*TeamMemberMaxLimit].color = new Color(0, 0, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// With isRandom it builds the single final from the two stored round-two groups; without, it
	/// repaints the stored final.
	/// </summary>
	private void RoundThreeEnable(bool isRandom)
	{
		bool isAlreadyAssigned=true;
		RoundOnePanel.SetActive(true);
		RoundTwoPanel.SetActive(true);
		RoundThreePanel.SetActive(true);
		
		
		if(isRandom)
		{
			
			
		bool isMeInGroup1 = false;
		int k=0;
		Singleton<SingletonManager>.Instance.RoundThereGropusList = new List<TournamentGroup>(1);
		List<string> playerslist1 = new List<string>(TeamMemberMaxLimit);

		// Reads exactly two round-two groups, each needing eight members for the random indexes.
		for(int i=0;i<2;i++)
		{
			bool isMeGroup = Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].isMeGroup;

			if(isMeGroup == false)
			{
				// A group without the user sends four distinct random members.
				List<int> randIndex = NonRepeatedRandom(0,TeamMemberMaxLimit);
				for(int j=0;j<TopRunnerMax;j++)
				{
					playerslist1.Add(Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[randIndex[j]]);
					RoundThreePlayersName[k].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[randIndex[j]]); 
					RoundThreePlayersName[k].transform.parent.GetComponent<Image>().color = greyref.color;
					RoundThreePlayersName[k].color = new Color(0, 0, 0);

					k++;
				}
			}
			else if(isMeGroup == isAlreadyAssigned)
			{
				// The user's group sends its first four members, and the user is marked only if
				// among them.
				for(int j=0;j<TopRunnerMax;j++)
				{
					if(Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[j] == Singleton<ServerAPIManager>.Instance.userName)
					{
						RoundThreePlayersName[k].transform.parent.GetComponent<Image>().color = redRef.color;

						isMeInGroup1 = true;
					}
					else
					{
						RoundThreePlayersName[k].transform.parent.GetComponent<Image>().color = greyref.color;
						RoundThreePlayersName[k].color = new Color(0, 0, 0);
					}
					playerslist1.Add(Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[j]);
					RoundThreePlayersName[k].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundTwoGropusList[i].membersName[j]);
					k++;
				}
			}
		}
	
		// Eight names, four from each round-two group, form the one group named "Final".
		Singleton<SingletonManager>.Instance.RoundThereGropusList.Add(new TournamentGroup("Final",playerslist1,SingletonManager.Groups.one,isMeInGroup1,Singleton<SingletonManager>.Instance.numberOfRound));

			
		}
		else
		{
			// Repaints with the same stride of eight, so the final fills slots 0-7.
			for(int i=0;i<Singleton<SingletonManager>.Instance.RoundThereGropusList.Count;i++)
			{
				for(int j=0;j<Singleton<SingletonManager>.Instance.RoundThereGropusList[i].membersName.Count;j++)
				{
					RoundThreePlayersName[j+i*TeamMemberMaxLimit].text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<SingletonManager>.Instance.RoundThereGropusList[i].membersName[j]);
					if(Singleton<SingletonManager>.Instance.RoundThereGropusList[i].membersName[j] == Singleton<ServerAPIManager>.Instance.userName)
					{
						RoundThreePlayersName[j+i*TeamMemberMaxLimit].transform.parent.GetComponent<Image>().color = redRef.color;
					}
					else
					{
						RoundThreePlayersName[j+i*TeamMemberMaxLimit].transform.parent.GetComponent<Image>().color = greyref.color;
						RoundThreePlayersName[j+i*TeamMemberMaxLimit].color = new Color(0, 0, 0);
					}
				}
			}
		}
	}






    /// <summary>
    /// Returns every integer in [minRange, maxRange) once, in random order, by rejection; min 1 and
    /// max 33 gives a shuffled 1..32. Every call draws from the one System.Random below, so
    /// calls within the same frame give different orders.
    /// </summary>
    static readonly System.Random rand = new System.Random();
    private List<int> NonRepeatedRandom(int minRange, int maxRange)
    {
        List<int> numbers = new List<int>();
        int count = minRange;
        // Counting starts at minRange, so the loop ends after maxRange - minRange distinct
        // numbers; maxRange <= minRange returns an empty list.
        while(count < maxRange)
        {
            int num = rand.Next(minRange, maxRange);
            if(!numbers.Contains(num))
            {
                numbers.Add(num);
                count++;
            }
        }
        return numbers;
    }

	public void OnclickGoFromMainMenu()
	{
		// Pops the top entry of the back-button stack, which must hold at least one screen.
		BackBtnController.Instance.screenHolder.Remove(BackBtnController.Instance.screenHolder[BackBtnController.Instance.screenHolder.Count-1]);        
		GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap);
		SetScreenOrientation();
		// Needs a MainMenuController in the loaded scenes.
		FindObjectOfType<MainMenuController>().loadingPanel.SetActive(true);

	}

	public void OnclickGoFromGame()
	{
		GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap);
			// The game is set up with the selected track and difficulty as ints before the
			// GamePlay scene starts loading.
			mGameCreateController.GameCreate(4, (int)(Singleton<SingletonManager>.Instance.trackSelected),(int)(Singleton<SingletonManager>.Instance.gameDifficultySelected));
			SceneManager.LoadSceneAsync("GamePlay");
	}
				
		
	/// <summary>
	/// Locks autorotation to the landscape side now in use; any other orientation leaves the
	/// settings unchanged.
	/// </summary>
	private void SetScreenOrientation()
	{
		switch(Screen.orientation)
		{
		case ScreenOrientation.LandscapeLeft:
			
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = false;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			
			
			break;
		case ScreenOrientation.LandscapeRight:
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = true;
			Screen.orientation = ScreenOrientation.LandscapeRight;
			
			
			break;
		}
	}
    	
}
}
