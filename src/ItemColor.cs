/*
 * Serializable record of one color name and whether it was bought.
 */
using System;

[Serializable]
public class ItemColor
{
    public string color;
    public bool isPurchased;


}
