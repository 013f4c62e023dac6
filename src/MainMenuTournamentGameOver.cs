/*
 * Empty component whose Unity callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using FitnessRun;

public class MainMenuTournamentGameOver : MonoBehaviour
{
    void Start()
    {
    }
    void Update()
    {
    }
}
