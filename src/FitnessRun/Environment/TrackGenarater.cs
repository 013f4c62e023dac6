/*
 * Keeps a track segment looping. A coroutine compares, every frame, how far the object named
 * "TrackLoopCheckObject" has moved ahead of this object along z. Once that gap exceeds
 * rayDistance, parentTrack is moved to spwnPoint.
 */
using UnityEngine;
using System.Collections;

namespace FitnessRun.Environment
{
    public class TrackGenarater : MonoBehaviour
    {
        public GameObject trackLooperGameObject;

        public GameObject parentTrack;
        private RaycastHit hit;

        public Transform spwnPoint;
        private float rayDistance = 120;
        public void Start()
        {
            trackLooperGameObject = GameObject.Find("TrackLoopCheckObject");
            StartCoroutine(UpdateTrack());
        }

        IEnumerator UpdateTrack()
        {
            while (true)
            {
                CheckTrackEndPoint();
                yield return 0;
            }
        }
        void CheckTrackEndPoint()
        {

            // For example, with the check object at z 250 and this object at z 100, the distance
            // is 150. That is more than 120, so the parent track is moved to the spawn point.
            float distance = trackLooperGameObject.transform.position.z - transform.position.z;
            if (distance > rayDistance)
            {
                parentTrack.transform.position = spwnPoint.position;
            }
        }
    }
}
