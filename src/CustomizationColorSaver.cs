using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CustomizationColorSaver
{
    /// <summary>
    /// After item fetch, save the color selected for it
    /// </summary>
    /// <param name="itemName">Unique name of the customization item</param>
    /// <param name="color">Color id for that item which will play some animation</param>
    public static void SaveItemColor(string itemName, string color)
    {
        var itemNames = PlayerPrefs.GetString("CustomizationItemNames");
        var name = JsonConvert.DeserializeObject<CustomizationItemNames>(itemNames);

        PlayerPrefs.SetString(itemName, color);

        if (name == null)
        {
            name = new CustomizationItemNames();
        }

        if (name.itemNames == null)
        {
            name.itemNames = new List<string>();
        }

        if (!name.itemNames.Contains(itemName))
        {
            name.itemNames.Add(itemName);
        }

        itemNames = JsonConvert.SerializeObject(name);

        PlayerPrefs.SetString("CustomizationItemNames", itemNames);
    }

    /// <summary>
    /// Before fetch, get the previously selected color for an item
    /// </summary>
    /// <param name="itemName">Unique name of the customization item</param>
    /// <returns>Color id for that item</returns>
    public static string GetItemLastColor(string itemName)
    {
        // An unknown item returns an empty string, not null, so callers should check for empty.
        if (PlayerPrefs.HasKey(itemName))
        {
            return PlayerPrefs.GetString(itemName);
        }

        return string.Empty;
    }
}

[System.Serializable]
public class CustomizationItemNames
{
    public List<string> itemNames;
}
