using UnityEngine;
using UnityEngine.UI;
using MiniJSON;






public class UserUpdateApiCallsHanduler : MonoBehaviour
{




	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
