/*
 * Takes a snapshot of five layout values of a RectTransform in the constructor and writes them
 * back with CopyTo, so a caller can put the same layout back on that transform or another. It
 * keeps no reference to the source transform.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Size, anchors and position of a RectTransform, taken before reparenting and written back after.
    /// </summary>
    public class RectTransformInfo
    {
        /// <summary>
        /// Vector2 is a struct, so the snapshot does not change when the transform changes later.
        /// </summary>
        private readonly Vector2 anchorMin, anchorMax, pivot, sizeDelta, anchoredPosition;

        public RectTransformInfo(RectTransform rectTransform)
        {
            anchorMin = rectTransform.anchorMin;
            anchorMax = rectTransform.anchorMax;
            pivot = rectTransform.pivot;
            sizeDelta = rectTransform.sizeDelta;
            anchoredPosition = rectTransform.anchoredPosition;
        }

        public void CopyTo(RectTransform rectTransform)
        {
            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;
            rectTransform.pivot = pivot;
            rectTransform.sizeDelta = sizeDelta;
            rectTransform.anchoredPosition = anchoredPosition;
        }
    }
}
