using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches GPS simulation in Global from a button and tints the button green when simulation is on
/// and red when it is off, keeping the image's alpha.
/// </summary>
public class GPSSimulationUI : MonoBehaviour
{

    private void OnEnable()
    {
        // Enabling this object turns simulation on, and the button shows it green.
        Global.UseGpsSimulation = true;
        gameObject.GetComponent<Image>().color = new Color(Color.green.r, Color.green.g, Color.green.b, gameObject.GetComponent<Image>().color.a);
    }


    void Update()
    {

    }

    public void UseManualGps()
    {
        // Each call flips the flag, so repeated presses alternate, and the colour follows the new
        // value.
        Global.UseGpsSimulation = !Global.UseGpsSimulation;
        if (Global.UseGpsSimulation)
        {
            gameObject.GetComponent<Image>().color = new Color(Color.green.r, Color.green.g, Color.green.b, gameObject.GetComponent<Image>().color.a);
        }
        else
        {
            gameObject.GetComponent<Image>().color = new Color(Color.red.r, Color.red.g, Color.red.b, gameObject.GetComponent<Image>().color.a);
        }
        Debug.Log("GPS Simulation : " + Global.UseGpsSimulation);
    }
}
