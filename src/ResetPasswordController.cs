/*
 * Sends a password-reset request for an email address and, when asked, hides the login screen's
 * forgot-password panel.
 */
using UnityEngine;
using FitnessRun.UI;
using UnityEngine.UI;

public class ResetPasswordController : MonoBehaviour 
{
	public void ResetPassword (string email_id)
	{
		ResetPasswordHanduler handler = new ResetPasswordHanduler ();
		handler.ResetPasswordApiCall (this,email_id);
	}

	//Method to disable forgot panel
	public void DisableForgotPanel ()
	{
		gameObject.transform.GetComponent<UserLogin> ().forgotPassword.SetActive (false);
	}
}
