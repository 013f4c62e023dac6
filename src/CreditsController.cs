/*
 * Handles the credits screen: closing it drops it from the back-button list, hides it and brings
 * back the settings panel and its text; two buttons open external web pages in the browser.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour
{
    public GameObject settingsPanel;
    public GameObject settingsText;

    public void CloseCreditsScreen()
    {
        BackBtnController.Instance.screenHolder.Remove(gameObject);
        gameObject.SetActive(false);
        settingsPanel.SetActive(true);
        settingsText.SetActive(true);
    }

    public void OpenLRSWebsite()
    {
        Application.OpenURL("https://www.runningapp.example/");
    }
    public void OpenTermsAndCondition()
    {
        Application.OpenURL("http://www.runningapp.example/terms-of-use.html");
    }
}
