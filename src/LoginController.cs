/*
 * Handles e-mail sign-in. SendLogin checks the fields and, if they pass, posts them to the method
 * the caller names, with the caller's callback. On a success reply, OnLoginResponse stores the
 * user in ServerAPIManager and PlayerPrefs and loads MainMenu. Failures show AlertPopUp.
 */
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using FitnessRun;
using FitnessRun.UI;
using Facebook.Unity;
public class LoginController : MonoBehaviour
{
	private const string EMAIL_ID_ERROR = "Please enter a valid Email ID.";
	private const string SECONDARY_EMAIL_ID_ERROR = "Secondary Email id is not proper";
	private const string PASSWORD_ERROR = "Password can't be empty.";
	private const string PASSWORD_ERROR_LENGTH = "Password should be at least 8 characters.";
	private const string LOGIN_SUCCESS = "Login is Successful";
	private const string EMAIL_ID_EMPTY = "Please enter your email address to reset your password.";
	private const string ERROR = "Error !";
	private const string ALERT = "ALERT";
	public GameObject AlertPopUp;
	
	public static LoginController Instance;
	
	void Start()
	{
	
		// Only the first instance registers itself; a later one still runs but cannot be reached
		// through Instance.
		if (Instance == null) {
			Instance = this;
		}
	}

	/// <summary>
	/// Sends user.login or user.register from the host's e-mail and password fields once they pass
	/// ValidateFields.
	/// </summary>
	public void SendLogin(MonoBehaviour host, string methodName, string emailId, string password, RestApiHelper.CallBack callBack)
	{
		// On a failed check, ValidateFields has already shown the alert, so nothing is sent.
		if (!ValidateFields(emailId, password)) {
			return;
		}
		FitnessApi api = new FitnessApi(methodName, callBack);
		api.param("email_id", emailId);
		api.param("password", password);
		api.post(host);
	}

	/// <summary>
	/// Checks the e-mail and password fields; a wrong one is shown in AlertPopUp.
	/// </summary>
	public bool ValidateFields(string emailId, string password)
	{
		string error = null;
		if (string.IsNullOrEmpty(emailId) || !System.Text.RegularExpressions.Regex.IsMatch(emailId, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) {
			error = EMAIL_ID_ERROR;
		} else if (string.IsNullOrEmpty(password)) {
			error = PASSWORD_ERROR;
		} else if (password.Length < 8) {
			// A 7-character password such as abcdefg is rejected; 8 characters pass.
			error = PASSWORD_ERROR_LENGTH;
		}
		if (error != null) {
			ShowAlert(error);
		}
		return error == null;
	}

	public void ShowAlert(string message)
	{
		AlertPopUp.GetComponent<AlertController>().Initialize(null);
		AlertPopUp.GetComponent<AlertController>().alertText.text = message;
	}

	/// <summary>
	/// Reply of user.login and user.register: on success the user is kept in ServerAPIManager and
	/// PlayerPrefs and the main menu is loaded; otherwise the server's message is shown.
	/// </summary>
	public void OnLoginResponse(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		if (output == null) {
			ShowAlert(ERROR);
			Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
			return;
		}
		// Any code other than STATUS_SUCCESS shows the reply's responseInfo as the alert text.
		if (responseCode != ServerConstant.STATUS_SUCCESS) {
			ShowAlert((string)output[ServerConstant.RESPONSE_INFO]);
			return;
		}
		// The RESPONSE_MSG part is turned back into JSON and read into LoginInfo, so user_info and
		// access_token must be present for the lines below.
		var loginInfo = JsonConvert.DeserializeObject<LoginInfo>(JsonConvert.SerializeObject(output[ServerConstant.RESPONSE_MSG]));
		ServerAPIManager.Instance.userID = loginInfo.user_info.user_id;
		ServerAPIManager.Instance.userName = loginInfo.user_info.name;
		ServerAPIManager.Instance.emailId = loginInfo.user_info.email_id;
		ServerAPIManager.Instance.accessToken = loginInfo.access_token;
		// The e-mail is kept only in ServerAPIManager; PlayerPrefs gets the id, name and token.
		PlayerPrefs.SetInt("userID", loginInfo.user_info.user_id);
		PlayerPrefs.SetString("userName", loginInfo.user_info.name);
		PlayerPrefs.SetString("accessToken", loginInfo.access_token);
		Debug.Log(LOGIN_SUCCESS);
		SceneManager.LoadScene("MainMenu");
	}

	private class LoginInfo
	{
		public SeralizedClassServer.UserInfo user_info { get; set; }
		public string access_token { get; set; }
	}

}
