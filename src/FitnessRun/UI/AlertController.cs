/*
 * Shows an alert and registers it on the back-button screen stack; on OK it removes the alert from
 * that stack, hides it and runs the optional callback stored by Initialize. The disqualification
 * handler stops stadium and game audio, marks the game over and not rejoining, leaves the Photon
 * room and lobby, disconnects, then shows the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRun.UI
{
    public class AlertController : MonoBehaviour
    {
        public Text alertText;
        
        public delegate void OkButton();
        public OkButton OnOkButton;
        
        /// <summary>
        /// Call this before OnOkButtonClicked so the same object is on the screen stack; each call
        /// replaces any earlier callback, and passing null clears it.
        /// </summary>
        public void Initialize(OkButton OnOkButton = null)
        {
            BackBtnController.Instance.screenHolder.Add(gameObject);
            
            gameObject.SetActive(true);
            this.OnOkButton = OnOkButton;
        }
        
        public void OnOkButtonClicked()
        {
            BackBtnController.Instance.screenHolder.Remove(gameObject);
            
            gameObject.SetActive(false);
            
            // The callback is optional, so a null check guards the call.
            if (OnOkButton != null)
            {
                OnOkButton();
            }
        }

		public void OnDisqualifiedCalled()
		{
			GenericAudioManager.Instance().StopAudioClip(GenericAudioManager.Instance().stadium);
			GenericAudioManager.Instance().GameStopAudioClip();
			Singleton<SingletonManager>.Instance.isGameOver = true;
			iOSRemoteNotification.OutRace();
			Singleton<SingletonManager>.Instance.isRejoining = false;
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.LeaveLobby();
			PhotonNetwork.Disconnect();

			GenericAudioManager.Instance().StopAudioClip(GenericAudioManager.Instance().stadium);
			GenericAudioManager.Instance().GameStopAudioClip();
			GameUIController.Instance.loadingScene.SetActive(true);
		}
    }
}
