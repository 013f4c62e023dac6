/*
 * Unity component that forwards tournament leave requests to a TournamentUnRegisterHanduler
 * created in Start. TournamentRegisterApiCall turns the loading icon on and sends an unregister,
 * while TournamentQuit sends a quit without turning it on. Both share one handler and one response
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Newtonsoft.Json;
using FitnessRun.UI;
using FitnessRun;

public class TournamentUnRegisterController : MonoBehaviour
{
    public TournamentUnRegisterHanduler mTournamentRegisterHanduler;

    // Start is called before the first frame update
    void Start()
    {
        mTournamentRegisterHanduler = new TournamentUnRegisterHanduler();
    }

    public void TournamentRegisterApiCall(int id)
    {
        UIManager.Instance.mainMenuController.loadingIcon.SetActive(true);
        mTournamentRegisterHanduler.TOURNAMENT_UNREGISTER(this,id);
    }

    public void UNRegistrationDone()
    {
    }

    public void TournamentQuit(int id)
    {
        mTournamentRegisterHanduler.TOURNAMENT_QUIT(this,id);
    }
}
