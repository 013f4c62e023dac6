/*
 * Sets a UI control's interactable flag so that the final assignment is always a change from the
 * current value, which makes the property's change handling run even when value already matches.
 * If both attempts throw, it logs the exception and control state and assigns directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Extensions
{
    public static class SelectableExtensions
    {
        public static void SetInteractable(this Selectable selectable, bool value)
        {
            try
            {
                try
                {
                    selectable.interactable = !selectable.interactable;
                    selectable.interactable = value;
                }
                catch
                {
                    selectable.interactable = !selectable.interactable;
                    selectable.interactable = value;
                }
            }
            catch (Exception ex)
            {
                Debug.Log(String.Format("ex:{0} value={1} name={2}, sel.value={3}", ex, value, selectable.name, selectable.interactable));

                selectable.interactable = value;
            }
        }
    }
}
