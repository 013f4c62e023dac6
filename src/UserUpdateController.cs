/*
 * Gives the player 10000 coins through a server update, one request at a time. BuyCoins adds a
 * UserUpdateHanduller to this object on first use, sends the current coins plus 10000 and clears
 * canPurchaseCoins. Any USER_UPDATE event sets the flag back, whatever its result, and the event
 * is only listened for while the component is enabled.
 */
using UnityEngine;
using FitnessRun;

public class UserUpdateController : MonoBehaviour
{
    private UserUpdateHanduller mUserUpdateHanduller;
    private bool canPurchaseCoins = true;

    private void OnEnable()
    {
        EventManager.GetInstance().OnAPICallEvent += OnAPICallEvent;
    }

    private void OnDisable()
    {
        EventManager.GetInstance().OnAPICallEvent -= OnAPICallEvent;
    }

    private void OnAPICallEvent(string eventName, bool isComplete)
    {
        if (eventName == ServerConstant.USER_UPDATE)
        {
            canPurchaseCoins = true;
        }
    }

    public void BuyCoins()
    {
        if (!canPurchaseCoins)
        {
            return;
        }
        mUserUpdateHanduller = mUserUpdateHanduller ?? gameObject.AddComponent<UserUpdateHanduller>();
        int coins = SingletonManager.Instance.coinCount;
        coins = coins + 10000;
        mUserUpdateHanduller.UserUpdate(coins);
        canPurchaseCoins = false;
    }
}
