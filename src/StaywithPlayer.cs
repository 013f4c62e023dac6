/*
 * Keeps this object's z equal to the z of the object tagged PlayerPivot, leaving x and y
 * unchanged.
 */
using UnityEngine;

public class StaywithPlayer : MonoBehaviour {

    public GameObject target;
    Vector3 cameraPos;
	// Use this for initialization
	void Start () {
        target = GameObject.FindGameObjectWithTag("PlayerPivot");
	}
	
	// Update is called once per frame
	void Update () {

        // While no target is found, the lookup is retried each frame and that frame makes no move.
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("PlayerPivot");
            return;
        }
        cameraPos = transform.position;
        cameraPos.z = target.transform.position.z;
        transform.position = cameraPos;
    }
}
