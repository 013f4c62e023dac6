using UnityEngine;

/// <summary>
/// Base of the runner: moves it along the track at the set speed and drives its animator.
/// </summary>
public class CharacterBase : MonoBehaviour
{
    public bool isReached;
    public bool canStop;
    public bool isRunStart;
    public PhotonView characterPhotonView;
    public Animator characterAnim;
    public float animSpeedMultiplier = 1f;

    public bool isModeUserVsUser()
    {
        throw new System.NotImplementedException("issue 3");
    }

    public void Move(Vector3 move, bool crouch, bool jump, Vector3 lookPos)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public void SetSpeed(float speed)
    {
        throw new System.NotImplementedException("issue 3");
    }
}
