using FitnessRun;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a player avatar: applies the user's look for SingletonManager.gender (the editor's list,
/// else the saved mGenderCharacterCustomList) to its parts, and holds the flag meshes whose
/// "_MainTex" names the flag. Part names are "category_index", 1-based; index 0 (bald) hides all.
/// </summary>
public class UpdatePlayerCustomDetails : MonoBehaviour
{
    public GameObject femaleFlagMat;
    public GameObject maleFlagMat;
    public GameObject[] haircuts, top, bottom, shoes, beard;
    public RawImage[] flags;
    public SkinnedMeshRenderer skin;

    void Start()
    {
        check(1);
    }

    /// <summary>
    /// Applies the look again. The avatar editor calls it (with 2) on choosing a part category,
    /// so a variant only previewed and not bought goes back to the chosen one; the value is not read.
    /// </summary>
    public void check(int value)
    {
        SingletonManager manager = SingletonManager.Instance;
        object list = manager.gender == 1 ? (object)manager.mMaleCharacterCustomList ?? manager.mGenderCharacterCustomList?.male
            : (object)manager.mFemaleCharacterCustomList ?? manager.mGenderCharacterCustomList?.female;
        if (list == null)
        {
            return;
        }
        JObject look = JObject.FromObject(list);
        Show(haircuts, look["haircuts"]);
        Show(top, look["top"]);
        Show(bottom, look["bottom"]);
        Show(shoes, look["shoes"]);
        Show(beard, look["beard"]);
        int flag = Index(look["flag"]);
        if (flags != null && flag >= 0 && flag < flags.Length)
        {
            (femaleFlagMat != null ? femaleFlagMat : maleFlagMat).GetComponent<SkinnedMeshRenderer>().material.SetTexture("_MainTex", flags[flag].texture);
        }
        string skinTone = (string)(look["skintone"] as JObject)?["color"];
        if (skin != null && !string.IsNullOrEmpty(skinTone))
        {
            skin.material.color = SingletonManager.HexToColor(skinTone);
        }
    }

    /// <summary>
    /// Only the saved variant stays active, tinted with its saved colour if it has one.
    /// </summary>
    void Show(GameObject[] parts, JToken part)
    {
        int id = Index(part);
        if (parts == null || id == -2)
        {
            return;
        }
        string color = (string)part["color"];
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].SetActive(i == id);
            if (i == id && !string.IsNullOrEmpty(color))
            {
                parts[i].GetComponent<Renderer>().material.color = SingletonManager.HexToColor(color);
            }
        }
    }

    /// <summary>
    /// 0-based variant of a saved part ("top_3" is 2, "beard_0" is -1); -2 when none is saved.
    /// </summary>
    static int Index(JToken part)
    {
        string name = (string)(part as JObject)?["selectedPart"];
        return string.IsNullOrEmpty(name) ? -2 : int.Parse(name.Split('_')[1]) - 1;
    }
}
