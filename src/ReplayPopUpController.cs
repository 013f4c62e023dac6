/*
 * Runs a replay pop-up whose buttons start a first or last 100 metres replay through
 * RecordManager. They show a spinning loading icon until the replay starts, and the pop-up reopens
 * when the replay ends.
 */
using System.Collections;
using System.Collections.Generic;
using SportsSimulation.Common;
using UnityEngine;

public class ReplayPopUpController : MonoBehaviour {
  public GameObject popUpPanel;
  public GameObject stopReplayButton;
  public GameObject uiCanvas;
  public GameObject loadingScreen;
  public GameObject loadingScreenIcon;
  void Awake() {
    // OnEnable doubles as the replay-ended handler, hiding the stop button and showing the pop-up
    // again.
    RecordManager.Instance.OnReplayEnded += OnEnable;
    RecordManager.Instance.OnReplayStarted += HideLoadingScreen;
  }
  void OnEnable() {
    stopReplayButton.gameObject.SetActive(false);
    popUpPanel.SetActive(true);
  }
  public void ShowFirst100MetresReplay() {
    stopReplayButton.gameObject.SetActive(true);
    popUpPanel.SetActive(false);
    RecordManager.Instance.PlayRecordingFirst100Metres();
    loadingScreen.gameObject.SetActive(true);
    StartCoroutine(RotateLoadingIcon());
  }
  public void ShowLast100MetresReplay() {
    stopReplayButton.gameObject.SetActive(true);
    popUpPanel.SetActive(false);
    RecordManager.Instance.PlayRecordingLast100Metres();
    loadingScreen.gameObject.SetActive(true);
    StartCoroutine(RotateLoadingIcon());
  }
  public void CancelButtonClicked() {
    // Drops the newest entry from the back-button screen list, then hides this panel and shows the
    // main UI canvas.
    BackBtnController.Instance.screenHolder.Remove(BackBtnController.Instance.screenHolder[BackBtnController.Instance.screenHolder.Count - 1]);
    gameObject.SetActive(false);
    uiCanvas.SetActive(true);
  }
  public void StopReplayButtonClicked() {
    RecordManager.Instance.StopReplay();
  }
  void HideLoadingScreen() {
    loadingScreen.gameObject.SetActive(false);
  }
  IEnumerator RotateLoadingIcon() {
    // Waits for the end of the frame and resets the icon's rotation. It then turns the icon -60
    // degrees about z per second of fixed steps until HideLoadingScreen deactivates the loading
    // screen.
    yield return new WaitForEndOfFrame();
    loadingScreenIcon.transform.eulerAngles = Vector3.zero;
    while (loadingScreen.activeSelf) {
      loadingScreenIcon.transform.Rotate(Vector3.forward * -60 * Time.fixedDeltaTime);
      yield return new WaitForFixedUpdate();
    }
  }
}
