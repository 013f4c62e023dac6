/*
 * Turns a character preview around the world up axis from horizontal mouse movement. The male
 * method acts only when SingletonManager's gender is 1, and the female method only when it is 2.
 * After each turn, that model's flag object is visible only while the yaw lies inside a fixed
 * range. Disabling restores the rotation captured in Start and reactivates both flags.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using FitnessRun;
using FitnessRun.UI;

public class PlayerRotation : MonoBehaviour {
     public GameObject maleFlag;
    public GameObject femaleFlag;

    Quaternion defaultRotation;
    private float rotspd = 10.0f;

  public PlayerRotation() {
   
	}

    void Start()
    {

        defaultRotation  = this.transform.rotation;
    }

    void ResetRotation(){

        this.transform.rotation = defaultRotation;


    }

     public void MaleCharacterRotation()
    {


        int gndr =Singleton < SingletonManager >.Instance.gender;
if(gndr!=1)return;


        // For example, a Mouse X of 1 gives 1 × 10 × Deg2Rad, about 0.1745.
        float rotX = Input.GetAxis("Mouse X") * rotspd * Mathf.Deg2Rad;
        this.transform.RotateAround(Vector3.up, -rotX);


        // eulerAngles.y lies between 0 and 360, and both bounds are exclusive, so the flag shows
        // only for a yaw strictly between 150 and 245.
        if(transform.eulerAngles.y >150 && transform.eulerAngles.y <245){
   maleFlag.SetActive(true);
        }else{
            maleFlag.SetActive(false);
        }

    }

     public void FemaleCharacterRotation()
    {
int gndr =Singleton < SingletonManager >.Instance.gender;
if(gndr!=2)return;


        float rotX = Input.GetAxis("Mouse X") * rotspd * Mathf.Deg2Rad;
        this.transform.RotateAround(Vector3.up, -rotX);
       
      // The female range is wider than the male one: a yaw strictly between 130 and 250.
      if(transform.eulerAngles.y >130 && transform.eulerAngles.y <250){
   femaleFlag.SetActive(true);
        }else{
             femaleFlag.SetActive(false);
        }

    }

    void OnDisable(){
        ResetRotation();
        maleFlag.SetActive(true);
                femaleFlag.SetActive(true);
    }

   
}
