/*
 * Measures a participating, active character's movement in the game world, adding distance and
 * speed to its Global.Players entry. Samples are taken on every 31st call of SetLastPosition.
 */
using System;
using Assets.Scripts;
using FitnessRun.Characters;
using UnityEngine;

namespace UnitySampleAssets.Characters.ThirdPerson {
  public class AICharacterControl : MonoBehaviour {
    private const int FramesToSkip = 30;
    private int _framesUntilData;
    private Vector3 _lastPosition;
    private DateTime _lastPositionTime;

    public PlayerController Character { get; private set; }

    private void Start() {
      Debug.Log("AI Started --:");
      Character = GetComponent<PlayerController>();
    }

    private void SetLastPosition(bool initialize = false) {
      if (!Global.Players[Character.PlayerIndex].IsParticipating || !Character.IsActive) return;

      if (_framesUntilData > 0) {
        _framesUntilData--;
        return;
      }

      // An initialize call only records the baseline. Later samples measure from it, so 3 units
      // over 0.5 s adds 3 to the distance and sets the speed to 6.
      if (!initialize) {
        float distance = (transform.localPosition - _lastPosition).magnitude;
        Global.Players[Character.PlayerIndex].DistanceInGameWorld += distance;
        Global.Players[Character.PlayerIndex].SpeedInGameWorld = distance / (DateTime.Now - _lastPositionTime).TotalSeconds;
      }
      _lastPosition = transform.localPosition;
      _lastPositionTime = DateTime.Now;
      _framesUntilData = FramesToSkip;
    }
    private void Update() {
    }
  }
}
