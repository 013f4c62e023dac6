/*
 * A MonoBehaviour with no fields whose Start and Update methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using FitnessRun;

public class PartTypeController : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
