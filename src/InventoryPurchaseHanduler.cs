/*
 * Sends one inventory purchase at a time and applies its result. Both request methods copy the
 * controller's default-colour state into check and pick a purchaseType before sending. The
 * response callback uses these to deduct coins and tells the customization screen which purchase
 * succeeded. It then refreshes the user's inventory list. Every reply path resets purchaseType to
 * 0 and isPurchasing to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FitnessRun;
using static SeralizedClassServer;
using Newtonsoft.Json;
using UnityEngine;
using Facebook.MiniJSON;
using FitnessRun.UI;

public class InventoryPurchaseHanduler
{
	public InventoryPurchaseController controller;
	int partValue;
	int purchaseType;
	/// <summary>
	/// Copy of controller.defaulPartPurchased taken at send time; a value of 0 means no coins are
	/// deducted on success.
	/// </summary>
	int check;
	public bool isPurchasing;

	//for accesing purchase api
	public void InventoryPurchase (InventoryPurchaseController instance,int inventory_id,int value)
	{
		check = controller.defaulPartPurchased;
		// Plain part purchases are always type 1.
		purchaseType = 1;
		//save the purchase value
		partValue = value;
		FitnessApi mFitnessApi = new FitnessApi (ServerConstant.INVENTORY_PURCHASE, ServerResponseForInventoryPurchase); 
		mFitnessApi.param ("inventory_id", inventory_id);

		mFitnessApi.get (instance);
	}

	//Purchase body colors
	public void InventoryColorPurchase(InventoryPurchaseController instance, int inventory_id, int value, string colorName)
	{
		check = controller.defaulPartPurchased;
		// A check of 1 gives type 2 and a check of 2 gives type 1. Any other value leaves
		// purchaseType as it was, which is 0 after any earlier reply.
		if(check == 1)
		{
            purchaseType = 2;
		}
		else if(check == 2)
		{
			purchaseType = 1;
		}
		
		partValue = value;

        
		FitnessApi mFitnessApi = new FitnessApi(ServerConstant.INVENTORY_PURCHASE, ServerResponseForInventoryPurchase);
        mFitnessApi.param("inventory_id", inventory_id);
		mFitnessApi.param("color", colorName);

        mFitnessApi.get(instance);
    }

	//Server Response For inventory purchase
	private void ServerResponseForInventoryPurchase (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		if (output != null) {
			// Message Fetching
			var responseMsg = (string)output [ServerConstant.RESPONSE_INFO];
			switch (responseCode) {
			case ServerConstant.STATUS_SUCCESS:
				// Coins are deducted only when check is non-zero and the player holds at least one
				// coin.
				if (check != 0 && SingletonManager.Instance.coinCount > 0) {

					// The deduction is applied only if the balance stays non-negative. With 500
					// coins and a value of 120, the balance becomes 380. With a value of 600 the
					// result is -100, so coins stay at 500 and the label still shows 500.
					int continueValue = SingletonManager.Instance.coinCount - Convert.ToInt32 (partValue);
					if (continueValue >= 0) {
						SingletonManager.Instance.SetCoin (continueValue);
					}
					//decrement coin based on purchase value
					UIManager.Instance.mainMenuController.setCoinValue.text = SingletonManager.Instance.coinCount.ToString ();
				}
				//deactive loading icon
				BackBtnController.Instance.screenHolder.Remove (UIManager.Instance.mainMenuController.loadingIcon);

				// purchaseType is read here, before it is reset to 0 at the end of this callback.
				controller.mCharacterCustomizationController.PurchaseSuccess (purchaseType);
				//for inventory entry in local
				controller.mInventoryUserListController.CallUserListApi ();
				break;
			//Network Error
			case ServerConstant.RESPONSE_CODE_NETWORK_CONNECTIVITY_TIMEOUT:
				BackBtnController.Instance.screenHolder.Remove (UIManager.Instance.mainMenuController.loadingIcon);
				UIManager.Instance.mainMenuController.loadingIcon.SetActive (false);
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = "Network Error! Please try again";
				break;
			default:
				BackBtnController.Instance.screenHolder.Remove (UIManager.Instance.mainMenuController.loadingIcon);
				UIManager.Instance.mainMenuController.loadingIcon.SetActive (false);
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
				UIManager.Instance.mainMenuController.AlertPop.transform.GetComponent<AlertController> ().alertText.text = " Purchase Failed";
				break;
			}
		} else {
			BackBtnController.Instance.screenHolder.Remove (UIManager.Instance.mainMenuController.loadingIcon);
			UIManager.Instance.mainMenuController.loadingIcon.SetActive (false);
			UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
			UIManager.Instance.mainMenuController.AlertPop.transform.GetComponent<AlertController> ().alertText.text = "Network Error! Please try again";
			Debug.Log ("WWW Error from Server: " + MiniJSON.Json.Serialize (output) + " " + text);

		}
		// Reached on every path, so a failed or timed-out purchase also unblocks the next Purchase
		// or ColorPurchase call.
		purchaseType = 0;
		isPurchasing = false;

	}
		

	//Method for deserializeobject from string
	string GetResponseMessage (string serverResponse)
	{
		IDictionary serverMessage = (IDictionary)Facebook.MiniJSON.Json.Deserialize (serverResponse);
		string responseItem = JsonConvert.SerializeObject (serverMessage [ServerConstant.RESPONSE_MSG]);
		return responseItem;
	}

}
