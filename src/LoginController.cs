using UnityEngine;
using UnityEngine.SceneManagement;
using FitnessRun;
using FitnessRun.UI;
using Facebook.Unity;
public class LoginController : MonoBehaviour
{
	/// <summary>
	/// These are user-facing message texts. Changing a string changes what the player sees.
	/// </summary>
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
	
		// Only the first LoginController to start becomes Instance. Later ones leave it unchanged.
		if (Instance == null) {
			Instance = this;
		}
	}


}
