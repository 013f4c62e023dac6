/*
 * Wires the sign-in panel's buttons. Sign-in passes the typed e-mail and password to
 * LoginController with ServerResponseForLogin as the callback; that callback logs an analytics
 * event only on a successful response, then hands every response, failed ones included, to
 * LoginController.OnLoginResponse. The forgot-password popup is shown and added to
 * BackBtnController's screenHolder together, and closing it removes it from that list before
 * hiding it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "SignIn" panel: signs in with e-mail and password (user.login) and opens and closes the
/// forgot-password popup.
/// </summary>
public class UserLogin : MonoBehaviour
{
    public InputField emailInput;
    public InputField passwordInput;
    public GameObject forgotPassword;

    public void OnSignInButtonClicked()
    {
        LoginController.Instance.SendLogin(this, ServerConstant.USER_LOGIN, emailInput.text, passwordInput.text, ServerResponseForLogin);
    }

    void ServerResponseForLogin(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null && responseCode == ServerConstant.STATUS_SUCCESS)
        {
            AnalyticsController.Instance().EmailLoginEvent();
        }
        LoginController.Instance.OnLoginResponse(output, text, error, responseCode, inCustomData);
    }

    public void OpenForgotPopUpPanel()
    {
        forgotPassword.SetActive(true);
        BackBtnController.Instance.screenHolder.Add(forgotPassword);
    }

    public void CloseForgotPopUpPanel()
    {
        BackBtnController.Instance.screenHolder.Remove(forgotPassword);
        forgotPassword.SetActive(false);
    }

    public void OnBackButtonClicked()
    {
        PanelSwitchController.instance.ClosePanel(gameObject);
    }
}
