/*
 * Records a flag label for each player object in GameUIController.Instance.playerFlags. A
 * non-empty flagName contributes its third '-'-separated segment, and an empty or null name
 * contributes "-".
 */
using UnityEngine;
using FitnessRun;


public class GetUserFlag : MonoBehaviour
{
    
     public Texture2D userFlag;
     public string flagName;
     public SkinnedMeshRenderer flatMeshRenderer;

    

    public void SetUserFlag(GameObject userObj, string flagName ){


            if(!string.IsNullOrEmpty(flagName)){
        char[] delimiterChars = {'-'};
        // For example, "a-b-c" stores "c". A name with fewer than three segments throws
        // IndexOutOfRangeException at flagParts[2].
        string[] flagParts = flagName.Split(delimiterChars);
         
                   GameUIController.Instance.playerFlags.Add(userObj,flagParts[2]);
                    }else{
                        
                   GameUIController.Instance.playerFlags.Add(userObj,"-");
                        
                    }



    }
}
