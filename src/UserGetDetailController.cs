/*
 * Unity component that starts the user detail request: each call creates a fresh
 * UserGetDetailHandler and sends the request with this component as its owner.
 * CallUserGetDetailApi also sets the handler's controller field; CallUserGetDetail does not.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;
using Facebook.Unity;
using Facebook.MiniJSON;
using Newtonsoft.Json;
using Firebase;


using FitnessRun.UI;
using FitnessRun;

public class UserGetDetailController : MonoBehaviour
{
    public UpdatePlayerCustomDetails customDetailsObj;
    [HideInInspector]
    public UserGetDetailHandler handler;

    void Start()
    {
    }

    public void CallUserGetDetailApi()
    {
        handler = new UserGetDetailHandler();
        handler.controller = this;
        handler.GetUserDetailList(this);
    }

    public void CallUserGetDetail()
    {
        handler = new UserGetDetailHandler();
        handler.GetUserDetailList(this);
    }


}
