/*
 * Fetches the signed-in user's details with the stored user id and access token, and copies the
 * answer into SingletonManager: user info, gender, male and female character customization lists
 * and the coin count. On success it also updates the main menu coin text and adds to apiCount,
 * which, together with the firstLogin preference, decides when first-login data is reset. Whatever
 * the outcome, the callback ends by dispatching a USER_GETDETAIL event.
 */
using FitnessRun;
using FitnessRun.UI;
using Newtonsoft.Json;
using System.Collections;
using UnityEngine;

public class UserGetDetailHandler
{
    public UserGetDetailController controller;

    public UserGetDetailHandler()
    {
    }

    public void GetUserDetailList(UserGetDetailController instance)
    {
        FitnessApi _api = new FitnessApi(ServerConstant.USER_GETDETAIL, ServerResponseForGetUserDetailList);
        _api.param("userId", ServerAPIManager.Instance.userID);
        _api.param("accessToken", ServerAPIManager.Instance.accessToken);

        _api.get(instance);
    }

    private void ServerResponseForGetUserDetailList(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null)
        {
            var responseInfo = (string)output["responseInfo"];

            switch (responseCode)
            {
                case ServerConstant.STATUS_SUCCESS:
                    {
                        // apiCount lives on the shared main menu controller; this success adds one
                        // to it.
                        UIManager.Instance.mainMenuController.apiCount++;
                        UIManager.Instance.mainMenuController.loadingIcon.SetActive(false);

                        SingletonManager.Instance.mUserInfo = new SeralizedClassServer.UserInfoMsg();
                        SingletonManager.Instance.mUserInfo = JsonConvert.DeserializeObject<SeralizedClassServer.UserInfoMsg>(GetResponseMessage(text));
                        SingletonManager.Instance.gender = SingletonManager.Instance.mUserInfo.user_info.gender;
                        // An empty customization list is created first, so the male and female
                        // lists are taken from it when the user has no character_customization;
                        // otherwise the customization's ToString text is deserialized in its
                        // place.
                        SingletonManager.Instance.mGenderCharacterCustomList = new SeralizedClassServer.GenderCharacterCustomList();
                        if (SingletonManager.Instance.mUserInfo.user_info.character_customization != null)
                        {
                            SingletonManager.Instance.mGenderCharacterCustomList = JsonConvert.DeserializeObject<SeralizedClassServer.GenderCharacterCustomList>(SingletonManager.Instance.mUserInfo.user_info.character_customization.ToString());
                        }
                        SingletonManager.Instance.mMaleCharacterCustomList = SingletonManager.Instance.mGenderCharacterCustomList.male;
                        SingletonManager.Instance.mFemaleCharacterCustomList = SingletonManager.Instance.mGenderCharacterCustomList.female;

                        // SetCoin receives the server's coin_count, and the menu text is refreshed
                        // only when the resulting coinCount is zero or more.
                        SingletonManager.Instance.SetCoin(SingletonManager.Instance.mUserInfo.user_info.coin_count);


                        if (SingletonManager.Instance.coinCount >= 0)
                        {
                            UIManager.Instance.mainMenuController.setCoinValue.text = SingletonManager.Instance.coinCount.ToString();
                        }
                        // Example: with firstLogin stored as 1, a success that brings apiCount
                        // from 2 to 3 resets the count to 0 and runs ResetFirstLoginData; with
                        // apiCount at 2 or 4 nothing happens here.
                        if (PlayerPrefs.GetInt("firstLogin") == 1 && UIManager.Instance.mainMenuController.apiCount == 3)
                        {
                            UIManager.Instance.mainMenuController.apiCount = 0;
                            UIManager.Instance.mainMenuController.ResetFirstLoginData();
                        }
                    }
                    break;
                case 207:
                    break;

                default:
                    break;
            }
        }
        else
        {
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
        }

        // Dispatched after every path, including other codes and a null output, and always with
        // true, so listeners learn the request finished but not whether it succeeded.
        EventManager.GetInstance().DispatchOnAPICallEvent(ServerConstant.USER_GETDETAIL, true);
    }

    private string GetResponseMessage(string serverResponse)
    {
        IDictionary data = (IDictionary)Facebook.MiniJSON.Json.Deserialize(serverResponse);
        return JsonConvert.SerializeObject(data[ServerConstant.RESPONSE_MSG]);
    }
}
