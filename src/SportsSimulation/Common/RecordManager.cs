/*
 * Records every race participant's position and rotation once per frame while the race runs, and
 * plays a stretch of that recording back by moving the same objects. Update fills states (one per
 * runner, each with its own frame list) and playerDistances (the local runner's z per frame) in
 * step, so one frame number indexes both. The two Play methods turn a 100 m span of
 * playerDistances into a frame range, the Replay coroutine shows it one frame at a time, and
 * StopReplay ends it by restoring the last recorded frame. Nothing is recorded while replay is
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FitnessRun.GamePlay;
using UnityEngine;

namespace SportsSimulation.Common
{
    /// <summary>
    /// Records the race objects and replays the first or last 100 m.
    /// </summary>
    public class RecordManager : MonoBehaviour
    {
        const float ReplayMeters = 100f;

        public static RecordManager Instance;
        public event Action OnReplayEnded;
        public event Action OnReplayStarted;

        /// <summary>
        /// One entry per runner seen, added the first frame it appears in the participants list, so
        /// a runner that joins later starts its frame list at a higher frame number.
        /// </summary>
        readonly List<RecordSavedState> states = new List<RecordSavedState>();
        /// <summary>
        /// The local runner's distance in each recorded frame.
        /// </summary>
        readonly List<float> playerDistances = new List<float>();
        /// <summary>
        /// Non-null from Play until StopReplay; Update records nothing meanwhile, and StopReplay
        /// uses it to run its ending only once.
        /// </summary>
        Coroutine replay;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// While the race runs, keeps each runner's transform once per frame.
        /// </summary>
        void Update()
        {
            GameObject player = RaceParticipants.GetInstance().playerObject;
            if (replay != null || player == null || GameStateManager.gameState != GameStateManager.GameState.Running)
            {
                return;
            }
            foreach (GameObject runner in RaceParticipants.GetInstance().participants)
            {
                if (runner != null && !states.Exists(s => s.gameObject == runner))
                {
                    states.Add(new RecordSavedState(runner, null, false));
                }
            }
            foreach (RecordSavedState state in states)
            {
                if (state.gameObject != null)
                {
                    // frame is the index this frame gets in playerDistances, added just below;
                    // Show subtracts the runner's first recorded frame from it.
                    state.recordDataList.Add(new RecordObject { frame = playerDistances.Count, position = state.gameObject.transform.position, rotation = state.gameObject.transform.rotation });
                }
            }
            playerDistances.Add(player.transform.position.z);
        }

        public void PlayRecordingFirst100Metres()
        {
            // Throws on an empty recording. E.g. z values 0, 40, 80, 101, 130 give end 3, so
            // frames 0 to 3 play; if the runner never got 100 m past the start, everything
            // recorded plays.
            int end = playerDistances.FindIndex(d => d >= playerDistances[0] + ReplayMeters);
            Play(0, end < 0 ? playerDistances.Count - 1 : end);
        }

        public void PlayRecordingLast100Metres()
        {
            float last = playerDistances[playerDistances.Count - 1];
            // The last frame itself meets the test, so the start is never -1. E.g. a last z of 250
            // plays from the first frame at z 150 or more.
            Play(playerDistances.FindIndex(d => d >= last - ReplayMeters), playerDistances.Count - 1);
        }

        /// <summary>
        /// Ends a replay, putting the runners back where the race left them.
        /// </summary>
        public void StopReplay()
        {
            if (replay == null)
            {
                return;
            }
            StopCoroutine(replay);
            replay = null;
            // Puts each runner back at its latest recorded pose.
            Show(playerDistances.Count - 1);
            if (OnReplayEnded != null) OnReplayEnded();
        }

        void Play(int from, int to)
        {
            // A replay already running is ended, raising OnReplayEnded, before the new one starts.
            StopReplay();
            replay = StartCoroutine(Replay(from, to));
        }

        IEnumerator Replay(int from, int to)
        {
            // Waits one frame, so replay is already assigned when the start event fires.
            yield return null;
            if (OnReplayStarted != null) OnReplayStarted();
            for (int frame = from; frame <= to; frame++)
            {
                Show(frame);
                yield return null;
            }
            StopReplay();
        }

        void Show(int frame)
        {
            foreach (RecordSavedState state in states)
            {
                // Maps the shared frame to this runner's list: a runner first recorded at frame 5
                // shows entry 3 for frame 8, and is left where it is for frames before 5 or past
                // its last entry.
                int index = state.recordDataList.Count == 0 ? -1 : frame - state.recordDataList[0].frame;
                if (state.gameObject != null && index >= 0 && index < state.recordDataList.Count)
                {
                    state.gameObject.transform.position = state.recordDataList[index].position;
                    state.gameObject.transform.rotation = state.recordDataList[index].rotation;
                }
            }
        }
    }

    /// <summary>
    /// One recorded frame of an object: its position and rotation.
    /// </summary>
    public class RecordObject
    {
        public int frame;
        public Vector3 position;
        public Quaternion rotation;
    }
}
