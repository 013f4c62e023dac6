using Assets.Scripts.Entities;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Glue of the GPS pipeline: turns the filter's accepted fixes into distance and speed.
    /// </summary>
    public static class LocationService
    {
        public static Timer CoordinateAge = new Timer();

        public static bool LocationReady
        {
            get { throw new System.NotImplementedException("issue 3"); }
        }

        public static void Update()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public static void Reset()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public static void Stop()
        {
            throw new System.NotImplementedException("issue 3");
        }
    }
}
