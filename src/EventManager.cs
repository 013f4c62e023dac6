/*
 * Process-wide event hub that needs no scene object. GetInstance lazily creates one shared
 * EventManager. Senders call a Dispatch method, which forwards its arguments to that event's
 * subscribers. Listeners attach with += on the same instance, so both sides must reach it through
 * GetInstance for events to arrive.
 */
using System;
using UnityEngine;

/// <summary>
/// One shared hub of game events; each Dispatch method raises its event.
/// </summary>
public class EventManager
{
    private static EventManager instance;

    public static EventManager GetInstance()
    {
        // The first call creates the instance and later calls return that same object.
        // Subscriptions therefore persist for the life of the process unless listeners remove
        // them.
        return instance ?? (instance = new EventManager());
    }

    /// <summary>
    /// eventName is the ServerConstant method name of the call that finished.
    /// </summary>
    public event Action<string, bool> OnAPICallEvent;
    public event Action<GameObject> OnColorClickEvent;
    public event Action OnColorPurchaseEvent;
    /// <summary>
    /// GameUIController.CheckUserGameStatus raises this only when the connection state flips, not
    /// on every poll.
    /// </summary>
    public event Action<bool> OnInternetStatusChange;
    /// <summary>
    /// The value is whole distance units that the local runner missed while offline, already
    /// truncated and at least 1.
    /// </summary>
    public event Action<int> OnDistanceUpdate;
    public event Action OnGameOverScreenShown;
    public event Action<bool> OnGamePause;

    public void DispatchOnAPICallEvent(string eventName, bool isComplete)
    {
        // An event with no subscribers is null, so invoking it unguarded would throw
        // NullReferenceException. Each Dispatch method checks for null first.
        if (OnAPICallEvent != null) OnAPICallEvent(eventName, isComplete);
    }

    public void DispatchOnColorClickEvent(GameObject colorObject)
    {
        if (OnColorClickEvent != null) OnColorClickEvent(colorObject);
    }

    public void DispatchOnColorPurchaseEvent()
    {
        if (OnColorPurchaseEvent != null) OnColorPurchaseEvent();
    }

    public void DispatchOnInternetStatusChange(bool isConnected)
    {
        if (OnInternetStatusChange != null) OnInternetStatusChange(isConnected);
    }

    public void DispatchOnDistanceUpdate(int distance)
    {
        if (OnDistanceUpdate != null) OnDistanceUpdate(distance);
    }

    public void DispatchOnGameOverScreenShown()
    {
        if (OnGameOverScreenShown != null) OnGameOverScreenShown();
    }

    public void DispatchOnGamePause(bool isPaused)
    {
        if (OnGamePause != null) OnGamePause(isPaused);
    }
}
