/*
 * Holds the character-customization screen reference and starts the inventory master-list request,
 * creating a fresh handler on each call.
 */
using UnityEngine;
using FitnessRun.UI;
using Newtonsoft.Json;
using static SeralizedClassServer;
using Facebook.MiniJSON;
using FitnessRun;

public class InventoryGetMasterListController : MonoBehaviour {

	public InventoryGetMasterListHanduler handuler;
	public CharacterCustomizationController mCharacterCustomizationController;

	// Use this for initialization
	void Start () {

	}

	public void CallInventoryGetMasterList()
	{
		handuler = new InventoryGetMasterListHanduler ();

		handuler.InventoryGetMasterList (this);
	}

}
