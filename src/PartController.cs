/*
 * A component whose OnClick only writes a debug log line; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using FitnessRun;

public class PartController : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
    public void OnClick(){

        Debug.Log("Part Controller -------:");
    }
}
