/*
 * Forwards a pointer click on this UI element to the customisation panel's OnClickPurchase with
 * the arguments 2 and null, then logs a debug line.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using FitnessRun.UI;

public class OnClickPurchase : MonoBehaviour, IPointerClickHandler {

	public OnClickPurchase() {

	}

	public void OnPointerClick (PointerEventData eventData) {
         
         UIManager.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().OnClickPurchase(2, null);

         Debug.Log("check - 2");
	}
}
