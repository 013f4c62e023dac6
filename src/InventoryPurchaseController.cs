/*
 * Starts part and colour purchases through one InventoryPurchaseHanduler, recording the purchased
 * item and the colour state on itself for the handler to read.
 */
using UnityEngine.UI;
using FitnessRun.UI;
using UnityEngine;
using static SeralizedClassServer;
using Facebook.MiniJSON;

public class InventoryPurchaseController : MonoBehaviour
{
	public InventoryUserListController mInventoryUserListController;
	public CharacterCustomizationController mCharacterCustomizationController;
	public InventoryPurchaseHanduler handuler;
	public int inventory_id;
	public int defaulPartPurchased;

	//Initial creation
	private void Start ()
	{
		//Create Instance
		handuler = new InventoryPurchaseHanduler ();
		handuler.controller = this;
    }

	//Purchase parts
	public void Purchase(int inventory_id, int value, int defaultColorState)
	{
		defaulPartPurchased = defaultColorState;
		this.inventory_id = inventory_id;
		// Purchase can run before Start, so the handler is created on demand. controller is set
		// again because InventoryPurchase reads controller.defaulPartPurchased before sending.
		if(handuler == null)
		{
            handuler = new InventoryPurchaseHanduler();
        }
		handuler.controller = this;
		// While a purchase is pending, the call is dropped. The handler clears isPurchasing once
		// its reply, success or failure, has been handled.
		if (!handuler.isPurchasing) {
			handuler.InventoryPurchase (this,inventory_id,value);
			handuler.isPurchasing = true;
		}

    }
		
	//Purchase body colors
	public void ColorPurchase(int inventory_id, int value, string colorName, int defaultColorState)
	{
		defaulPartPurchased = defaultColorState;
		this.inventory_id = inventory_id;
		if(handuler == null)
		{
            handuler = new InventoryPurchaseHanduler();
        }
		handuler.controller = this;
		if(!handuler.isPurchasing)
		{
			handuler.InventoryColorPurchase (this, inventory_id,value,colorName);
			handuler.isPurchasing = true;
		}
	}
}
