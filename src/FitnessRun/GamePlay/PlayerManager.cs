using Assets.Scripts.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Assets.Scripts.Entities;
using Assets.Scripts.Gps;

namespace FitnessRun.GamePlay
{
    /// <summary>
    /// Only logs on Awake; it derives from Singleton of SingletonManager, not of itself.
    /// </summary>
    public class PlayerManager : Singleton<SingletonManager>
    {
        private GameObject _pivot;
        private GameObject _prefab;
        private GameObject _progress;
        public GameObject _runnerPrefab;
        private GameObject _trackPrefab;
        private GameObject _trackEndPrefab;

        protected PlayerManager() { } // guarantee this will be always a singleton only - can't use the constructor!

        void Awake()
        {
            Debug.Log("Player Manager Awake  :");
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
