namespace Assets.Scripts.Gps
{
    /// <summary>
    /// A struct, so assignments copy it. SetData updates static fields in place.
    /// </summary>
    public struct GpsData
    {
        // This structure will be used by the GPS filter to collect 
        // information from the Unity GPS service. It can also be passed
        // to derived classes for specialized usage.
        //
        // No units conversion is necessary.

        // Latitude in degrees
        public double Latitude;

        // Longitude in degrees
        public double Longitude;

        // Altitude in meters above the sea level
        public double Altitude;

        // Horizontal accuracy in meters
        public double HorizontalAccuracy;

        // Vertical accuracy in meters
        public double VerticalAccuracy;

        // Timestamp (seconds since 1970)
        public double Timestamp;

        /// <summary>
        /// Copies every field, including Timestamp, which the time filter uses to detect a new fix.
        /// </summary>
        public void SetData(GpsData gpsData)
        {
            Latitude = gpsData.Latitude;
            Longitude = gpsData.Longitude;
            Altitude = gpsData.Altitude;
            HorizontalAccuracy = gpsData.HorizontalAccuracy;
            VerticalAccuracy = gpsData.VerticalAccuracy;
            Timestamp = gpsData.Timestamp;
        }
    }
}
