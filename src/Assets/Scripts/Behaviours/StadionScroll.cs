/*
 * Scrolls this object's material texture sideways with elapsed time, at Global.StadionScrollSpeed.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
	public class StadionScroll : MonoBehaviour
	{
		private void Start()
		{

		}

		// Update is called once per frame
		private void Update()
		{
			Vector2 offset = new Vector2(Time.time * Global.StadionScrollSpeed, 0);
			// The offset grows from Time.time, so the scroll position is absolute rather than
			// added to each frame.
			GetComponent<Renderer>().material.mainTextureOffset = offset;
		}
	}
}
