/*
 * Keeps its GameObject alive across scene loads once Start runs.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    void Start()
    {
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
    }
}
