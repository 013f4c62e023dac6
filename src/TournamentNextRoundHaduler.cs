/*
 * Shows the tournament's remaining start time from the singleton once, when the component starts.
 */
using FitnessRun;
using UnityEngine;
using UnityEngine.UI;

public class TournamentNextRoundHaduler : MonoBehaviour
{
    public Text remainingTime;

    void Start()
    {
        remainingTime.text = SingletonManager.Instance.tournament_start_date_remaining_time.ToString();
    }
}
