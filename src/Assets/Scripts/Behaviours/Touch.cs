/*
 * Draws a debug label for each active touch, showing its finger id, phase, tap count and screen
 * position.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
	public class Touch : MonoBehaviour
	{
		private void OnGUI()
		{
			foreach (var touch in Input.touches)
			{
				var text = string.Empty;
				text += string.Format("ID: {0}{1}", touch.fingerId, System.Environment.NewLine);
				text += string.Format("Phase: {0}{1}", touch.phase, System.Environment.NewLine);
				text += string.Format("TapCount: {0}{1}", touch.tapCount, System.Environment.NewLine);
				text += string.Format("X: {0}{1}", touch.position.x, System.Environment.NewLine);
				text += string.Format("Y: {0}{1}", touch.position.y, System.Environment.NewLine);

				// Each label is 120 wide and sits 130 times the finger id from the left edge.
				// Finger 2, for example, starts at x = 260, which leaves a 10-pixel gap between
				// labels.
				GUI.Label(new Rect(130 * touch.fingerId, 0, 120, 100), text);
			}
		}
	}
}
