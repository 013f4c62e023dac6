/*
 * Drives one colour swatch in the character customisation UI: its lock overlay, its highlight, and
 * the click that selects it. A click goes first through the shared EventManager, so every enabled
 * swatch updates its highlight, and then to this swatch's own OnColorClick event. Initialize waits
 * half a second, then looks up whether the user's purchase inventory holds this colour for the
 * part type currently named on the customisation panel. It shows the lock only when no record is
 * found and locking is allowed. A purchase event repeats this check on every enabled swatch. The
 * lookups split names on '_'. A part type name such as "lips_3" gives a category and an id, and it
 * selects a list on SingletonManager. An entry title's segments are then compared against the name
 * or the id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FitnessRun;
using FitnessRun.Characters;
using FitnessRun.UI;

public class ColorController : MonoBehaviour
{
    public GameObject lockImg;
    /// <summary>
    /// Raised with this controller and its GameObject name. It is invoked without a null check, so
    /// at least one handler must be subscribed before OnClick runs, or the call throws a
    /// NullReferenceException.
    /// </summary>
    public event System.Action<ColorController, string> OnColorClick;

    public GameObject highlight;

    /// <summary>
    /// The EventManager dispatch comes first, so this swatch's own highlight is already on when
    /// local OnColorClick handlers run.
    /// </summary>
    public void OnClick(){
        Debug.Log("Color onclick ----:");
        EventManager.GetInstance().DispatchOnColorClickEvent(this.gameObject);
        OnColorClick(this,       this.gameObject.name);
    }

    public void ToggleHighlight(bool isActive){
        highlight.SetActive(isActive);
    }

    public void ToggleLock(bool isActive){
        lockImg.SetActive(isActive);
    }

    /// <summary>
    /// The shared EventManager events are subscribed here and removed in OnDisable, so only active
    /// swatches react, and a destroyed swatch is not left attached to the singleton.
    /// </summary>
    void OnEnable(){

        EventManager.GetInstance().OnColorClickEvent +=OnColorClickEvent;
        EventManager.GetInstance().OnColorPurchaseEvent +=OnColorPurchaseEvent;
    } 

    void OnDisable(){
        EventManager.GetInstance().OnColorClickEvent -=OnColorClickEvent;
        EventManager.GetInstance().OnColorPurchaseEvent -=OnColorPurchaseEvent;
    } 

    /// <summary>
    /// Any colour purchase re-runs the lock check on this swatch with locking allowed, so a newly
    /// bought colour loses its lock after the half-second delay.
    /// </summary>
    void OnColorPurchaseEvent(){
        Initialize(true);
    }

    /// <summary>
    /// The comparison is on the GameObject reference. The clicked swatch turns its highlight on,
    /// and every other subscribed swatch turns its highlight off.
    /// </summary>
    void OnColorClickEvent(GameObject color){
 
        if(this.gameObject!=color){
            ToggleHighlight(false);
        }else{
            ToggleHighlight(       true);


        }

    }

    /// <summary>
    /// Runs as a coroutine on this component, so the lock state changes a moment later, not during
    /// the call. With canLock false, the lock is always hidden whatever the inventory holds.
    /// </summary>
    public void Initialize(bool canLock = true){
        StartCoroutine(Init(canLock));
    }
    /// <summary>
    /// The half-second wait means the panel's CharacterPartTypeName is read when the wait ends, not
    /// when Initialize was called.
    /// </summary>
    IEnumerator Init(bool canLock = true){ yield return new  WaitForSeconds(0.5f);
        char[] delimiterChars = { '_' };
        string[] temp = UIManager.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().CharacterPartTypeName.Split(delimiterChars);
        SeralizedClassServer.partDetails partDetails = Utill_GetPartInventoryDetail(UIManager.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().CharacterPartTypeName);
        SeralizedClassServer.PurchaseDetails partPurchaseDetails = Utill_GetPartPurchaseDetail(UIManager.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().CharacterPartTypeName);
        // For example, if no purchase record lists this swatch's name and canLock is true, the
        // lock shows. If a record is found, or canLock is false, it hides.
        if (partPurchaseDetails == null && canLock)
        {
            ToggleLock(true);
        }
        else
        {
            ToggleLock(false);
        }

    }

    #region GetPurchasedDetails------------------
    /// <summary>
    /// Splits the part name on '_', so "lips_3" gives category "lips" and id "3". It then searches
    /// that category's list in the master inventory. It returns null when the master list or the
    /// category list is null, or when the category is not matched. The name needs at least one '_'
    /// for a listed category with a non-null list, or temp[1] throws IndexOutOfRangeException.
    /// </summary>
    public SeralizedClassServer.partDetails Utill_GetPartInventoryDetail(string partname)
    {
        char[] delimiterChars = { '_' };
        string[] temp = partname.Split(delimiterChars);
        SeralizedClassServer.partDetails mpartDetails = null;
        if (SingletonManager.Instance.mInventoryGetMasterList != null)
        {
            switch (temp[0])
            {
                case "lips":
                    if (SingletonManager.Instance.mInventoryGetMasterList.lips != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.lips, temp[1]);
                    break;
                case "eyebrows":
                    if (SingletonManager.Instance.mInventoryGetMasterList.eyebrows != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.eyebrows, temp[1]);
                    break;
                case "nose":
                    if (SingletonManager.Instance.mInventoryGetMasterList.nose != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.nose, temp[1]);
                    break;
                case "eyes":
                    if (SingletonManager.Instance.mInventoryGetMasterList.eyes != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.eyes, temp[1]);
                    break;
                case "shoes":
                    if (SingletonManager.Instance.mInventoryGetMasterList.shoes != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.shoes, temp[1]);
                    break;
                case "haircuts":
                    if (SingletonManager.Instance.mInventoryGetMasterList.haircuts != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.haircuts, temp[1]);
                    break;
                case "bottom":
                    if (SingletonManager.Instance.mInventoryGetMasterList.bottom != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.bottom, temp[1]);
                    break;
                case "top":
                    if (SingletonManager.Instance.mInventoryGetMasterList.top != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.top, temp[1]);
                    break;
                case "beard":
                    if (SingletonManager.Instance.mInventoryGetMasterList.beard != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.beard, temp[1]);
                    break;
                // The flag and tattoo categories never search the master inventory here, so they
                // always return null from this method.
                case "flag":
                    break;
                case "tattooshoulder":
                    break;
                case "tattooknee":
                    break;
                case "skintone":
                    if (SingletonManager.Instance.mInventoryGetMasterList.skintone != null)
                        mpartDetails = Utill_GetPartInventoryDetail(SingletonManager.Instance.mInventoryGetMasterList.skintone, temp[1]);
                    break;
            }
        }
        return mpartDetails;
    }

    /// <summary>
    /// Returns the first entry whose title, split on '_', has segment 1 equal to the current
    /// gender's word and segment 2 equal to the id. For example, "lips_female_3" matches id "3"
    /// when the gender is female. A gender value other than Male or female returns null without
    /// searching. A title with fewer than three segments throws IndexOutOfRangeException.
    /// </summary>
    private SeralizedClassServer.partDetails Utill_GetPartInventoryDetail(List<SeralizedClassServer.partDetails> mpartDetailsList, string id)
    {
        if (mpartDetailsList != null)
        {
            char[] delimiterChars = { '_' };

            switch (SingletonManager.Instance.gender)
            {
                case (int)SingletonManager.Gender.Male:
                    foreach (SeralizedClassServer.partDetails pd in mpartDetailsList)
                    {
                        string[] str = pd.title.Split(delimiterChars);
                        if (str[2] == id && str[1] == "male")
                            return pd;
                    }
                    break;

                case (int)SingletonManager.Gender.female:
                    foreach (SeralizedClassServer.partDetails pd in mpartDetailsList)
                    {
                        string[] str = pd.title.Split(delimiterChars);
                        if (str[2] == id && str[1] == "female")
                            return pd;
                    }
                    break;
            }
        }

        return null;
    }
    #endregion GetPurchasedDetails----------------
    #region Purchased Detail
    /// <summary>
    /// Follows the same category dispatch as the master lookup, but over the user's own inventory.
    /// Here the flag and tattoo categories are searched through Utill_GetTattooDetail instead of
    /// being skipped.
    /// </summary>
    public SeralizedClassServer.PurchaseDetails Utill_GetPartPurchaseDetail(string partname)
    {
        char[] delimiterChars = { '_' };
        string[] temp = partname.Split(delimiterChars);
        SeralizedClassServer.PurchaseDetails mpartDetails = null;
        if (SingletonManager.Instance.mInventoryUserList != null)
        {
            switch (temp[0])
            {
                case "lips":
                    if (SingletonManager.Instance.mInventoryUserList.lips != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.lips, temp[1]);
                    break;
                case "eyebrows":
                    if (SingletonManager.Instance.mInventoryUserList.eyebrows != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.eyebrows, temp[1]);
                    break;
                case "nose":
                    if (SingletonManager.Instance.mInventoryUserList.nose != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.nose, temp[1]);
                    break;
                case "eyes":
                    if (SingletonManager.Instance.mInventoryUserList.eyes != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.eyes, temp[1]);
                    break;
                case "shoes":
                    if (SingletonManager.Instance.mInventoryUserList.shoes != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.shoes, temp[1]);
                    break;
                case "haircuts":
                    if (SingletonManager.Instance.mInventoryUserList.haircuts != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.haircuts, temp[1]);
                    break;
                case "bottom":
                    if (SingletonManager.Instance.mInventoryUserList.bottom != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.bottom, temp[1]);
                    break;
                case "top":
                    if (SingletonManager.Instance.mInventoryUserList.top != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.top, temp[1]);
                    break;
                case "beard":
                    if (SingletonManager.Instance.mInventoryUserList.beard != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.beard, temp[1]);
                    break;
                case "flag":
                    if (SingletonManager.Instance.mInventoryUserList.flag != null)
                        mpartDetails = Utill_GetTattooDetail(SingletonManager.Instance.mInventoryUserList.flag, temp[1]);
                    break;
                case "tattooshoulder":
                    if (SingletonManager.Instance.mInventoryUserList.tattooshoulder != null)
                        mpartDetails = Utill_GetTattooDetail(SingletonManager.Instance.mInventoryUserList.tattooshoulder, temp[1]);
                    break;
                case "tattooknee":
                    if (SingletonManager.Instance.mInventoryUserList.tattooknee != null)
                        mpartDetails = Utill_GetTattooDetail(SingletonManager.Instance.mInventoryUserList.tattooknee, temp[1]);
                    break;
                case "skintone":
                    if (SingletonManager.Instance.mInventoryUserList.skintone != null)
                        mpartDetails = Utill_GetPartDetail(SingletonManager.Instance.mInventoryUserList.skintone, temp[1]);
                    break;
            }
        }
        return mpartDetails;
    }

    /// <summary>
    /// Returns the first purchase whose rebuilt "category_id" key equals the panel's current part
    /// type name and whose colour list contains this swatch's GameObject name. Both gender branches
    /// run the same search; the gender value only decides whether a search happens at all. The
    /// title's gender segment is dropped from the key.
    /// </summary>
    private SeralizedClassServer.PurchaseDetails Utill_GetPartDetail(List<SeralizedClassServer.PurchaseDetails> mpartDetailsList, string id)
    {
        if (mpartDetailsList != null)
        {
            char[] delimiterChars = { '_' };
            string[] str;
            string tmp_id = string.Empty;
            switch (SingletonManager.Instance.gender)
            {
                case (int)SingletonManager.Gender.Male:
                    foreach (SeralizedClassServer.PurchaseDetails pd in mpartDetailsList)
                    {
                        str = pd.title.Split(delimiterChars);
                        // For example, the title "lips_male_3" becomes "lips_3", which is compared
                        // with the panel's CharacterPartTypeName after both are trimmed.
                        tmp_id = str[0]  + "_" + str[2];
                       
                        if (tmp_id.Trim().Equals(UIManager.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().CharacterPartTypeName.Trim()))
                        {
                            if (pd.color_name != null)
                            {
                                for (int i = 0; i < pd.color_name.Count; i++)
                                {
                                    // The names are compared after ToString and Trim, so
                                    // surrounding spaces are ignored but letter case must match
                                    // exactly.
                                    if (pd.color_name[i].ToString().Trim().Equals(this.gameObject.name.Trim()))
                                    {
                                        return pd;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case (int)SingletonManager.Gender.female:
                    foreach (SeralizedClassServer.PurchaseDetails pd in mpartDetailsList)
                    {
                        str = pd.title.Split(delimiterChars);
                        tmp_id = str[0] + "_" + str[2];
                        if (tmp_id.Trim().Equals(UIManager.Instance.mainMenuController.CharacterCustomizationPanel.GetComponent<CharacterCustomizationController>().CharacterPartTypeName.Trim()))
                        {
                            if (pd.color_name != null)
                            {
                                for (int i = 0; i < pd.color_name.Count; i++)
                                {
                                    if (pd.color_name[i].ToString().Trim().Equals(this.gameObject.name.Trim()))
                                    {
                                        return pd;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        return null;
    }


    /// <summary>
    /// Ignores entry titles entirely and returns the first purchase whose colour list contains this
    /// swatch's name. For the flag and tattoo categories, owning the colour under any entry is
    /// enough to unlock it.
    /// </summary>
    private SeralizedClassServer.PurchaseDetails Utill_GetTattooDetail(List<SeralizedClassServer.PurchaseDetails> mpartDetailsList, string id)
    {
        if (mpartDetailsList != null)
        {
            char[] delimiterChars = { '_' };
            string[] str;

            foreach (SeralizedClassServer.PurchaseDetails pd in mpartDetailsList)
            {
                    if (pd.color_name != null)
                    {
                        for (int i = 0; i < pd.color_name.Count; i++)
                        {
                            if (pd.color_name[i].ToString().Trim().Equals(this.gameObject.name.Trim()))
                            {
                                return pd;
                            }
                        }
                    }
            }
        }

        return null;
    }
    #endregion Purchased Detail-----------------------

}
