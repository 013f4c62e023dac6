/*
 * Declares an empty component with no fields or behaviour.
 */
using Assets.Scripts.Entities;
using Firebase;
using FitnessRun;
using static SeralizedClassServer;
using UnityEngine;
using UnityEngine.Analytics;

public class FirebaseAnalyticsController : MonoBehaviour
{
}
