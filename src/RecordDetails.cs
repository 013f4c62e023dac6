using UnityEngine;
using System;
using static SeralizedClassServer;
using Facebook.MiniJSON;
using Newtonsoft.Json.Linq;

public class RecordDetails : MonoBehaviour {

    public event Action<RecordDetails> Clicked;
    public UnityEngine.UI.Text Name;
 
	// Use this for initialization
	void Start () {
        
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Onclick()
    {
        // The null check skips the call when nothing has subscribed to Clicked.
        if (Clicked != null)
            Clicked(this);
 
    }
   
}
