// The start (not Unity): builds the older screens' message level "Message" (GPS wait, disclaimer, exit), as the scene would hold it.
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRunPlayer
{
    public static class OldMessage
    {
        /// <summary>MessageHandler shows the objects of its mode; the GPS object runs the pipeline it waits for.</summary>
        public static void Build()
        {
            GameObject canvas = OldScene.Canvas();
            OldScene.Add<Image>("Exclamation", canvas);
            OldScene.Text("MessageText", canvas, "Please enable the GPS of your phone.");
            OldScene.Button("IAgreeButton", canvas, "I agree");
            OldScene.Text("DisclaimerText", canvas, "You run at your own risk; watch the traffic.");
            OldScene.Button("ExitYesButton", canvas, "Yes");
            OldScene.Button("ExitNoButton", canvas, "No");
            OldScene.Text("ExitText", canvas, "Do you want to exit?");
            OldScene.Add<MessageHandler>("MessageHandler", canvas);
            OldTrack.Gps(canvas);
            canvas.SetActive(true);
        }
    }
}
