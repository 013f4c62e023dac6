/*
 * Declares an EventTrigger subclass holding a rotation speed of ten and a parameterless
 * RotationPlayer method.
 */
using UnityEngine;
using UnityEngine.UI;


using UnityEngine.EventSystems;

public class CharacterRotation : EventTrigger
{


    private float rotspd = 10.0f;



    public void RotationPlayer()
    {
    }

}
