/*
 * An empty component with no members; it makes no server calls.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;


public class LeaderBoardApiCallsHanduler : MonoBehaviour
{


}
