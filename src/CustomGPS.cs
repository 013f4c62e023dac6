using Assets.Scripts;
using Assets.Scripts.Gps;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;
using LocationService = Assets.Scripts.Services.LocationService;

/// <summary>
/// Drives the GPS pipeline once per frame in this order: source, filter, location service, then the
/// game. Each step can be switched off by its own flag, and shouldUpdate stops everything.
/// Exceptions from these steps are logged, so the on-screen text still updates. The text shows the
/// latest coordinates and the user's speed.
/// </summary>
public class CustomGPS : MonoBehaviour
{
    public Text longitude;

    public Text latitude;
    public Text Speedkph;
    public Text Distance;
    public Text Speedms;

    public bool debugLog;

    public bool shouldUpdate;
    public bool shouldUpdateGpsSource;
    public bool shouldUpdateGpsFilter;
    public bool shouldUpdateLocationService;
    public bool shouldUpdateGame;
    public bool shouldUpdateText;

    bool _first = true;
    public bool runInBackgroundValue = true;
    void Awake()
    {
        // Every flag is set to true on Awake, which overrides values set in the inspector.
        shouldUpdate = true;
        shouldUpdateGpsSource = true;
        shouldUpdateGpsFilter = true;
        shouldUpdateGame = true;
        shouldUpdateLocationService = true;
        shouldUpdateText = true;
    }

    void Start()
    {
        // Marks the configuration as loaded and writes it to the log.
        ConfigService.IsConfigLoaded = true;
        ConfigService.DumpConfig();
    }

    public void Stop()
    {
        LocationService.Stop();
    }

    void Update ()
    {
        if(!shouldUpdate)
        {
            return;
        }
        // The order matters: the game reads the location data updated earlier in the same frame.
        try
        {
            if (shouldUpdateGpsSource)
            {
                GpsSource.Update();
            }
            if (shouldUpdateGpsFilter)
            {
                GpsFilter.Update();
            }
            if (shouldUpdateLocationService)
            {
                LocationService.Update();
            }
            if (shouldUpdateGame)
            {
                Global.Game.Update();
            }
        }
        catch (System.Exception ex)
        {
            Log.Error("Exception: [" + ex + "]");
        }


        if (!shouldUpdateText)
        {
            return;
        }

        Global.LogToScreen();

        longitude.text = GpsSource.LastData.Longitude.ToString();
        latitude.text = GpsSource.LastData.Latitude.ToString();
        Speedkph.text = Global.Me.SpeedKph.ToString();
        Speedms.text = Global.Me.Speed.ToString();
    }
}
