using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "SignUp" panel: registers with e-mail and password (user.register) and signs in; the first
/// login set-up of the main menu then runs (PlayerPrefs firstLogin = 1).
/// </summary>
public class UserSignUp : MonoBehaviour
{
    public InputField emailInput;
    public InputField passwordInput;

    public void OnSignUpButtonClicked()
    {
        LoginController.Instance.SendLogin(this, ServerConstant.USER_REGISTER, emailInput.text, passwordInput.text, ServerResponseForRegister);
    }

    void ServerResponseForRegister(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null && responseCode == ServerConstant.STATUS_SUCCESS)
        {
            PlayerPrefs.SetInt("firstLogin", 1);
            AnalyticsController.Instance().EmailRegistrationEvent();
        }
        LoginController.Instance.OnLoginResponse(output, text, error, responseCode, inCustomData);
    }

    public void OnBackButtonClicked()
    {
        PanelSwitchController.instance.ClosePanel(gameObject);
    }
}
