/*
 * Unity component that turns on the main menu loading icon and asks its TournamentRegisterHanduler
 * to send the register request for a tournament id. The handler is created in Start, so
 * TournamentRegisterApiCall needs Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Newtonsoft.Json;
using FitnessRun.UI;
using FitnessRun;

public class TournamentRegisterController : MonoBehaviour
{
    public TournamentRegisterHanduler mTournamentRegisterHanduler;

    // Start is called before the first frame update
    void Start()
    {
        mTournamentRegisterHanduler = new TournamentRegisterHanduler();
    }

    public void TournamentRegisterApiCall(int id)
    {
        UIManager.Instance.mainMenuController.loadingIcon.SetActive(true);
        mTournamentRegisterHanduler.TOURNAMENT_REGISTER(this,id);
    }

    public void RegistrationDone()
    {
    }

}
