/*
 * Sets up the shared message scene for one of three modes: GPS prompt, disclaimer or exit
 * confirmation. The mode is read from the static MessageMode. Awake shows only the widgets for
 * that mode, and Update waits for a location fix in the GPS mode. The button handlers leave
 * through LevelService.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Entities;
using Assets.Scripts.Helpers;
using Assets.Scripts.Services;

public class MessageHandler : MonoBehaviour
{
	/// <summary>
	/// This is static, so callers must set it before the scene loads. Awake and Update both read
	/// it. Any value other than the three handled modes makes them throw.
	/// </summary>
	public static MessageMode MessageMode { get; set; }

	private void Awake()
	{
		var exclamation = UnityObjectHelper.GetObject("Exclamation");
		var messageText = UnityObjectHelper.GetObject("MessageText");
		var iAgreeButton = UnityObjectHelper.GetObject("IAgreeButton");
		var disclaimerText = UnityObjectHelper.GetObject("DisclaimerText");
		var exitYesButton = UnityObjectHelper.GetObject("ExitYesButton");
		var exitNoButton = UnityObjectHelper.GetObject("ExitNoButton");
		var exitText = UnityObjectHelper.GetObject("ExitText");

		// All widgets are hidden first, so only the chosen mode's set ends up visible.
		exclamation.SetActive(false);
		messageText.gameObject.SetActive(false);
		iAgreeButton.gameObject.SetActive(false);
		disclaimerText.gameObject.SetActive(false);
		exitYesButton.gameObject.SetActive(false);
		exitNoButton.gameObject.SetActive(false);
		exitText.gameObject.SetActive(false);

		switch (MessageMode)
		{
			case MessageMode.EnableGps:
				exclamation.gameObject.SetActive(true);
				messageText.gameObject.SetActive(true);
				break;
			case MessageMode.Disclaimer:
				iAgreeButton.gameObject.SetActive(true);
				disclaimerText.gameObject.SetActive(true);
				break;
			case MessageMode.Exit:
				exitYesButton.gameObject.SetActive(true);
				exitNoButton.gameObject.SetActive(true);
				exitText.gameObject.SetActive(true);
				break;
			default:
				throw new System.NotImplementedException(string.Format("{0} is not implemented", MessageMode));
		}
	} 

	private void Update()
	{
		switch (MessageMode)
		{
			case MessageMode.EnableGps:
				// This polls every frame. Once a location is ready, the scene returns to the
				// previous level without any click.
				if (LocationService.LocationReady)
				{
					LevelService.LoadLastLevel();
				}
				break;
			case MessageMode.Disclaimer:
				break;
			case MessageMode.Exit:
				break;
			default:
				throw new System.NotImplementedException(string.Format("{0} is not implemented", MessageMode));
		}
	}

	public void IAgreeClick()
	{
		// The agreement is stored on the login object before leaving, so the next level can see
		// it.
		LoginService.Login.DisclaimerAgree = true;
		LevelService.LoadLastLevel();
	}

	public void ExitYesClick()
	{
		Application.Quit();
	}

	public void ExitNoClick()
	{
		LevelService.LoadLastLevel();
	}
}
