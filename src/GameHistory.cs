using System;
using Assets.Scripts.Extensions;
using FitnessRun;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu result screen of the last race (SingletonManager.gameResult): distance, difficulty,
/// the user's time and a row per runner in the server's order. Row children: 0 rank, 1 name, 2 time.
/// </summary>
public class GameHistory : MonoBehaviour
{
    public Text distanTxt;
    public Text difficultyTxt;
    public Text labsTimeText;
    public Transform ScrollParentTransform;
    public GameObject memberStatusPrefab;

    /// <summary>
    /// Times are milliseconds sent as strings, e.g. "83450" shows as 00:01:23.450.
    /// </summary>
    public void DisplayResult()
    {
        SeralizedClassServer.GameResult result = Singleton<SingletonManager>.Instance.gameResult;
        distanTxt.text = result.distance + "m";
        difficultyTxt.text = result.difficulty_level == 3 ? "Pro" : result.difficulty_level == 2 ? "Semi-Pro" : "Amateur";
        labsTimeText.text = TimeSpan.FromMilliseconds(long.Parse(result.laps_time)).ToLocalizedString();

        // Rows of an earlier showing go; Destroy takes effect at the end of the frame.
        foreach (Transform child in ScrollParentTransform)
        {
            Destroy(child.gameObject);
        }
        foreach (SeralizedClassServer.UserDetails player in result.players)
        {
            GameObject row = Instantiate(memberStatusPrefab);
            row.transform.SetParent(ScrollParentTransform, false);
            row.transform.GetChild(0).GetComponent<Text>().text = player.rank.ToString();
            row.transform.GetChild(1).GetComponent<Text>().text = player.name;
            row.transform.GetChild(2).GetComponent<Text>().text = TimeSpan.FromMilliseconds(long.Parse(player.laps_time)).ToLocalizedString();
        }
    }
}
