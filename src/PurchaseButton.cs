using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The buy button of an unowned part or colour, showing its cost and inventory id.
/// </summary>
public class PurchaseButton : MonoBehaviour
{
    public Text partCostText;
    public Text idText;

    public void Toggle(bool show)
    {
        gameObject.SetActive(show);
    }

    public void SetCost(string cost)
    {
        partCostText.text = cost;
    }

    public void SetID(string id)
    {
        idText.text = id;
    }
}
