using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On BackBtnController.feedbackPanel: the like panel asks whether the player enjoys the game; "no"
/// opens the reply panel, whose text is sent with the FeedBackFormController beside it.
/// </summary>
public class FeedbackSystem : MonoBehaviour
{
    public InputField replyText;

    public void OnDislikeButtonClicked()
    {
        BackBtnController.Instance.feedbackLikePanel.SetActive(false);
        BackBtnController.Instance.feedbackReplyPanel.SetActive(true);
    }

    public void OnSendButtonClicked()
    {
        GetComponent<FeedBackFormController>().CallFeedBackSend(replyText.text);
        CloseFeedbackPanel();
    }

    public void CloseFeedbackPanel()
    {
        BackBtnController.Instance.screenHolder.Remove(BackBtnController.Instance.feedbackLikePanel);
        gameObject.SetActive(false);
    }
}
