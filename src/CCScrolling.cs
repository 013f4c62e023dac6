/*
 * Repeats a scroll step on the character customization panel once per frame for as long as a
 * pointer is held on this object. OnPointerDown sets the shared isClicked flag and starts the
 * OnClick coroutine, and OnPointerUp clears the flag so the loop exits at its next check. The type
 * string picks which of the four scroll calls runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FitnessRun.UI;

public class CCScrolling : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool isClicked;
    public string type;

    public void OnPointerDown(PointerEventData eventData)
    {
        isClicked = true;
        StartCoroutine(OnClick());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isClicked = false;
    }

    IEnumerator OnClick()
    {
        while (isClicked)
        {
            // A type value that matches no case scrolls nothing, but the loop still runs every
            // frame until release.
            switch (type)
            {
                case "partDown":
                    Singleton<UIManager>.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().ScrollPartsPanelDown();
                    break;
                case "partUp":
                    Singleton<UIManager>.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().ScrollPartsPanelUp();
                    break;
                case "categoryMaleDown":
                // The male and female variants share one call, so the panel's direction is all
                // that matters here.
                case "categoryFemaleDown":
                    Singleton<UIManager>.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().ScrollPartsCategoryPanelDown();
                    break;
                case "categoryMaleUp":
                case "categoryFemaleUp":
                    Singleton<UIManager>.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().ScrollPartsCategoryPanelUp();
                    break;
            }
            // Waiting one frame per pass sets the scroll rate at one step per frame and lets
            // OnPointerUp run at all. Without it the loop would never yield and would block the
            // main thread forever.
            yield return null;
         }
    }
}
