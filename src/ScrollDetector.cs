/*
 * Each frame, shows or hides the scroll arrows from the ScrollRect's vertical normalized position,
 * where 0 is the bottom and 1 is the top. The down arrow hides below 0.01, and the up arrow hides
 * above 0.992.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollDetector : MonoBehaviour
{
    public GameObject upArrow, downArrow;

    private void Start(){
    }
    void Update()
    {
  
        // GetComponent is called every frame, so a ScrollRect must sit on this same GameObject, or
        // the property access throws.
        if (this.gameObject.GetComponent<ScrollRect>().verticalNormalizedPosition < .01)
        {
            downArrow.SetActive(false);
        }
        else
        {
            downArrow.SetActive(true);
        }
        if (this.gameObject.GetComponent<ScrollRect>().verticalNormalizedPosition > .992)
        {
            upArrow.SetActive(false);
        }
        else
        {
            upArrow.SetActive(true);
        }
    }
}
