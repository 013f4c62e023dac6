/*
 * Eases a horizontal drag value toward zero each frame; ProcessRotation spins the character about
 * its vertical axis by that value times five.
 */
using UnityEngine;

public class CCCharacterRotator : MonoBehaviour
{
    public Transform characterTrans;
     float deltaDragX;

    void Update()
    {
        ListenInput();
    }

    void ListenInput()
    {
        float currTouchPos = 0;

        deltaDragX = Mathf.Lerp(deltaDragX, currTouchPos , Time.deltaTime*4);
    }


    void ProcessRotation() 
    {
        characterTrans.Rotate(0, -deltaDragX * 5, 0);
    }
}
