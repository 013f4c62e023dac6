using System;

namespace SportsSimulation.Common
{
    /// <summary>
    /// Records the race objects and replays the first or last 100 m.
    /// </summary>
    public class RecordManager
    {
        public static RecordManager Instance;
        public event Action OnReplayEnded;
        public event Action OnReplayStarted;

        public void PlayRecordingFirst100Metres()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public void PlayRecordingLast100Metres()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public void StopReplay()
        {
            throw new System.NotImplementedException("issue 3");
        }
    }

    public class RecordObject
    {
    }
}
