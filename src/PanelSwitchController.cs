using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Login scene: shows one of its panels ("Login", "SignIn", "SignUp") at a time and keeps the shown
/// ones on BackBtnController's stack under their names, which Escape switches on.
/// </summary>
public class PanelSwitchController : MonoBehaviour
{
    public static PanelSwitchController instance;
    public List<GameObject> panelList;
    public GameObject alertPanel;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The login landing is the bottom of the stack: Escape there asks to quit.
        BackBtnController.Instance.screenHolder.Add(panelList.Find(panel => panel.name == "Login"));
    }

    public void ShowPanel(string panelName)
    {
        foreach (GameObject panel in panelList)
        {
            panel.SetActive(panel.name == panelName);
        }
        BackBtnController.Instance.screenHolder.Add(panelList.Find(panel => panel.name == panelName));
    }

    /// <summary>
    /// Takes the panel off the stack and shows the panel under it again.
    /// </summary>
    public void ClosePanel(GameObject panel)
    {
        List<GameObject> stack = BackBtnController.Instance.screenHolder;
        stack.Remove(panel);
        panel.SetActive(false);
        if (stack.Count > 0 && panelList.Contains(stack[stack.Count - 1]))
        {
            stack[stack.Count - 1].SetActive(true);
        }
    }
}
