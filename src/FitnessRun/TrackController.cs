/*
 * Whenever enabled, moves the end-of-track transform to SingletonManager's trackSelected along z,
 * keeping its x and y.
 */
using UnityEngine;

namespace FitnessRun
{
    public class TrackController : MonoBehaviour
    {
        public Transform endTrackTransfrom;
        public float endPoint;
        private void OnEnable()
        {
            endPoint = SingletonManager.Instance.trackSelected;
            endTrackTransfrom.position = new Vector3(endTrackTransfrom.position.x, endTrackTransfrom.position.y, endPoint);
        }
    }
}
