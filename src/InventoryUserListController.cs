/*
 * Starts the user inventory list request, creating a new handler on each call to CallUserListApi.
 */
using UnityEngine;
using FitnessRun;
using static SeralizedClassServer;
using Newtonsoft.Json;

public class InventoryUserListController : MonoBehaviour 
{
	public InventoryUserListHanduler handuler;

	private void Start ()
	{
	}

	public void CallUserListApi ()
	{
		handuler = new InventoryUserListHanduler ();

		handuler.InventoryPurchase (this);
			
	}
}
