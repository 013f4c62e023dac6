/*
 * Starts the share upload from a scene object. Each call builds a new handler that is linked back
 * to this component, and the handler later reads obj to open the share feed.
 */
using UnityEngine;

public class FbShare_UploadController : MonoBehaviour {

    
    public GameObject loadingPanel; 
    public InteractionScreen obj;
    [HideInInspector]
    public FbShare_UploadHandler handler;
   
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void CallFbShareApi() 
    {
        handler = new FbShare_UploadHandler();
        handler.controller = this;
        handler.UploadFbShare(this);
        
        
    }

    public void CloseLoadingPanel()
    {
        loadingPanel.SetActive(false);
       
    }

   
}
