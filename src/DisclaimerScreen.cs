/*
 * Gates the app behind a disclaimer: agreeing hides it and shows the login panel, disagreeing
 * quits the app, and two buttons open the terms and privacy pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class DisclaimerScreen : MonoBehaviour
{

    public GameObject loginPanel;

    void Start()
    {
        // Initializes a third-party SDK with its key and app id when the screen starts.
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
    }

    public void OnClickTermsAndUse()
    {
        Application.OpenURL("https://www.runningapp.example/terms-of-use.html");
    }

    public void OnClickPrivacyPolicy()
    {
        Application.OpenURL("https://www.runningapp.example/privacy-policy.html");
    }

    public void OnClickAgreeButton()
    {
        gameObject.SetActive(false);
        loginPanel.SetActive(true);        
    }

    public void OnClickDisagreeButton()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
