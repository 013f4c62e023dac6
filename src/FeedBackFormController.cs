/*
 * Sends a feedback message from the UI. Each call creates a new handler, which issues the request
 * with this component as its owner.
 */
using Facebook.MiniJSON;
using Newtonsoft.Json.Linq;
using UnityEngine;
using FitnessRun;
using static SeralizedClassServer;

public class FeedBackFormController : MonoBehaviour
{

    private FeedBackFormHandler mFeedBackFormHandler;
   
    [HideInInspector]
    public FeedBackFormHandler handler;

    public void CallFeedBackSend(string message)
    {
        mFeedBackFormHandler = new FeedBackFormHandler();
        mFeedBackFormHandler.SendFeedBackMessage(this,message);
    }

  
}
