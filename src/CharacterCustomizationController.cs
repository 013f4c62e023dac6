/*
 * Runs a two-gender avatar customisation screen: it builds category and part lists, previews parts
 * by switching meshes, blend-shape weights, textures and material colours, and shows purchase
 * buttons for unowned parts or colours. The current part is text such as "top_3" in
 * CharacterPartTypeName; handlers split it on '_', using the first piece to pick category branches
 * and the second, minus one, as the array or blend-shape slot. Ownership and prices come from
 * inventory lists on SingletonManager, whose gender (1 or 2) picks male or female branches.
 * Choices go into per-gender custom lists there, and OnDisable posts the serialised look to the
 * server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FitnessRun;
using FitnessRun.UI;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All handlers share two groups of fields. CharacterPartTypeName, colorCode and partColorName hold
/// the current selection. partsCategory, parts, CharacterPartTypeScrollContent and incrementer hold
/// the open lists. Init or CharacterPartSelection must run before ToggleArrows or the part arrows,
/// since those walk CharacterPartTypeScrollContent; OnEnable makes sure of that through
/// SetSelectedGender.
/// </summary>
public class CharacterCustomizationController : MonoBehaviour
{
    /// <summary>
    /// Tab toggles for the top category; SetSelectedGender turns on the one for the chosen gender,
    /// so the highlighted tab agrees with the "top" list that Init opens.
    /// </summary>
    public Toggle maleTopRef;
    public Toggle femaleTopRef;
    /// <summary>
    /// Previous and next part buttons; ToggleArrows hides the left one on the first slot of the
    /// current list and the right one on the last slot.
    /// </summary>
    public GameObject leftArrow;
    public GameObject rightArrow;
    /// <summary>
    /// Child 0 holds the male part list and child 1 the female one; SetSelectedGender shows one,
    /// hides the other and takes the shown child's ScrollRect as parts.
    /// </summary>
    public GameObject CharacterPartsPanel;
    /// <summary>
    /// Each child is a category list named after its category ("top", "haircuts", ...) and carrying
    /// a ScrollRect. Its first child's first child is the content, with one slot per part. Only the
    /// child matching the opened category stays active.
    /// </summary>
    public GameObject male_CharacterPartCatagoryPanel;
    public GameObject female_CharacterPartCatagoryPanel;
    /// <summary>
    /// Child 0 carries an Image that previews the current part: its sprite for most categories, its
    /// plain colour for skintone. This panel and CharacterPartColorSelectionPanel are swapped so
    /// one shows at a time.
    /// </summary>
    public GameObject CharacterPartDesinPanel;
    /// <summary>
    /// Swatch last clicked; OnColorClick stores it here.
    /// </summary>
    public ColorController colorRef;

    /// <summary>
    /// normalPurchaseButton sells parts without a colour choice (lips, nose, flag, both tattoos,
    /// and the bare "haircuts_0"). itemColorPurchaseButton sells parts that have one.
    /// colorPurchaseButton sells a single swatch colour for an owned part.
    /// GetPurchaseButtonBasedOnItemType hides whichever of the first two it does not pick.
    /// </summary>
    public PurchaseButton normalPurchaseButton;
    public PurchaseButton itemColorPurchaseButton;
    public PurchaseButton colorPurchaseButton;

    /// <summary>
    /// Price and id labels for a colour; the partDetails lookups and Utill_GetColorTattooDetail
    /// write into them as a side effect.
    /// </summary>
    public Text colorPartCost;
    public Text colorInventoryId;

    /// <summary>
    /// Price and id labels read by OnClickPurchase; both go through int.Parse, so they must hold
    /// plain whole numbers when a purchase is clicked.
    /// </summary>
    public Text partCost;
    public Text partInventoryId;

    //Character Catagory
    public string CharacterPartTypeName = string.Empty;

    /// <summary>
    /// Content transform of the open category list, with one child slot per part; set by Init and
    /// CharacterPartSelection. ToggleArrows and the arrow handlers find CharacterPartTypeName by
    /// comparing it with these slot names, so the arrows only react when a slot bears the same name
    /// as the part button inside it.
    /// </summary>
    private GameObject CharacterPartTypeScrollContent;

    /// <summary>
    /// Name of the last clicked swatch, such as "blue"; the colour ownership lookups compare it,
    /// trimmed, with the color_name entries of inventory items.
    /// </summary>
    public string partColorName = string.Empty;
    /// <summary>
    /// Colour being previewed or bought. It is set by a swatch click, by the locally saved colour
    /// of a part, or by GetDefaultColor, and PurchaseSuccess applies and records it.
    /// </summary>
    public Color32 colorCode;

    private int coins;

    /// <summary>
    /// Hex swatch palettes, each index-aligned with a name array below: common 8 with
    /// commonColorNames 8, haircuts 11 with 11, eyebrows 7 with 7, beard 6 with 6.
    /// OnClickPartsTypeColorPanelEnable names swatch i after name entry i, so each pair must keep
    /// the same length and order.
    /// </summary>
    private string[] common_color = new string[] { "#000000", "#D3AC8B", "#3e2020", "#555555", "#00308f", "#125e08", "#b60502", "#d3c702" };//8
    private string[] haircuts_color = new string[] { "#DD5700", "#000000", "#834545", "#3e2020", "#555555", "#ffffff", "#e6cea8", "#a19167", "#d93e14", "#00308f", "#c50502" };//11
    private string[] eyebrows_color = new string[] { "#EC8B4C", "#000000", "#3e2020", "#834545", "#D3D3D3", "#fae1a1", "#d93e14" };//7
    private string[] beard_color = new string[] { "#000000", "#835C3B", "#555555", "#ffffff", "#fae1a1", "#9a241b" };//6

    /// <summary>
    /// Swatch names in palette order; partColorName takes these values, and they are what the
    /// colour ownership lookups compare against color_name.
    /// </summary>
    private string[] commonColorNames = new string[] { "black", "cream", "brown", "grey", "blue", "green", "red", "yellow"};//8
    private string[] haircutColorNames = new string[] { "brick", "black", "salmon", "brown", "grey", "white", "cream", "khaki", "orange", "blue", "red" };//11
    private string[] eyebrowColorNames = new string[] { "brick", "black", "brown", "salmon", "white", "cream", "orange" };//7
    private string[] beardColorNames = new string[] { "black", "khaki", "grey", "white", "cream", "brown" };//6

    #region unityMethods
    void Start()
    {
    }
    /// <summary>
    /// Each time the screen is shown, the part list, category panel, avatar and purchase buttons
    /// are rebuilt for the stored gender, opening on the top category.
    /// </summary>
    void OnEnable()
    {
        SetSelectedGender();
    }
    /// <summary>
    /// Leaving the screen resets the camera, hides both avatars and saves the look to the server.
    /// The loading icon is shown here and only hidden again in ServerResponseForUserUpdate.
    /// </summary>
    void OnDisable()
    {
        ZoomOut();
        // Registering the icon with the back-button holder pairs with the Remove calls made in
        // every branch of ServerResponseForUserUpdate.
        BackBtnController.Instance.screenHolder.Add(Singleton<UIManager>.Instance.mainMenuController.loadingIcon);
        Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(true);
        // Index 1 is the male avatar and index 2 the female one everywhere in this class.
        Characters[1].SetActive(false);
        Characters[2].SetActive(false);
        UpdateDataBase();
    }
    /// <summary>
    /// Steps the parts list 0.01 toward the top (normalized position 1 is the top of a ScrollRect)
    /// and clamps at 1. Lerp with t = 1 returns the target exactly, so each call is a single jump;
    /// from 0.995 the target 1.005 clamps to 1.
    /// </summary>
    public void ScrollPartsPanelUp()
    {
        float currentPosition = parts.verticalNormalizedPosition;
        float newPosition = currentPosition + 0.01f;
        if (newPosition > 1)
        {
            newPosition = 1;
        }
        parts.verticalNormalizedPosition = Mathf.Lerp(currentPosition, newPosition, 1);
    }
    /// <summary>
    /// Mirror of ScrollPartsPanelUp: moves 0.01 toward the bottom and clamps at 0, so 0.004 becomes
    /// 0.
    /// </summary>
    public void ScrollPartsPanelDown()
    {
        float currentPosition = parts.verticalNormalizedPosition;
        float newPosition = currentPosition - 0.01f;
        if (newPosition < 0)
        {
            newPosition = 0;
        }
        parts.verticalNormalizedPosition = Mathf.Lerp(currentPosition, newPosition, 1);
    }

    /// <summary>
    /// Steps the open category list by incrementer, which Init and CharacterPartSelection set to 1
    /// / (slots × 9). With 4 slots that is 1/36, about 0.028, so 36 presses cross the whole list.
    /// The result is clamped at 0.
    /// </summary>
    public void ScrollPartsCategoryPanelDown()
    {
        Debug.Log(incrementer);
        float currentPosition = partsCategory.verticalNormalizedPosition;
        float newPosition = currentPosition - incrementer;
        if (newPosition < 0)
        {
            newPosition = 0;
        }
        partsCategory.verticalNormalizedPosition = Mathf.Lerp(currentPosition, newPosition, 1);
    }
    /// <summary>
    /// Same step as ScrollPartsCategoryPanelDown in the other direction, clamped at 1.
    /// </summary>
    public void ScrollPartsCategoryPanelUp()
    {
        Debug.Log(incrementer);
        float currentPosition = partsCategory.verticalNormalizedPosition;
        float newPosition = currentPosition + incrementer;
        if (newPosition > 1)
        {
            newPosition = 1;
        }
        partsCategory.verticalNormalizedPosition = Mathf.Lerp(currentPosition, newPosition, 1);
    }
    #endregion

    #region SpawnCharactersAndParts
    /// <summary>
    /// Places the avatar for gender 1 or 2 at characterPosAndroid; any other gender value moves
    /// nothing.
    /// </summary>
    public void SetCharacterPosition()
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                Characters[1].transform.position = characterPosAndroid.transform.position;
                break;
            case 2:
                Characters[2].transform.position = characterPosAndroid.transform.position;
                break;
        }
    }
    /// <summary>
    /// Switches the whole screen to the stored gender: part list, category panel and avatar, then
    /// opens the top category and updates the arrows. Gender values other than 1 and 2 leave the
    /// panels as they were and go straight to ToggleArrows.
    /// </summary>
    public void SetSelectedGender()
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                CharacterPartsPanel.transform.GetChild(0).gameObject.SetActive(true);
                CharacterPartsPanel.transform.GetChild(1).gameObject.SetActive(false);
                maleTopRef.isOn = true;
                // The ScrollRect of the shown list becomes parts, so ScrollPartsPanelUp and Down
                // move the list the user sees.
                parts = CharacterPartsPanel.transform.GetChild(0).gameObject.GetComponent<ScrollRect>();
                male_CharacterPartCatagoryPanel.SetActive(true);
                female_CharacterPartCatagoryPanel.SetActive(false);
                Characters[1].SetActive(true);
                Characters[2].SetActive(false);
                // Opening "top" sets CharacterPartTypeScrollContent and CharacterPartTypeName,
                // which ToggleArrows below depends on.
                Init("top");
                break;
            case 2:
                CharacterPartsPanel.transform.GetChild(0).gameObject.SetActive(false);
                CharacterPartsPanel.transform.GetChild(1).gameObject.SetActive(true);
                femaleTopRef.isOn = true;
                parts = CharacterPartsPanel.transform.GetChild(1).gameObject.GetComponent<ScrollRect>();
                male_CharacterPartCatagoryPanel.SetActive(false);
                female_CharacterPartCatagoryPanel.SetActive(true);
                Characters[1].SetActive(false);
                Characters[2].SetActive(true);
                Init("top");
                break;
        }
        ToggleArrows();
    }
    /// <summary>
    /// Returns false for the six categories that have no colour choice (lips, nose, flag,
    /// tattooshoulder, tattooknee, skintone) and true for any other text, unknown names included.
    /// Part handlers call PartsTypeSelcetion straight away only when this is false; for the other
    /// categories the part is mostly recorded from OnColorClick or PurchaseSuccess.
    /// </summary>
    bool IsColorPurchase(string category)
    {
        bool ret = true;
        switch (category)
        {
            case "lips":
                ret = false;
                break;
            case "nose":
                ret = false;
                break;
            case "flag":
                ret = false;
                break;
            case "tattooshoulder":
                ret = false;
                break;
            case "tattooknee":
                ret = false;
                break;
            case "skintone":
                ret = false;
                break;
            default:
                ret = true;
                break;
        }
        return ret;
    }
    /// <summary>
    /// Chooses the part purchase button a category uses and hides the other one. Lips, nose, flag
    /// and both tattoos get normal; skintone gets none, with both hidden; every other category gets
    /// itemColor. The chosen button is not shown here; callers show it from ownership. For example,
    /// "eyes" returns itemColorPurchaseButton and hides normalPurchaseButton.
    /// </summary>
    PurchaseButton GetPurchaseButtonBasedOnItemType(string category)
    {
        PurchaseButton purchaseButton = itemColorPurchaseButton;

        switch (category)
        {
            case "lips":
                purchaseButton = normalPurchaseButton;
                break;
            case "nose":
                purchaseButton = normalPurchaseButton;
                break;
            case "flag":
                purchaseButton = normalPurchaseButton;
                break;
            case "tattooshoulder":
                purchaseButton = normalPurchaseButton;
                break;
            case "tattooknee":
                purchaseButton = normalPurchaseButton;
                break;
            case "skintone":
                purchaseButton = null;
                break;
            default:
                purchaseButton = itemColorPurchaseButton;
                break;

        }
        if (purchaseButton == itemColorPurchaseButton)
        {
            normalPurchaseButton.Toggle(false);
        }
        else if (purchaseButton == normalPurchaseButton)
        {
            itemColorPurchaseButton.Toggle(false);
        }
        else
        {
            normalPurchaseButton.Toggle(false);
            itemColorPurchaseButton.Toggle(false);
        }
        return purchaseButton;
    }
    /// <summary>
    /// Reports whether a beard category is on the bare beard "beard_0". With canExecute false it
    /// only answers. Otherwise it also sets the buttons: beard_0 hides both part buttons whether
    /// owned or not, and any other beard hides the normal one and shows the item-colour one. A
    /// non-beard category returns false and touches nothing.
    /// </summary>
    bool IsBaldBeard(string category, string characterPartTypeName, bool canExecute = true)
    {
        if (category != "beard")
            return false;

        if (characterPartTypeName == "beard_0")
        {
            if (!canExecute)
            {
                return true;
            }
            else
            {
                var purchaseData = Utill_GetPartPurchaseDetail(characterPartTypeName);
                var dat = Utill_GetPartDetail(characterPartTypeName);
                itemColorPurchaseButton.Toggle(false);
                normalPurchaseButton.Toggle(false);
                return true;
            }
        }
        else
        {
            if (!canExecute)
            {
                return false;
            }
            normalPurchaseButton.Toggle(false);
            itemColorPurchaseButton.Toggle(true);
            return false;
        }
    }
    /// <summary>
    /// Same check for "haircuts_0". When executing, the bare haircut hides the item-colour button,
    /// and shows the normal one with the master price and id only if the user does not own it.
    /// Other haircuts hide the normal button and show the item-colour one. Non-haircut categories
    /// return false untouched, and canExecute false only answers.
    /// </summary>
    bool IsBaldHair(string category, string characterPartTypeName, bool canExecute = true)
    {
        if (category != "haircuts")
            return false;

        if (characterPartTypeName == "haircuts_0")
        {
            if (!canExecute)
            {
                return true;
            }
            else
            {
                var purchaseData = Utill_GetPartPurchaseDetail(characterPartTypeName);
                var dat = Utill_GetPartDetail(characterPartTypeName);
                itemColorPurchaseButton.Toggle(false);
                // A null purchaseData means the user inventory has no entry for this part, so it
                // is offered for sale.
                if (purchaseData == null)
                {
                    normalPurchaseButton.Toggle(true);
                    normalPurchaseButton.SetCost(dat.cost.ToString());
                    normalPurchaseButton.SetID(dat.master_inventory_id.ToString());
                }
                else
                {
                    normalPurchaseButton.Toggle(false);
                }

                return true;
            }
        }
        else
        {
            if (!canExecute)
            {
                return false;
            }
            normalPurchaseButton.Toggle(false);
            itemColorPurchaseButton.Toggle(true);
            return false;
        }
    }
    /// <summary>
    /// Shows the part purchase button for CharacterPartTypeName. Owned parts hide the normal button
    /// but keep the item-colour one visible, so further colours can still be bought. Unowned parts
    /// show the chosen button with the master price and id. Skintone has no button and returns
    /// early.
    /// </summary>
    void SetPurchaseButton(string category)
    {
        PurchaseButton purchaseButton = null;
        var purchaseData = Utill_GetPartPurchaseDetail(CharacterPartTypeName);
        var dat = Utill_GetPartDetail(CharacterPartTypeName);
        purchaseButton = GetPurchaseButtonBasedOnItemType(category);
        if (purchaseButton == null)
        {
            return;
        }
        if (purchaseData != null)
        {
            if (purchaseButton == normalPurchaseButton)
            {
                purchaseButton.Toggle(false);
            }
            else
            {
                purchaseButton.Toggle(true);
            }

        }
        else
        {
            // dat is the master-list entry; its cost and master_inventory_id fill the button.
            purchaseButton.Toggle(true);
            purchaseButton.SetCost(dat.cost.ToString());
            purchaseButton.SetID(dat.master_inventory_id.ToString());
        }
    }
    /// <summary>
    /// Opens the named category in the gender's category panel, hiding every other category, and
    /// makes the first part of its list the current one. Used when the screen opens;
    /// CharacterPartSelection does the same work for tab clicks.
    /// </summary>
    void Init(string name)
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                int partCount = male_CharacterPartCatagoryPanel.transform.childCount;
                for (int i = 0; i < partCount; i++)
                {

                    // The requested name is trimmed but the child name is not, so a category panel
                    // child must be named without surrounding spaces to match here.
                    if (name.Trim().Equals(male_CharacterPartCatagoryPanel.transform.GetChild(i).gameObject.name))
                    {
                        male_CharacterPartCatagoryPanel.transform.GetChild(i).gameObject.SetActive(true);
                        GameObject go = male_CharacterPartCatagoryPanel.transform.GetChild(i).gameObject;
                        partsCategory = go.GetComponent<ScrollRect>();
                        // Hierarchy walked here: category list, then its first child, then that
                        // child's first child (the content), then one slot per part, whose first
                        // child is the part button. That button's name, such as "top_1", becomes
                        // the current part.
                        GameObject childParent = go.transform.GetChild(0).gameObject;
                        CharacterPartTypeScrollContent = childParent.transform.GetChild(0).gameObject;
                        // Example: a content with 5 slots gives incrementer = 1 / 45, about 0.022
                        // per category scroll press.
                        incrementer = 1.0f / (CharacterPartTypeScrollContent.transform.childCount * 9);
                        GameObject CharacterPartTypeScrollContentFirstChild = CharacterPartTypeScrollContent.transform.GetChild(0).gameObject;
                        GameObject CharacterPartTypeChild = CharacterPartTypeScrollContentFirstChild.transform.GetChild(0).gameObject;
                        CharacterPartTypeName = CharacterPartTypeChild.name;
                        CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().sprite = CharacterPartTypeChild.transform.GetComponent<Image>().sprite;
                        char[] delimiterChars = { '_' };

                        // For "top_1" the split gives ["top", "1"]; part names need a '_' followed
                        // by the number, or result[1] throws.
                        string[] result = CharacterPartTypeName.Split(delimiterChars);
                        StartCoroutine(waitForEnableGameObject(result[0], result[1]));
                        // The && short-circuits: when IsBaldHair reports the bare haircut,
                        // IsBaldBeard is not called. Both Is* calls also set the buttons for
                        // haircuts and beards, and SetPurchaseButton then runs for every part that
                        // is not bare.
                        if (!IsBaldHair(name.Trim(), CharacterPartTypeName) && !IsBaldBeard(name.Trim(), CharacterPartTypeName))
                        {
                            SetPurchaseButton(name.Trim());
                        }
                    }
                    else
                    {
                        male_CharacterPartCatagoryPanel.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                break;
            case 2:
                partCount = female_CharacterPartCatagoryPanel.transform.childCount;
                for (int i = 0; i < partCount; i++)
                {

                    if (name.Trim().Equals(female_CharacterPartCatagoryPanel.transform.GetChild(i).gameObject.name))
                    {
                        female_CharacterPartCatagoryPanel.transform.GetChild(i).gameObject.SetActive(true);
                        GameObject go = female_CharacterPartCatagoryPanel.transform.GetChild(i).gameObject;
                        partsCategory = go.GetComponent<ScrollRect>();
                        GameObject childParent = go.transform.GetChild(0).gameObject;
                        CharacterPartTypeScrollContent = childParent.transform.GetChild(0).gameObject;
                        incrementer = 1.0f / (CharacterPartTypeScrollContent.transform.childCount * 9);
                        GameObject CharacterPartTypeScrollContentFirstChild = CharacterPartTypeScrollContent.transform.GetChild(0).gameObject;
                        GameObject CharacterPartTypeChild = CharacterPartTypeScrollContentFirstChild.transform.GetChild(0).gameObject;
                        CharacterPartTypeName = CharacterPartTypeChild.name;
                        CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().sprite = CharacterPartTypeChild.transform.GetComponent<Image>().sprite;
                        if (!IsBaldHair(name.Trim(), CharacterPartTypeName) && !IsBaldBeard(name.Trim(), CharacterPartTypeName))
                        {
                            SetPurchaseButton(name.Trim());
                        }
                    }
                    else
                    {
                        female_CharacterPartCatagoryPanel.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                break;
        }
    }
    #endregion
    #region Save Loading and Purchase
    /// <summary>
    /// Reads a part's colour from the server copy (CharacterCustomization.Character). It first
    /// finds the category whose trimmed name equals the piece before '_', then the set whose
    /// trimmed type equals the whole part name, and converts its hex colour. For "top_2" it
    /// searches category "top" for type "top_2".
    /// </summary>
    public Color32 GetColorSelectedToDataBase(string partType)
    {
        char[] delimiterChars = { '_' };

        string[] result = partType.Split(delimiterChars);
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                foreach (SeralizedClassServer.MalePart malePartItem in Singleton<SingletonManager>.Instance.CharacterCustomization.Character.male_parts)
                {
                    if (malePartItem.catagory.Trim().Equals(result[0]))
                    {
                        foreach (SeralizedClassServer.Set item in malePartItem.set)
                        {
                            if (item.type.Trim().Equals(partType))
                            {
                                return SingletonManager.HexToColor(item.color);
                            }
                        }
                    }
                }
                break;
            case 2:
                foreach (SeralizedClassServer.FemalePart femalePartItem in Singleton<SingletonManager>.Instance.CharacterCustomization.Character.female_parts)
                {
                    if (femalePartItem.catagory.Trim().Equals(result[0]))
                    {
                        foreach (SeralizedClassServer.Set item in femalePartItem.set)
                        {
                            if (item.type.Trim().Equals(partType))
                            {
                                return SingletonManager.HexToColor(item.color);
                            }
                        }
                    }
                }
                break;
        }
        // No matching category or set, or a gender other than 1 or 2, gives opaque black.
        return new Color32(0, 0, 0, 255);
    }
    /// <summary>
    /// Writes the colour, as hex, into the local custom list entry for the part's category. Gender
    /// 1 uses the male list and any other value uses the female list. A null entry or an unknown
    /// category leaves the lists unchanged.
    /// </summary>
    public void UpdateColorSelectedToDataBase(string partType, Color32 color)
    {
        char[] delimiterChars = { '_' };

        string[] result = partType.Split(delimiterChars);
        if (Singleton<SingletonManager>.Instance.gender == 1)
        {
            switch (result[0])
            {
                case "lips":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.lips != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.lips.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "eyebrows":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyebrows != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyebrows.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "nose":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.nose != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.nose.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "eyes":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyes != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyes.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "shoes":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.shoes != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.shoes.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "haircuts":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.haircuts != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.haircuts.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "bottom":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.bottom != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.bottom.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "top":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.top != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.top.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "beard":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.beard != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.beard.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "flag":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.flag != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.flag.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "tattooshoulder":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooshoulder != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooshoulder.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "tattooknee":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooknee != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooknee.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "skintone":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.skintone != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.skintone.color = SingletonManager.ColorToHex(color);
                    }
                    break;
            }
        }
        else
        {
            switch (result[0])
            {
                case "lips":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.lips != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.lips.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "eyebrows":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyebrows != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyebrows.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "nose":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.nose != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.nose.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "eyes":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyes != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyes.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "shoes":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.shoes != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.shoes.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "haircuts":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.haircuts != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.haircuts.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "bottom":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.bottom != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.bottom.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "top":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.top != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.top.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                // Beard colours are not stored for the female avatar.
                case "beard":
                    break;
                case "flag":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.flag != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.flag.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "tattooshoulder":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooshoulder != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooshoulder.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "tattooknee":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooknee != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooknee.color = SingletonManager.ColorToHex(color);
                    }
                    break;
                case "skintone":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.skintone != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.skintone.color = SingletonManager.ColorToHex(color);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Asks SingletonManager to set the gender-based details, then serialises
    /// mGenderCharacterCustomList with Json.NET and posts the text through
    /// UserCharacterCustomUpdate.
    /// </summary>
    public void UpdateDataBase()
    {

        Singleton<SingletonManager>.Instance.SetCharacterCustomDetailsBasedOnGender();

        string customizationJson = JsonConvert.SerializeObject(Singleton<SingletonManager>.Instance.mGenderCharacterCustomList);
        Debug.Log("DBsave: " + customizationJson);
        UserCharacterCustomUpdate(customizationJson);
    }
    /// <summary>
    /// Replays the saved look from the server copy. Each category's selected_set becomes
    /// CharacterPartTypeName in turn, and PartsTypeSelcetion applies it or shows its price.
    /// Afterwards CharacterPartTypeName holds the last category's set.
    /// </summary>
    public void GetPartSelectedFromDataBase()
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                foreach (SeralizedClassServer.MalePart item in Singleton<SingletonManager>.Instance.CharacterCustomization.Character.male_parts)
                {
                    CharacterPartTypeName = item.selected_set;
                    PartsTypeSelcetion();
                }
                break;
            case 2:
                foreach (SeralizedClassServer.FemalePart item in Singleton<SingletonManager>.Instance.CharacterCustomization.Character.female_parts)
                {
                    CharacterPartTypeName = item.selected_set;
                    PartsTypeSelcetion();
                }
                break;
        }
    }
    /// <summary>
    /// Returns the saved selected_set of the first category matching the piece before '_'. Returns
    /// null when none matches or the gender is neither 1 nor 2.
    /// </summary>
    public string GetPartSelectedToDataBase(string partType)
    {
        char[] delimiterChars = { '_' };

        string[] result = partType.Split(delimiterChars);
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                foreach (SeralizedClassServer.MalePart item in Singleton<SingletonManager>.Instance.CharacterCustomization.Character.male_parts)
                {
                    if (item.catagory.Trim().Equals(result[0]))
                    {
                        return item.selected_set;
                    }
                }
                break;
            case 2:
                foreach (SeralizedClassServer.FemalePart item in Singleton<SingletonManager>.Instance.CharacterCustomization.Character.female_parts)
                {
                    if (item.catagory.Trim().Equals(result[0]))
                    {
                        return item.selected_set;
                    }
                }
                break;
        }
        return null;
    }
    /// <summary>
    /// Records partType as the selected part of its category in the local custom list; gender 1
    /// writes the male list and any other value the female list. The category's analytics event
    /// fires first on every call, even when nothing is written afterwards. The colour argument is
    /// not stored here.
    /// </summary>
    public void UpdatePartSelectedToDataBase(string partType, Color32 color)
    {
        char[] delimiterChars = { '_' };

        string[] result = partType.Split(delimiterChars);
        AnalyticsController.Instance().CustomizationPurchasesEvents(result[0]);
        if (Singleton<SingletonManager>.Instance.gender == 1)
        {
            switch (result[0])
            {
                case "lips":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.lips != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.lips.selectedPart = partType;
                    }
                    break;
                case "eyebrows":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyebrows != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyebrows.selectedPart = partType;
                    }
                    break;
                case "nose":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.nose != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.nose.selectedPart = partType;
                    }
                    break;
                case "eyes":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyes != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyes.selectedPart = partType;
                    }
                    break;
                case "shoes":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.shoes != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.shoes.selectedPart = partType;
                    }
                    break;
                case "haircuts":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.haircuts != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.haircuts.selectedPart = partType;
                    }
                    break;
                case "bottom":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.bottom != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.bottom.selectedPart = partType;
                    }
                    break;
                case "top":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.top != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.top.selectedPart = partType;
                    }
                    break;
                case "beard":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.beard != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.beard.selectedPart = partType;
                    }
                    break;
                case "flag":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.flag != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.flag.selectedPart = partType;
                    }
                    break;
                case "tattooshoulder":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooshoulder != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooshoulder.selectedPart = partType;
                    }
                    break;
                case "tattooknee":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooknee != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooknee.selectedPart = partType;
                    }
                    break;
                case "skintone":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.skintone != null)
                    {
                        Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.skintone.selectedPart = partType;
                    }
                    break;
            }
        }
        else
        {
            switch (result[0])
            {
                case "lips":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.lips != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.lips.selectedPart = partType;
                    }
                    break;
                case "eyebrows":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyebrows != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyebrows.selectedPart = partType;
                    }
                    break;
                case "nose":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.nose != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.nose.selectedPart = partType;
                    }
                    break;
                case "eyes":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyes != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyes.selectedPart = partType;
                    }
                    break;
                case "shoes":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.shoes != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.shoes.selectedPart = partType;
                    }
                    break;
                case "haircuts":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.haircuts != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.haircuts.selectedPart = partType;
                    }
                    break;
                case "bottom":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.bottom != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.bottom.selectedPart = partType;
                    }
                    break;
                case "top":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.top != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.top.selectedPart = partType;
                    }
                    break;
                case "beard":
                    break;
                case "flag":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.flag != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.flag.selectedPart = partType;
                    }
                    break;
                case "tattooshoulder":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooshoulder != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooshoulder.selectedPart = partType;
                    }
                    break;
                case "tattooknee":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooknee != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooknee.selectedPart = partType;
                    }
                    break;
                case "skintone":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.skintone != null)
                    {
                        Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.skintone.selectedPart = partType;
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Looks up whether the user owns the current swatch colour for a part. The piece before '_'
    /// picks the user inventory list. Flag and both tattoos go through Utill_GetColorTattooDetail,
    /// the rest through Utill_GetColorPartDetail. Returns null when the inventory, the category
    /// list or a match is missing; the helpers may also set colorPurchaseButton and the colour
    /// labels.
    /// </summary>
    public SeralizedClassServer.PurchaseDetails Utill_GetColorPartPurchaseDetail(string partname)
    {
        char[] delimiterChars = { '_' };

        string[] result = partname.Split(delimiterChars);
        SeralizedClassServer.PurchaseDetails partDetail = null;
        if (Singleton<SingletonManager>.Instance.mInventoryUserList != null)
        {
            switch (result[0])
            {
                case "lips":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.lips != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.lips, result[1]);
                    }
                    break;
                case "eyebrows":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.eyebrows != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.eyebrows, result[1]);
                    }
                    break;
                case "nose":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.nose != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.nose, result[1]);
                    }
                    break;
                case "eyes":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.eyes != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.eyes, result[1]);
                    }
                    break;
                case "shoes":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.shoes != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.shoes, result[1]);
                    }
                    break;
                case "haircuts":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.haircuts != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.haircuts, result[1]);
                    }
                    break;
                case "bottom":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.bottom != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.bottom, result[1]);
                    }
                    break;
                case "top":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.top != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.top, result[1]);
                    }
                    break;
                case "beard":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.beard != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.beard, result[1]);
                    }
                    break;
                case "flag":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.flag != null)
                    {
                        partDetail = Utill_GetColorTattooDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.flag, result[1]);
                    }
                    break;
                case "tattooshoulder":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.tattooshoulder != null)
                    {
                        partDetail = Utill_GetColorTattooDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.tattooshoulder, result[1]);
                    }
                    break;
                case "tattooknee":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.tattooknee != null)
                    {
                        partDetail = Utill_GetColorTattooDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.tattooknee, result[1]);
                    }
                    break;
                case "skintone":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.skintone != null)
                    {
                        partDetail = Utill_GetColorPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.skintone, result[1]);
                    }
                    break;
            }
        }
        return partDetail;
    }
    /// <summary>
    /// Walks owned tattoo or flag entries for one whose color_name list holds partColorName; on a
    /// match it hides colorPurchaseButton and returns the entry. Each non-matching colour, and each
    /// entry without colours, writes that entry's cost and id into the colour labels, so after a
    /// miss they show the last entry visited. The id argument is not compared.
    /// </summary>
    SeralizedClassServer.PurchaseDetails Utill_GetColorTattooDetail(List<SeralizedClassServer.PurchaseDetails> mpartDetailsList, string id)
    {
        if (mpartDetailsList != null)
        {
            char[] delimiterChars = { '_' };
            foreach (SeralizedClassServer.PurchaseDetails item in mpartDetailsList)
            {
                if (item.color_name != null)
                {
                    for (int i = 0; i < item.color_name.Count; i++)
                    {
                        if (item.color_name[i].ToString().Trim().Equals(partColorName.Trim()))
                        {
                            colorPurchaseButton.Toggle(false);
                            return item;
                        }
                        else
                        {
                            colorPartCost.text = item.cost.ToString();
                            colorInventoryId.text = item.master_inventory_id.ToString();
                        }
                    }
                }
                else
                {
                    colorPartCost.text = item.cost.ToString();
                    colorInventoryId.text = item.master_inventory_id.ToString();
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Finds an owned entry for the current part in the chosen colour. An entry matches when the
    /// first and third pieces of its title, split on '_', rejoin to CharacterPartTypeName:
    /// "top_male_4" becomes "top_4". It must then list partColorName among its color_name values.
    /// Both gender branches run the same test, and the id argument is not compared.
    /// </summary>
    SeralizedClassServer.PurchaseDetails Utill_GetColorPartDetail(List<SeralizedClassServer.PurchaseDetails> mpartDetailsList, string id)
    {
        if (mpartDetailsList != null)
        {
            char[] delimiterChars = { '_' };

            string[] result;
            string gender = string.Empty;
            switch (Singleton<SingletonManager>.Instance.gender)
            {

                case 1:
                    foreach (SeralizedClassServer.PurchaseDetails item in mpartDetailsList)
                    {

                        result = item.title.Split(delimiterChars);
                        gender = result[0] + "_" + result[2];
                        if (gender.Trim().Equals(CharacterPartTypeName.Trim()))
                        {
                            if (item.color_name != null)
                            {
                                for (int i = 0; i < item.color_name.Count; i++)
                                {
                                    if (item.color_name[i].ToString().Trim().Equals(partColorName.Trim()))
                                    {
                                        colorPurchaseButton.Toggle(false);
                                        return item;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 2:
                    foreach (SeralizedClassServer.PurchaseDetails item in mpartDetailsList)
                    {

                        result = item.title.Split(delimiterChars);
                        gender = result[0] + "_" + result[2];
                        if (gender.Trim().Equals(CharacterPartTypeName.Trim()))
                        {
                            if (item.color_name != null)
                            {
                                for (int i = 0; i < item.color_name.Count; i++)
                                {
                                    if (item.color_name[i].ToString().Trim().Equals(partColorName.Trim()))
                                    {
                                        colorPurchaseButton.Toggle(false);
                                        return item;
                                    }
                                }
                            }

                        }
                    }
                    break;
            }
        }
        // Reached with a null list or when no entry matched, so the colour purchase button is
        // shown.
        colorPurchaseButton.Toggle(true);
        return null;
    }
    /// <summary>
    /// Finds the user inventory entry for a part, so a non-null result means the part is owned. The
    /// piece before '_' picks the category list. Flag and both tattoos match on the title's second
    /// piece; the rest match on gender and number. Returns null if the inventory or category list
    /// is missing, and for unknown categories.
    /// </summary>
    public SeralizedClassServer.PurchaseDetails Utill_GetPartPurchaseDetail(string partname)
    {
        char[] delimiterChars = { '_' };

        string[] result = partname.Split(delimiterChars);
        SeralizedClassServer.PurchaseDetails partDetail = null;
        if (Singleton<SingletonManager>.Instance.mInventoryUserList != null)
        {
            switch (result[0])
            {
                case "lips":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.lips != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.lips, result[1]);
                    }
                    break;
                case "eyebrows":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.eyebrows != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.eyebrows, result[1]);
                    }
                    break;
                case "nose":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.nose != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.nose, result[1]);
                    }
                    break;
                case "eyes":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.eyes != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.eyes, result[1]);
                    }
                    break;
                case "shoes":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.shoes != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.shoes, result[1]);
                    }
                    break;
                case "haircuts":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.haircuts != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.haircuts, result[1]);
                    }
                    break;
                case "bottom":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.bottom != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.bottom, result[1]);
                    }
                    break;
                case "top":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.top != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.top, result[1]);
                    }
                    break;
                case "beard":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.beard != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.beard, result[1]);
                    }
                    break;
                case "flag":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.flag != null)
                    {
                        partDetail = Utill_GetTattooDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.flag, result[1]);
                    }
                    break;
                case "tattooshoulder":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.tattooshoulder != null)
                    {
                        partDetail = Utill_GetTattooDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.tattooshoulder, result[1]);
                    }
                    break;
                case "tattooknee":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.tattooknee != null)
                    {
                        partDetail = Utill_GetTattooDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.tattooknee, result[1]);
                    }
                    break;
                case "skintone":
                    if (Singleton<SingletonManager>.Instance.mInventoryUserList.skintone != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryUserList.skintone, result[1]);
                    }
                    break;
            }
        }
        return partDetail;
    }
    /// <summary>
    /// Same routing as Utill_GetPartPurchaseDetail but over the master list, whose entries supply
    /// cost and master_inventory_id to the purchase buttons. For non-tattoo categories, the
    /// matching helper also copies the found cost and id into the colour labels.
    /// </summary>
    public SeralizedClassServer.partDetails Utill_GetPartDetail(string partname)
    {
        char[] delimiterChars = { '_' };

        string[] result = partname.Split(delimiterChars);
        SeralizedClassServer.partDetails partDetail = null;
        if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList != null)
        {
            switch (result[0])
            {
                case "lips":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.lips != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.lips, result[1]);
                    }
                    break;
                case "eyebrows":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.eyebrows != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.eyebrows, result[1]);
                    }
                    break;
                case "nose":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.nose != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.nose, result[1]);
                    }
                    break;
                case "eyes":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.eyes != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.eyes, result[1]);
                    }
                    break;
                case "shoes":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.shoes != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.shoes, result[1]);
                    }
                    break;
                case "haircuts":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.haircuts != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.haircuts, result[1]);
                    }
                    break;
                case "bottom":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.bottom != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.bottom, result[1]);
                    }
                    break;
                case "top":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.top != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.top, result[1]);
                    }
                    break;
                case "beard":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.beard != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.beard, result[1]);
                    }
                    break;
                case "flag":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.flag != null)
                    {
                        partDetail = Utill_GetTattooDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.flag, result[1]);
                    }
                    break;
                case "tattooshoulder":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.tattooshoulder != null)
                    {
                        partDetail = Utill_GetTattooDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.tattooshoulder, result[1]);
                    }
                    break;
                case "tattooknee":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.tattooknee != null)
                    {
                        partDetail = Utill_GetTattooDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.tattooknee, result[1]);
                    }
                    break;
                case "skintone":
                    if (Singleton<SingletonManager>.Instance.mInventoryGetMasterList.skintone != null)
                    {
                        partDetail = Utill_GetPartDetail(Singleton<SingletonManager>.Instance.mInventoryGetMasterList.skintone, result[1]);
                    }
                    break;
            }
        }
        return partDetail;
    }
    /// <summary>
    /// Palette for the category before '_'. Eyebrows, haircuts and beard have their own palettes;
    /// eyes, shoes, bottom and top share common_color. Every other category, skintone included,
    /// returns null. GetColors gives the same answer for a bare category name.
    /// </summary>
    public string[] Utill_GetColorsList(string partname)
    {
        char[] delimiterChars = { '_' };

        string[] result = partname.Split(delimiterChars);
        switch (result[0])
        {
            case "lips":
                return null;
            case "eyebrows":
                return eyebrows_color;
            case "nose":
                return null;
            case "eyes":
                return common_color;
            case "shoes":
                return common_color;
            case "haircuts":
                return haircuts_color;
            case "bottom":
                return common_color;
            case "top":
                return common_color;
            case "beard":
                return beard_color;
            case "flag":
                return null;
            case "tattooshoulder":
                return null;
            case "tattooknee":
                return null;
            case "skintone":
                break;
        }
        return null;
    }
    /// <summary>
    /// Matches a user inventory entry by title pieces: the second piece must be "male" for gender 1
    /// or "female" for gender 2, and the third must equal id. With gender 1 and id "4",
    /// "top_male_4" matches and "top_female_4" does not. Titles need at least three '_' pieces, or
    /// result[2] throws.
    /// </summary>
    SeralizedClassServer.PurchaseDetails Utill_GetPartDetail(List<SeralizedClassServer.PurchaseDetails> mpartDetailsList, string id)
    {
        if (mpartDetailsList != null)
        {
            char[] delimiterChars = { '_' };
            switch (Singleton<SingletonManager>.Instance.gender)
            {

                case 1:
                    string[] result;
                    foreach (SeralizedClassServer.PurchaseDetails item in mpartDetailsList)
                    {
                        result = item.title.Split(delimiterChars);
                        if (result[2] == id && result[1] == "male")
                        {
                            return item;
                        }
                    }
                    break;
                case 2:
                    foreach (SeralizedClassServer.PurchaseDetails item in mpartDetailsList)
                    {
                        result = item.title.Split(delimiterChars);
                        if (result[2] == id && result[1] == "female")
                        {
                            return item;
                        }
                    }
                    break;
            }
        }
        return null;
    }
    /// <summary>
    /// Tattoo and flag entries carry no gender piece. The second title piece alone must equal id,
    /// so id "2" matches a title like "flag_2"; the first match wins.
    /// </summary>
    SeralizedClassServer.PurchaseDetails Utill_GetTattooDetail(List<SeralizedClassServer.PurchaseDetails> mpartDetailsList, string id)
    {
        if (mpartDetailsList != null)
        {
            char[] delimiterChars = { '_' };
            foreach (SeralizedClassServer.PurchaseDetails item in mpartDetailsList)
            {
                string[] result = item.title.Split(delimiterChars);
                if (result[1] == id)
                {
                    return item;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Same gender-and-number match as the PurchaseDetails overload, but over master entries. A
    /// match also copies its cost and master_inventory_id into colorPartCost and colorInventoryId.
    /// </summary>
    SeralizedClassServer.partDetails Utill_GetPartDetail(List<SeralizedClassServer.partDetails> mpartDetailsList, string id)
    {
        if (mpartDetailsList != null)
        {
            char[] delimiterChars = { '_' };
            switch (Singleton<SingletonManager>.Instance.gender)
            {

                case 1:
                    string[] result;
                    foreach (SeralizedClassServer.partDetails item in mpartDetailsList)
                    {
                        result = item.title.Split(delimiterChars);
                        if (result[2] == id && result[1] == "male")
                        {
                            colorPartCost.text = item.cost.ToString();
                            colorInventoryId.text = item.master_inventory_id.ToString();
                            return item;
                        }
                    }
                    break;
                case 2:
                    foreach (SeralizedClassServer.partDetails item in mpartDetailsList)
                    {
                        result = item.title.Split(delimiterChars);
                        if (result[2] == id && result[1] == "female")
                        {
                            colorPartCost.text = item.cost.ToString();
                            colorInventoryId.text = item.master_inventory_id.ToString();
                            return item;
                        }
                    }
                    break;
            }
        }
        return null;
    }
    /// <summary>
    /// Master-list counterpart of the tattoo matcher: it matches on the second title piece only and
    /// leaves the labels alone.
    /// </summary>
    SeralizedClassServer.partDetails Utill_GetTattooDetail(List<SeralizedClassServer.partDetails> mpartDetailsList, string id)
    {
        if (mpartDetailsList != null)
        {
            char[] delimiterChars = { '_' };
            foreach (SeralizedClassServer.partDetails item in mpartDetailsList)
            {
                string[] result = item.title.Split(delimiterChars);
                if (result[1] == id)
                {
                    return item;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns null for every input.
    /// </summary>
    public SeralizedClassServer.Set GetSetFromDataBase(string partType)
    {
        char[] delimiterChars = { '_' };

        string[] result = partType.Split(delimiterChars);
        return null;
    }
    #endregion SaveAndLoadCharacter
    /// <summary>
    /// Camera targets: ZoomIn moves playerCamera to zoomInPos or femaleZoomIn, and ZoomOut moves it
    /// to zoomOutPos.
    /// </summary>
    public GameObject playerPos;
    public GameObject zoomInPos;
    public GameObject femaleZoomIn;
    public GameObject zoomOutPos;
    public GameObject playerCamera;


    void ZoomIn()
    {
        // Only gender 1 uses zoomInPos; any other value, not only 2, uses the female point.
        if (Singleton<SingletonManager>.Instance.gender == 1)
        {
            playerCamera.transform.position = zoomInPos.transform.position;
        }
        else
        {
            playerCamera.transform.position = femaleZoomIn.transform.position;
        }
    }
    void ZoomOut()
    {
        playerCamera.transform.position = zoomOutPos.transform.position;
    }

    /// <summary>
    /// Frames the category being edited. Face categories (haircuts, lips, eyebrows, eyes, nose,
    /// flag) zoom in and body ones zoom out. Beard zooms in for gender 1 but out for gender 2. The
    /// gender 2 table has no skintone case, so picking skintone there leaves the camera where it
    /// was. Unknown names do nothing.
    /// </summary>
    public void SetZoom(string type)
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                switch (type)
                {
                    case "haircuts":
                        ZoomIn();
                        break;
                    case "lips":
                        ZoomIn();
                        break;
                    case "shoes":
                        ZoomOut();
                        break;
                    case "eyebrows":
                        ZoomIn();
                        break;
                    case "eyes":
                        ZoomIn();
                        break;
                    case "nose":
                        ZoomIn();
                        break;
                    case "bottom":
                        ZoomOut();
                        break;
                    case "top":
                        ZoomOut();
                        break;
                    case "beard":
                        ZoomIn();
                        break;
                    case "tattooshoulder":
                        ZoomOut();
                        break;
                    case "tattooknee":
                        ZoomOut();
                        break;
                    case "flag":
                        ZoomIn();
                        break;
                    case "skintone":
                        ZoomOut();
                        break;
                }
                break;
            case 2:
                switch (type)
                {
                    case "haircuts":
                        ZoomIn();
                        break;
                    case "lips":
                        ZoomIn();
                        break;
                    case "shoes":
                        ZoomOut();
                        break;
                    case "eyebrows":
                        ZoomIn();
                        break;
                    case "eyes":
                        ZoomIn();
                        break;
                    case "nose":
                        ZoomIn();
                        break;
                    case "bottom":
                        ZoomOut();
                        break;
                    case "top":
                        ZoomOut();
                        break;
                    case "beard":
                        ZoomOut();
                        break;
                    case "tattooshoulder":
                        ZoomOut();
                        break;
                    case "tattooknee":
                        ZoomOut();
                        break;
                    case "flag":
                        ZoomIn();
                        break;
                }
                break;
        }
    }
    #region CharaterPartSelection

    #region Character Parts Mesh
    #region New Character Mesh Changes
    public GameObject playerCharacterParent;
    /// <summary>
    /// First blend-shape index used by a face feature; each feature occupies five consecutive
    /// shapes from here. On the male body mesh, nose uses 0–4, lips 5–9 and eyes 10–14, while
    /// eyebro 0–4 lives on the separate eyebrow mesh. Female calls pass 0 and 5 directly for lips
    /// and nose, and reuse eyes = 10.
    /// </summary>
    public enum PartStartValue
    {
        lips = 5,
        nose = 0,
        eyes = 10,
        eyebro = 0,
    }
    /// <summary>
    /// Part button last clicked in OnClickPartsTypeSelcetion; for skintone, its Image colour is the
    /// colour recorded.
    /// </summary>
    GameObject skintoneObj;
    /// <summary>
    /// Skinned meshes whose blend shapes and materials carry the face features. bodyGeoBlends and
    /// femaleBodyBlends are the bodies, and eyebroBlend and femaleEyebroBlend the eyebrows.
    /// eyeLashBlends holds the female lashes, whose shape index follows the chosen eye shape.
    /// </summary>
    public GameObject eyeLashBlends;
    public GameObject bodyGeoBlends;
    public GameObject eyebroBlend;
    public GameObject femaleBodyBlends;
    public GameObject femaleEyebroBlend;

    /// <summary>
    /// Renderers whose material _MainTex shows the chosen flag image.
    /// </summary>
    public GameObject maleFlagMat;
    public GameObject femaleFlagMat;

    /// <summary>
    /// Eye materials recoloured by the eyes colour: on the male renderer, those whose name contains
    /// "Male_Diff"; on the female ones, those containing "Female__eye_Mat".
    /// </summary>
    public SkinnedMeshRenderer maleEyeRenderer;
    public SkinnedMeshRenderer[] femaleEyeRenderers;

    /// <summary>
    /// part_enable picks which mesh, blend shape or texture is shown, and color_enable tints it.
    /// Handlers usually call CharacterDesign once with each.
    /// </summary>
    public enum Design
    {
        part_enable,
        color_enable
    }
    private enum CharacterCustomList
    {
        materList,
        userList
    }
    #endregion
    /// <summary>
    /// Applies one change to the active avatar. type is a category and id the zero-based slot,
    /// which is the part number minus one: "top_3" gives 2 and "haircuts_0" gives -1. typeofDesign
    /// says whether to switch or tint, and mcolor is the tint. Each category goes to the overload
    /// matching how the part is built: whole objects, blend shapes, textures or a material colour.
    /// </summary>
    public void CharacterDesign(string type, int id, Design typeofDesign, Color32 mcolor)
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                switch (type)
                {
                    case "haircuts":
                        EnableObjectInArray(haircuts, id, typeofDesign, mcolor);
                        break;
                    case "lips":
                        // Male lips drive body blend shapes 5–9, so id 0 sets shape 5.
                        EnableObjectInArray((int)PartStartValue.lips, id, typeofDesign, mcolor, bodyGeoBlends, "lips");
                        break;
                    case "shoes":
                        EnableShoesInArray(shoes, id, typeofDesign, mcolor, "Male_Shoes_mat");
                        break;
                    case "eyebrows":
                        EnableObjectInArray((int)PartStartValue.eyebro, id, typeofDesign, mcolor, eyebroBlend, "eyebrows");
                        break;
                    case "eyes":
                        // Male eyes drive body shapes 10–14 and are tinted through
                        // maleEyeRenderer.
                        EnableObjectInArray((int)PartStartValue.eyes, id, typeofDesign, mcolor, bodyGeoBlends, maleEyeRenderer, "eyes");
                        break;
                    case "nose":
                        EnableObjectInArray((int)PartStartValue.nose, id, typeofDesign, mcolor, bodyGeoBlends, "nose");
                        break;
                    case "bottom":
                        EnableObjectInArray(bottoms, id, typeofDesign, mcolor);
                        break;
                    case "top":
                        EnableObjectInArray(top, id, typeofDesign, mcolor);
                        break;
                    case "beard":
                        EnableObjectInArray(beard, id, typeofDesign, mcolor);
                        break;
                    case "tattooshoulder":
                        Debug.Log("Type -----:" + type + "Id ------:" + id);
                        // Tattoos are textures placed on the body material whose name contains the
                        // given text, chosen from the RawImage list by id.
                        EnableTattooInArray(tattooshoulderMale, id, typeofDesign, mcolor, bodyGeoBlends, "Male_Shoulder_Tattoo");
                        break;
                    case "tattooknee":
                        EnableTattooInArray(tattookneeMale, id, typeofDesign, mcolor, bodyGeoBlends, "Male_Knee_Tattoo");
                        break;
                    case "flag":
                        // Both genders pick from the same flags list but write into their own flag
                        // renderer.
                        EnableObjectInArray(flags, id, typeofDesign, mcolor, maleFlagMat, "_MainTex");
                        break;
                    case "skintone":
                        // Skintone ignores the slot and tints the body's first material.
                        EnableObjectInArray(id, bodyGeoBlends, mcolor);
                        break;
                }

                break;
            case 2:
                switch (type)
                {
                    case "haircuts":
                        EnableObjectInArray(female_haircuts, id, typeofDesign, mcolor);
                        break;
                    case "lips":
                        // Female lips use shapes 0–4 and female nose 5–9 on femaleBodyBlends.
                        EnableObjectInArray(0, id, typeofDesign, mcolor, femaleBodyBlends, "lips");
                        break;
                    case "shoes":
                        EnableShoesInArray(female_shoes, id, typeofDesign, mcolor, "Female__Shoe_Mat");
                        break;
                    case "eyebrows":
                        EnableObjectInArray(0, id, typeofDesign, mcolor, femaleEyebroBlend, "eyebrows");
                        break;
                    case "eyes":
                        // Female eyes set body shapes 10–14 together with the matching lash shape
                        // 0–4 on eyeLashBlends, and tint every renderer in femaleEyeRenderers.
                        EnableObjectInArray((int)PartStartValue.eyes, id, typeofDesign, mcolor, femaleBodyBlends, eyeLashBlends, femaleEyeRenderers, "eyes");
                        break;
                    case "nose":
                        EnableObjectInArray(5, id, typeofDesign, mcolor, femaleBodyBlends, "nose");
                        break;
                    case "bottom":
                        EnableObjectInArray(female_bottoms, id, typeofDesign, mcolor);
                        break;
                    case "top":
                        EnableObjectInArray(female_top, id, typeofDesign, mcolor);
                        break;
                    case "beard":
                        EnableObjectInArray(female_beard, id, typeofDesign, mcolor);
                        break;
                    case "tattooshoulder":
                        EnableTattooInArray(tattooshoulderFemale, id, typeofDesign, mcolor, femaleBodyBlends, "Female_Shoulder_Tattoo");
                        break;
                    case "tattooknee":
                        EnableTattooInArray(tattookneeFemale, id, typeofDesign, mcolor, femaleBodyBlends, "Female_Knee_Tattoo");
                        break;
                    case "flag":
                        EnableObjectInArray(flags, id, typeofDesign, mcolor, femaleFlagMat, "_MainTex");
                        break;
                    case "skintone":
                        EnableObjectInArray(id, femaleBodyBlends, mcolor);
                        break;
                }

                break;
        }
    }
    /// <summary>
    /// part_enable shows only shoes[id] and hides the rest, so an id outside the array, such as -1
    /// from "shoes_0", hides them all. color_enable colours every material whose name contains
    /// materialName on all shoe objects, not only the active one.
    /// </summary>
    void EnableShoesInArray(GameObject[] obj, int id, Design mdesign, Color32 mcolor, string materialName)
    {
        switch (mdesign)
        {
            case Design.part_enable:
                for (int i = 0; i < obj.Length; i++)
                {
                    if (i == id)
                    {
                        obj[i].SetActive(true);
                    }
                    else
                    {
                        obj[i].SetActive(false);
                    }
                }
                break;
            case Design.color_enable:
                for (int i = 0; i < obj.Length; i++)
                {
                    foreach (Material mat in obj[i].transform.GetComponent<Renderer>().materials)
                    {
                        if (mat.name.Contains(materialName))
                        {
                            mat.color = mcolor;
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Mesh-swap parts (haircuts, top, bottom, beard): part_enable leaves only obj[id] active. For
    /// "haircuts_0" the id is -1, which no index equals, so every haircut is hidden. color_enable
    /// gives the same colour to the material of every object in the array, whichever id is passed.
    /// </summary>
    void EnableObjectInArray(GameObject[] obj, int id, Design mdesign, Color32 mcolor)
    {
        switch (mdesign)
        {
            case Design.part_enable:
                for (int i = 0; i < obj.Length; i++)
                {
                    if (i == id)
                    {
                        obj[i].SetActive(true);
                    }
                    else
                    {
                        obj[i].SetActive(false);
                    }
                }
                break;
            case Design.color_enable:
                for (int i = 0; i < obj.Length; i++)
                {
                    if (i == id)
                    {
                        obj[i].transform.GetComponent<Renderer>().material.color = mcolor;
                    }
                    else
                    {
                        obj[i].transform.GetComponent<Renderer>().material.color = mcolor;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Blend-shape parts: part_enable sets weight 100 on shape obj + id and 0 on the other four of
    /// obj..obj+4. Male lips with obj 5 and id 2 set shape 7 to 100 and 5, 6, 8, 9 to 0; id -1 or
    /// above 4 leaves all five at 0. color_enable skips lips and nose, and for other parts tints
    /// blendObj's material once when id lies within obj..obj+4.
    /// </summary>
    void EnableObjectInArray(int obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, string partName)
    {
        switch (mdesign)
        {
            case Design.part_enable:
                for (int i = obj; i < obj + 5; i++)
                {
                    if (i == id + obj)
                    {
                        blendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(i, 100);
                    }
                    else
                    {
                        blendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(i, 0);
                    }
                }
                break;
            case Design.color_enable:
                if (partName != "lips" && partName != "nose")
                {
                    for (int i = obj; i < obj + 5; i++)
                    {
                        if (i == id)
                        {
                            blendObj.transform.GetComponent<Renderer>().material.color = mcolor;
                        }
                        else
                        {
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Skintone: the first material of the given body mesh takes the colour, whatever the slot.
    /// </summary>
    void EnableObjectInArray(int id, GameObject blendObj, Color32 mcolor)
    {
        blendObj.GetComponent<SkinnedMeshRenderer>().materials[0].color = mcolor;
    }
    /// <summary>
    /// Female eyes: body shapes obj..obj+4 and lash shapes 0..4 move together, with k tracking the
    /// lash index alongside i. With obj 10 and id 1, body shape 11 and lash shape 1 go to 100,
    /// while body 10, 12, 13, 14 and lash 0, 2, 3, 4 go to 0. color_enable tints the named eye
    /// material on every renderer once, when id is between 0 and 4.
    /// </summary>
    void EnableObjectInArray(int obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, GameObject eyeLashBlendObj, SkinnedMeshRenderer[] eyeRenderers, string partName)
    {
        switch (mdesign)
        {
            case Design.part_enable:
                int k = 0;
                for (int i = obj; i < obj + 5; i++)
                {
                    if (i == id + obj)
                    {
                        eyeLashBlendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(id, 100);
                        blendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(i, 100);
                    }
                    else
                    {
                        blendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(i, 0);
                        eyeLashBlendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(k, 0);
                    }
                    k++;
                }
                break;
            case Design.color_enable:
                for (int i = obj; i < obj + 5; i++)
                {
                    if (i == id + obj)
                    {
                        for (int j = 0; j < eyeRenderers.Length; j++)
                        {
                            foreach (Material mat in eyeRenderers[j].materials)
                            {
                                if (mat.name.Contains("Female__eye_Mat"))
                                {
                                    mat.color = mcolor;
                                }
                            }
                        }
                    }
                    else
                    {
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Male eyes: the same five-shape switch on one body mesh. The tint goes to eyeRenderer
    /// materials whose name contains "Male_Diff", when id is between 0 and 4.
    /// </summary>
    void EnableObjectInArray(int obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, SkinnedMeshRenderer eyeRenderer, string partName)
    {
        switch (mdesign)
        {
            case Design.part_enable:
                for (int i = obj; i < obj + 5; i++)
                {
                    if (i == id + obj)
                    {
                        blendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(i, 100);
                    }
                    else
                    {
                        blendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(i, 0);
                    }
                }
                break;
            case Design.color_enable:
                for (int i = obj; i < obj + 5; i++)
                {
                    if (i == id + obj)
                    {
                        foreach (Material mat in eyeRenderer.materials)
                        {
                            if (mat.name.Contains("Male_Diff"))
                            {
                                mat.color = mcolor;
                            }
                        }
                    }
                    else
                    {
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Tattoos: id -1 (part number 0) clears _MainTex on every material whose name contains
    /// matName, removing the tattoo. Otherwise part_enable puts obj[id]'s texture on those
    /// materials, an id past the array changes nothing, and color_enable does nothing.
    /// </summary>
    void EnableTattooInArray(RawImage[] obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, string matName)
    {
        if (id == -1)
        {
            foreach (Material mat in blendObj.GetComponent<SkinnedMeshRenderer>().materials)
            {
                if (mat.name.Contains(matName))
                {
                    mat.SetTexture("_MainTex", null);
                }
            }
            return;
        }

        switch (mdesign)
        {
            case Design.part_enable:
                for (int i = 0; i < obj.Length; i++)
                {
                    if (i == id)
                    {
                        foreach (Material mat in blendObj.GetComponent<SkinnedMeshRenderer>().materials)
                        {
                            if (mat.name.Contains(matName))
                            {
                                mat.SetTexture("_MainTex", obj[i].texture);
                            }
                        }
                    }
                    else
                    {
                    }
                }
                break;
            case Design.color_enable:
                break;
        }
    }
    /// <summary>
    /// Flags: id -1 clears the texName texture on the renderer's material; part_enable sets it from
    /// obj[id]; color_enable does nothing.
    /// </summary>
    void EnableObjectInArray(RawImage[] obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, string texName)
    {
        if (id == -1)
        {
            blendObj.GetComponent<SkinnedMeshRenderer>().material.SetTexture(texName, null);

            return;
        }
        switch (mdesign)
        {
            case Design.part_enable:
                for (int i = 0; i < obj.Length; i++)
                {
                    if (i == id)
                    {
                        blendObj.GetComponent<SkinnedMeshRenderer>().material.SetTexture(texName, obj[i].texture);
                    }
                    else
                    {
                    }
                }
                break;
            case Design.color_enable:
                break;
        }
    }



    #endregion
    /// <summary>
    /// characterPosAndroid is where SetCharacterPosition places the active avatar.
    /// </summary>
    public GameObject characterPosAndroid;
    public GameObject characterPosiOS;
    public GameObject characterZoomPos;
    #region Array Slot Registery
    public int[] lips;
    public int[] nose;
    public int[] eyes;
    public int[] eyebro;

    public string[] skintone;
    #region Face_Properties
    /// <summary>
    /// Flag images shared by both genders; each slot is the flag part number minus one.
    /// </summary>
    public RawImage[] flags;

    /// <summary>
    /// Male tattoo images, indexed by part number minus one.
    /// </summary>
    public RawImage[] tattooshoulderMale;
    public RawImage[] tattookneeMale;
    #endregion
    #region ChracterParts_MESH_Properties
    #region Male_Character_Hair_Parts_Mesh
    /// <summary>
    /// Male meshes per category, each indexed by part number minus one and switched by
    /// EnableObjectInArray, or by EnableShoesInArray for shoes.
    /// </summary>
    public GameObject[] haircuts;
    #endregion
    #region Male_Character_Clothes_Parts_Mesh
    public GameObject[] bottoms;
    public GameObject[] top;
    #endregion
    #region Male_Character_Shoe_Parts_Mesh
    public GameObject[] shoes;
    #endregion
    #region Male_Character_Beard_Parts_Mesh
    public GameObject[] beard;
    #endregion
    #endregion
    #region FemaleCharacater
    #region Face_Properties
    /// <summary>
    /// Female tattoo images, indexed like the male ones.
    /// </summary>
    public RawImage[] tattooshoulderFemale;
    public RawImage[] tattookneeFemale;
    #endregion
    #region Female_Character_Hair_Parts_Mesh
    /// <summary>
    /// Female meshes per category, indexed by part number minus one like the male arrays.
    /// </summary>
    public GameObject[] female_haircuts;
    #endregion
    #region Female_Character_Clothes_Parts_Mesh
    public GameObject[] female_bottoms;
    public GameObject[] female_top;
    #endregion
    #region Female_Character_Shoe_Parts_Mesh
    public GameObject[] female_shoes;
    #endregion
    #region Female_Character_Beard_Parts_Mesh
    public GameObject[] female_beard;
    #endregion
    #endregion
    #endregion


    /// <summary>
    /// ScrollRect of the open category list, moved by the category scroll buttons.
    /// </summary>
    private ScrollRect partsCategory;
    /// <summary>
    /// ScrollRect of the gender's part list, chosen in SetSelectedGender.
    /// </summary>
    private ScrollRect parts;
    #endregion

    /// <summary>
    /// Category scroll step, 1 / (slots × 9), recomputed whenever a category opens.
    /// </summary>
    private float incrementer;
    #region Selcetion Controllers
    #region selcetion for catagory
    /// <summary>
    /// Gender buttons store 1 for male or 2 for female on SingletonManager, then rebuild the
    /// screen.
    /// </summary>
    public void OnClickMale()
    {
        Singleton<SingletonManager>.Instance.gender = 1;
        SetSelectedGender();
    }
    public void OnClickFeMale()
    {
        Singleton<SingletonManager>.Instance.gender = 2;
        SetSelectedGender();
    }
    /// <summary>
    /// Both character arrows do the same thing: flip the gender between 1 and 2 and rebuild. Any
    /// other stored value does nothing.
    /// </summary>
    public void OnClickLeftArrowForChar_selection()
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                Singleton<SingletonManager>.Instance.gender = 2;
                SetSelectedGender();
                break;
            case 2:
                Singleton<SingletonManager>.Instance.gender = 1;
                SetSelectedGender();
                break;
        }
    }
    public void OnClickRightArrowForChar_selection()
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                Singleton<SingletonManager>.Instance.gender = 2;
                SetSelectedGender();
                break;
            case 2:
                Singleton<SingletonManager>.Instance.gender = 1;
                SetSelectedGender();
                break;
        }
    }
    /// <summary>
    /// Category tab click, where obj's name is the category. The active avatar's
    /// UpdatePlayerCustomDetails gets check(2) first. Then the camera is framed, the category
    /// opens, and the design panel replaces the colour panel.
    /// </summary>
    public void OnClickPartsSelcetion(GameObject obj)
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                Characters[1].GetComponent<UpdatePlayerCustomDetails>().check(2);
                break;
            case 2:
                Characters[2].GetComponent<UpdatePlayerCustomDetails>().check(2);
                break;
        }
        SetZoom(obj.name);
        CharacterPartSelection(obj.name);
        CharacterPartDesinPanel.SetActive(true);
        CharacterPartColorSelectionPanel.SetActive(false);
    }
    /// <summary>
    /// Routes to the male or female category panel; other gender values do nothing.
    /// </summary>
    void CharacterPartSelection(string name)
    {
        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                CharacterPartSelection(name, male_CharacterPartCatagoryPanel);
                break;
            case 2:
                CharacterPartSelection(name, female_CharacterPartCatagoryPanel);
                break;
           
        }
    }
    /// <summary>
    /// Palette for a bare category name; same mapping as Utill_GetColorsList. Skintone and unknown
    /// names give null.
    /// </summary>
    private string[] GetColors(string partname)
    {
        string[] part = null;
        switch (partname)
        {
            case "lips":
                part = null;
                break;
            case "eyebrows":
                part = eyebrows_color;
                break;
            case "nose":
                part = null;
                break;
            case "eyes":
                part = common_color;
                break;
            case "shoes":
                part = common_color;
                break;
            case "haircuts":
                part = haircuts_color;
                break;
            case "bottom":
                part = common_color;
                break;
            case "top":
                part = common_color;
                break;
            case "beard":
                part = beard_color;
                break;
            case "flag":
                part = null;
                break;
            case "tattooshoulder":
                part = null;
                break;
            case "tattooknee":
                part = null;
                break;
        }

        return part;
    }
    /// <summary>
    /// Swatch names for a bare category name, index-aligned with GetColors for the same name.
    /// </summary>
    private string[] GetColorNames(string partname)
    {
        string[] part = null;
        switch (partname)
        {
            case "lips":
                part = null;
                break;
            case "eyebrows":
                part = eyebrowColorNames;
                break;
            case "nose":
                part = null;
                break;
            case "eyes":
                part = commonColorNames;
                break;
            case "shoes":
                part = commonColorNames;
                break;
            case "haircuts":
                part = haircutColorNames;
                break;
            case "bottom":
                part = commonColorNames;
                break;
            case "top":
                part = commonColorNames;
                break;
            case "beard":
                part = beardColorNames;
                break;
            case "flag":
                part = null;
                break;
            case "tattooshoulder":
                part = null;
                break;
            case "tattooknee":
                part = null;
                break;
        }

        return part;
    }
    /// <summary>
    /// Both take a bare category such as "top", not a part name.
    /// </summary>
    public string[] GetPartColorList(string partType)
    {
        return GetColors(partType.ToString());
    }
    public string[] GetPartColorNameList(string partType)
    {
        return GetColorNames(partType.ToString());
    }
    /// <summary>
    /// Hex colour stored in the local custom list for the part's category. Gender 1 reads the male
    /// list and any other value the female one.
    /// </summary>
    string GetPartSelectedColor(string partType)
    {
        char[] delimiterChars = { '_' };

        string[] result = partType.Split(delimiterChars);
        if (Singleton<SingletonManager>.Instance.gender == 1)
        {
            switch (result[0])
            {
                case "lips":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.lips != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.lips.color;
                    }
                    break;
                case "eyebrows":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyebrows != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyebrows.color;
                    }
                    break;
                case "nose":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.nose != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.nose.color;
                    }
                    break;
                case "eyes":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyes != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.eyes.color;
                    }
                    break;
                case "shoes":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.shoes != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.shoes.color;
                    }
                    break;
                case "haircuts":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.haircuts != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.haircuts.color;
                    }
                    break;
                case "bottom":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.bottom != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.bottom.color;
                    }
                    break;
                case "top":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.top != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.top.color;
                    }
                    break;
                case "beard":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.beard != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.beard.color;
                    }
                    break;
                case "flag":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.flag != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.flag.color;
                    }
                    break;
                case "tattooshoulder":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooshoulder != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooshoulder.color;
                    }
                    break;
                case "tattooknee":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooknee != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.tattooknee.color;
                    }
                    break;
                case "skintone":
                    if (Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.skintone != null)
                    {
                        return Singleton<SingletonManager>.Instance.mMaleCharacterCustomList.skintone.color;
                    }
                    break;
            }
        }
        else
        {
            switch (result[0])
            {
                case "lips":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.lips != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.lips.color;
                    }
                    break;
                case "eyebrows":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyebrows != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyebrows.color;
                    }
                    break;
                case "nose":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.nose != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.nose.color;
                    }
                    break;
                case "eyes":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyes != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.eyes.color;
                    }
                    break;
                case "shoes":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.shoes != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.shoes.color;
                    }
                    break;
                case "haircuts":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.haircuts != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.haircuts.color;
                    }
                    break;
                case "bottom":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.bottom != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.bottom.color;
                    }
                    break;
                case "top":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.top != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.top.color;
                    }
                    break;
                case "beard":
                    break;
                case "flag":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.flag != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.flag.color;
                    }
                    break;
                case "tattooshoulder":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooshoulder != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooshoulder.color;
                    }
                    break;
                case "tattooknee":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooknee != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.tattooknee.color;
                    }
                    break;
                case "skintone":
                    if (Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.skintone != null)
                    {
                        return Singleton<SingletonManager>.Instance.mFemaleCharacterCustomList.skintone.color;
                    }
                    break;
            }
        }
        // Fallback for a null entry, an unknown category or a female beard.
        return "#000000";
    }
    /// <summary>
    /// Applies and records a bought part for CharacterPartTypeName; the type argument is not read.
    /// It settles the buttons, switches the part in with its stored colour, and tints it with
    /// colorCode. It then records the part and colorCode and caches the colour. "haircuts_4" ends
    /// in CharacterDesign("haircuts", 3, ...).
    /// </summary>
    public void PurchaseSuccess(int type)
    {
        char[] delimiterChars = { '_' };

        string[] result = CharacterPartTypeName.Split(delimiterChars);
        StartCoroutine(waitForEnableGameObject(result[0], result[1]));

        PurchaseButton purchaseButton = GetPurchaseButtonBasedOnItemType(result[0].Trim());
        // A bare haircut or beard counts as a normal-button purchase.
        if (IsBaldHair(result[0].Trim(), CharacterPartTypeName, false) || IsBaldBeard(result[0].Trim(), CharacterPartTypeName, false))
        {
            purchaseButton = normalPurchaseButton;
        }
        // A normal-button part is now owned, so its button hides. The item-colour button stays
        // visible, as SetPurchaseButton does for owned parts, and the swatch colour button hides
        // below.
        if (purchaseButton == normalPurchaseButton)
        {
            purchaseButton.Toggle(false);
        }
        else
        {
            purchaseButton.Toggle(true);
        }

        colorPurchaseButton.Toggle(false);
        string partcolor = GetPartSelectedColor(CharacterPartTypeName);
        Color32 color = SingletonManager.HexToColor(partcolor);
        // part_enable runs first with the stored colour, then color_enable with colorCode, so the
        // tint on screen is the one the user picked.
        CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.part_enable, color);
        CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.color_enable, colorCode);

        // The colour is also cached locally under the part name, which OnClickPartsTypeSelcetion
        // and the arrows read back on the next visit.
        UpdatePartSelectedToDataBase(CharacterPartTypeName, color);
        UpdateColorSelectedToDataBase(CharacterPartTypeName, colorCode);
        partcolor = SingletonManager.ColorToHex(colorCode);
        CustomizationColorSaver.SaveItemColor(CharacterPartTypeName, partcolor);
        Singleton<SingletonManager>.Instance.SetCharacterCustomDetailsBasedOnGender();
    }
    /// <summary>
    /// Opens a category in the given gender panel. This is the same flow as Init, plus the scroll
    /// arrows and skintone preview handling. ToggleArrows runs at the end, on the new category's
    /// content and first part.
    /// </summary>
    void CharacterPartSelection(string name, GameObject partTypesPanel)
    {
        int partCount = partTypesPanel.transform.childCount;
        for (int i = 0; i < partCount; i++)
        {
            if (name.Trim().Equals(partTypesPanel.transform.GetChild(i).gameObject.name.Trim()))
            {
                // The category scroll arrows are turned on for every opened category.
                downArrow.SetActive(true);
                upArrow.SetActive(true);
                partTypesPanel.transform.GetChild(i).gameObject.SetActive(true);
                GameObject go = partTypesPanel.transform.GetChild(i).gameObject;
                partsCategory = go.GetComponent<ScrollRect>();
                GameObject childParent = go.transform.GetChild(0).gameObject;
                CharacterPartTypeScrollContent = childParent.transform.GetChild(0).gameObject;
                incrementer = 1.0f / (CharacterPartTypeScrollContent.transform.childCount * 9);
                GameObject CharacterPartTypeScrollContentFirstChild = CharacterPartTypeScrollContent.transform.GetChild(0).gameObject;
                GameObject CharacterPartTypeChild = CharacterPartTypeScrollContentFirstChild.transform.GetChild(0).gameObject;
                CharacterPartTypeName = CharacterPartTypeChild.name;
                // Skintone parts have no sprite, so the preview shows the slot button's colour
                // with the sprite cleared. Other parts copy both colour and sprite.
                if (name == "skintone")
                {
                    CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().color = CharacterPartTypeChild.transform.GetComponent<Image>().color;
                    CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().sprite = null;
                }
                else
                {
                    CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().color = CharacterPartTypeChild.transform.GetComponent<Image>().color;
                    CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().sprite = CharacterPartTypeChild.transform.GetComponent<Image>().sprite;
                }
                char[] delimiterChars = { '_' };

                string[] result = CharacterPartTypeName.Split(delimiterChars);
                StartCoroutine(waitForEnableGameObject(result[0], result[1]));
                if (!IsBaldHair(name.Trim(), CharacterPartTypeName) && !IsBaldBeard(name.Trim(), CharacterPartTypeName))
                {
                    SetPurchaseButton(name.Trim());
                }
            }
            else
            {
                partTypesPanel.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        ToggleArrows();
    }
    #endregion
    #region selCetion For Type And set Enable
    /// <summary>
    /// Part button click, where obj's name, such as "top_3", becomes the current part. The part is
    /// previewed with its last saved colour, the category default, or the button's own colour for
    /// skintone. It is recorded at once only where no colour purchase is involved: an owned bare
    /// haircut or beard, parts without colours via PartsTypeSelcetion, and skintone's colour.
    /// </summary>
    public void OnClickPartsTypeSelcetion(GameObject obj)
    {
        CharacterPartTypeName = obj.name;
        skintoneObj = obj;
        CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().sprite = obj.transform.GetComponent<Image>().sprite;
        CharacterPartDesinPanel.SetActive(true);
        CharacterPartColorSelectionPanel.SetActive(false);
        char[] delimiterChars = { '_' };

        string[] result = CharacterPartTypeName.Split(delimiterChars);
        StartCoroutine(waitForEnableGameObject(result[0], result[1]));

        Color32 color = new Color(0.5f, 1.0f, 0.5f, 1.0f);
        // The locally saved colour for this exact part wins. When there is none, GetDefaultColor
        // sets colorCode for categories that have a default; its returned name is not needed here.
        string colorValue = CustomizationColorSaver.GetItemLastColor(CharacterPartTypeName);
        colorCode = SingletonManager.HexToColor(colorValue);
        if (string.IsNullOrEmpty(colorValue))
        {
            string colorRef = GetDefaultColor(CharacterPartTypeName);
        }
        color = colorCode;



        var purchaseData = Utill_GetPartPurchaseDetail(CharacterPartTypeName);
        bool skintone = false;
        // Skintone takes its colour from the clicked button's Image rather than from a saved
        // value.
        if (result[0] == "skintone")
        {
            skintone = true;
            CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().color = obj.transform.GetComponent<Image>().color;
            color = obj.transform.GetComponent<Image>().color;
            Debug.Log("<color=Red>" + color + obj.transform.GetComponent<Image>().color + "</color>");
        }
        ToggleArrows();
        // Colour is applied before the part is switched; color_enable tints a whole array or mesh,
        // so it does not depend on which part is active.
        CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.color_enable, color);
        CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.part_enable, color);
        // These calls also set the buttons for haircuts and beards, and an owned bare haircut or
        // beard is recorded as selected straight away.
        if (IsBaldHair(result[0].Trim(), CharacterPartTypeName) || IsBaldBeard(result[0].Trim(), CharacterPartTypeName))
        {
            var purchasedatanull = Utill_GetPartPurchaseDetail(CharacterPartTypeName);
            if (purchasedatanull != null)
            {
                UpdatePartSelectedToDataBase(CharacterPartTypeName, color);
            }
        }
        // Lips, nose, flag and tattoos have no colour step, so PartsTypeSelcetion applies and
        // records them if owned, or shows their price.
        if (!IsColorPurchase(result[0]) && !skintone)
        {
            PartsTypeSelcetion();
        }
        // For skintone only the colour is recorded here, read again from the clicked button.
        if (skintone)
        {
            color = skintoneObj.transform.GetComponent<Image>().color;
            UpdateColorSelectedToDataBase(CharacterPartTypeName, color);

        }

    }
    /// <summary>
    /// Applies and records CharacterPartTypeName if it is owned. If not, it shows the purchase
    /// button with master cost and id. Skintone, reached here only when saved selections are
    /// replayed, takes its saved colour and has no purchase button.
    /// </summary>
    void PartsTypeSelcetion()
    {
        var purchaseData = Utill_GetPartPurchaseDetail(CharacterPartTypeName);
        var dat = Utill_GetPartDetail(CharacterPartTypeName);
        char[] delimiterChars = { '_' };

        string[] result = CharacterPartTypeName.Split(delimiterChars);
        PurchaseButton purchaseButton = GetPurchaseButtonBasedOnItemType(result[0].Trim());
        // A bare haircut or bare beard uses the normal button.
        if (IsBaldHair(result[0].Trim(), CharacterPartTypeName, false) || IsBaldBeard(result[0].Trim(), CharacterPartTypeName, false))
        {
            purchaseButton = normalPurchaseButton;
        }
        if (purchaseData != null)
        {
            StartCoroutine(waitForEnableGameObject(result[0], result[1]));
            // The colour passed to part_enable only matters for skintone, whose overload tints
            // whatever the mode; other parts are switched in without a tint change.
            Color32 color = new Color(0, 0, 0, 1);
            if (result[0] == "skintone")
            {
                color = SingletonManager.HexToColor(GetPartSelectedColor(CharacterPartTypeName));
                UpdateColorSelectedToDataBase(CharacterPartTypeName, color);
            }
            CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.part_enable, color);
            // An owned normal-button part hides its button, while an owned item-colour part keeps
            // its button for colour purchases.
            if (purchaseButton == normalPurchaseButton)
            {
                purchaseButton.Toggle(false);
            }
            else if (purchaseButton != null)
            {
                purchaseButton.Toggle(true);
            }
            UpdatePartSelectedToDataBase(CharacterPartTypeName, color);
        }
        else if (purchaseButton != null)
        {
            purchaseButton.Toggle(true);
            purchaseButton.SetCost(dat.cost.ToString());
            purchaseButton.SetID(dat.master_inventory_id.ToString());
        }
    }
    IEnumerator waitForEnableGameObject(string name, string id)
    {
        yield return null;
    }
    public void OnClickPartsTypeDesignSelcetion(GameObject obj)
    {
    }
    /// <summary>
    /// Opens the colour panel for the current part. It clears the old swatches, then creates one
    /// ColorPrefab per palette entry, named after the matching colour name and tinted with its hex
    /// value, and subscribes OnColorClick. Categories without a palette get an empty panel.
    /// </summary>
    public void OnClickPartsTypeColorPanelEnable()
    {
        colorPurchaseButton.Toggle(false);
        CharacterPartDesinPanel.SetActive(false);
        CharacterPartColorSelectionPanel.SetActive(true);
        // Destroy takes effect at the end of the frame, so the old swatches are still children
        // while the new ones are added.
        ClearGrid(CharacterPartColorSelectionScrollContent);
        char[] delimiterChars = { '_' };
        string[] result = CharacterPartTypeName.Split(delimiterChars);
        // The category piece, e.g. "top" from "top_3", selects both arrays; they share length and
        // order, so colorNames[i] names colors[i].
        string[] colors = GetPartColorList(result[0]);
        string[] colorNames = GetPartColorNameList(result[0]);
        var purchaseData = Utill_GetPartPurchaseDetail(CharacterPartTypeName);
        if (colors != null)
        {
            GameObject[] colorPrefabArray = new GameObject[colors.Length];
            int i = 0;
            foreach (string item in colors)
            {
                colorPrefabArray[i] = GameObject.Instantiate(ColorPrefab);
                colorPrefabArray[i].name = colorNames[i];
                colorPrefabArray[i].transform.SetParent(CharacterPartColorSelectionScrollContent, false);
                colorPrefabArray[i].transform.GetComponent<Image>().color = SingletonManager.HexToColor(item.ToString().Trim());
                ColorController classRef = colorPrefabArray[i].transform.GetComponent<ColorController>();
                classRef.OnColorClick += OnColorClick;
                // Each swatch is initialised with whether the part itself is owned.
                if (purchaseData == null)
                {
                    classRef.Initialize(false);
                }
                else
                {
                    classRef.Initialize(true);
                }
                i++;
            }
        }
    }
    /// <summary>
    /// Destroys every child of the given transform; null does nothing.
    /// </summary>
    void ClearGrid(Transform mtransform)
    {
        if (mtransform != null)
        {
            foreach (Transform item in mtransform)
            {
                if (item != null)
                {

                    GameObject.Destroy(item.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Swatch click: previews the colour at once, then checks ownership. The part must be owned and
    /// this colour name must be among its owned colours. Then the colour is cached locally and both
    /// part and colour are recorded. Otherwise the colour purchase button is shown and nothing is
    /// recorded.
    /// </summary>
    public void OnColorClick(ColorController mColorController, string colorName)
    {
        partColorName = colorName;
        colorRef = mColorController;
        char[] delimiterChars = { '_' };
        string[] result = CharacterPartTypeName.Split(delimiterChars);
        Color32 color = mColorController.transform.GetComponent<Image>().color;
        colorCode = color;
        CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.color_enable, color);
        SeralizedClassServer.partDetails dat = Utill_GetPartDetail(CharacterPartTypeName);
        var purchaseData = Utill_GetPartPurchaseDetail(CharacterPartTypeName);

        // The colour lookup runs only for owned parts, and it toggles colorPurchaseButton itself
        // as well.
        SeralizedClassServer.PurchaseDetails data = purchaseData != null ? Utill_GetColorPartPurchaseDetail(CharacterPartTypeName) : null;
        if (data != null)
        {

            ToggleColorPurchaseButton(false);
            string item = SingletonManager.ColorToHex(color);
            CustomizationColorSaver.SaveItemColor(CharacterPartTypeName, item);
            UpdatePartSelectedToDataBase(CharacterPartTypeName, color);
            UpdateColorSelectedToDataBase(CharacterPartTypeName, color);

        }
        else
        {
            ToggleColorPurchaseButton(true);
        }
    }
    /// <summary>
    /// Sets the button's GameObject active state directly rather than going through
    /// PurchaseButton.Toggle.
    /// </summary>
    private void ToggleColorPurchaseButton(bool isActive)
    {
        colorPurchaseButton.gameObject.SetActive(isActive);
    }
    /// <summary>
    /// Sets colorCode to the default for the current part's category and returns that colour's
    /// swatch name. The default hex sits at the same palette index as the returned name: "#00308f"
    /// is common_color[4], and commonColorNames[4] is "blue". The category comes from
    /// CharacterPartTypeName, not from partType.
    /// </summary>
    public string GetDefaultColor(string partType)
    {
        char[] delimiterChars = { '_' };

        string[] result = CharacterPartTypeName.Split(delimiterChars);
        switch (result[0])
        {
            case "lips":
                break;
            case "eyebrows":
                colorCode = SingletonManager.HexToColor("#EC8B4C");
                return "brick";
            case "nose":
                break;
            case "eyes":
                colorCode = SingletonManager.HexToColor("#000000");
                return "black";
            case "shoes":
                colorCode = SingletonManager.HexToColor("#00308f");
                return "blue";
            case "haircuts":
                colorCode = SingletonManager.HexToColor("#DD5700");
                return "brick";
            case "bottom":
                colorCode = SingletonManager.HexToColor("#125e08");
                return "green";
            case "top":
                colorCode = SingletonManager.HexToColor("#125e08");
                return "green";
            case "beard":
                colorCode = SingletonManager.HexToColor("#000000");
                return "black";
            case "flag":
                break;
            case "tattooshoulder":
                break;
            case "tattooknee":
                break;
            case "skintone":
                break;
        }
        // Lips, nose, flag, tattoos, skintone and unknown categories return "black" and leave
        // colorCode unchanged.
        return "black";

    }
    public void OnClickPartsTypeColorSelection(GameObject obj)
    {

    }
    /// <summary>
    /// Returns from the colour panel to the design panel.
    /// </summary>
    public void OnClickPartsTypeColorPanelClose()
    {
        CharacterPartColorSelectionPanel.SetActive(false);
        CharacterPartDesinPanel.SetActive(true);
    }
    #endregion
    #region selCetion for Part Navigation Arrows
    /// <summary>
    /// Finds the current part among the content slots. The left arrow shows unless it is slot 0,
    /// and the right arrow unless it is the last slot. With 5 slots, slot 0 hides only the left
    /// arrow and slot 4 only the right. If no slot matches, both keep their previous state.
    /// </summary>
    void ToggleArrows()
    {
        for (int i = 0; i < CharacterPartTypeScrollContent.transform.childCount; i++)
        {
            if (CharacterPartTypeName.Trim().Equals(CharacterPartTypeScrollContent.transform.GetChild(i).gameObject.name))
            {
                if (i != 0)
                {
                    leftArrow.SetActive(true);
                }
                else
                {
                    leftArrow.SetActive(false);
                }

                if (i != CharacterPartTypeScrollContent.transform.childCount - 1)
                {
                    rightArrow.SetActive(true);
                }
                else
                {
                    rightArrow.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Moves to the previous part in the open list: slot i-1's button becomes current, then the
    /// same preview and recording steps as a part button click follow. On slot 0 nothing changes.
    /// </summary>
    public void OnClickLeftArrow()
    {

        for (int i = 0; i < CharacterPartTypeScrollContent.transform.childCount; i++)
        {
            if (CharacterPartTypeName.Trim().Equals(CharacterPartTypeScrollContent.transform.GetChild(i).gameObject.name))
            {
                if (i != 0)
                {
                    GameObject go = CharacterPartTypeScrollContent.transform.GetChild(i - 1).gameObject;
                    GameObject CharacterPartTypeChild = go.transform.GetChild(0).gameObject;
                    CharacterPartTypeName = CharacterPartTypeChild.name;
                    CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().sprite = CharacterPartTypeChild.transform.GetComponent<Image>().sprite;
                    char[] delimiterChars = { '_' };

                    string[] result = CharacterPartTypeName.Split(delimiterChars);
                    StartCoroutine(waitForEnableGameObject(result[0], result[1]));
                    Color32 color = new Color(0.5f, 1.0f, 0.5f, 1.0f);
                    // Saved colour for the part, or else the category default through
                    // GetDefaultColor, as in OnClickPartsTypeSelcetion.
                    string colorValue = CustomizationColorSaver.GetItemLastColor(CharacterPartTypeName);
                    colorCode = SingletonManager.HexToColor(colorValue);
                    if (string.IsNullOrEmpty(colorValue))
                    {
                        string colorRef = GetDefaultColor(CharacterPartTypeName);
                    }
                    color = colorCode;



                    bool skintone = false;
                    if (result[0] == "skintone")
                    {
                        skintone = true;
                        CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().color = CharacterPartTypeChild.transform.GetComponent<Image>().color;
                        color = CharacterPartTypeChild.transform.GetComponent<Image>().color;
                    }
                    CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.color_enable, color);
                    CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.part_enable, color);

                    if (IsBaldHair(result[0].Trim(), CharacterPartTypeName) || IsBaldBeard(result[0].Trim(), CharacterPartTypeName))
                    {
                        var purchasedatanull = Utill_GetPartPurchaseDetail(CharacterPartTypeName);
                    }
                    // Parts without colour are applied or priced by PartsTypeSelcetion; skintone
                    // records its colour just below.
                    if (!IsColorPurchase(result[0]) && !skintone)
                    {
                        PartsTypeSelcetion();
                    }
                    if (skintone)
                    {
                        UpdateColorSelectedToDataBase(CharacterPartTypeName, color);
                    }
                    // Ends the search once the current part has changed.
                    break;
                }
            }
        }

        // The arrows follow the new position, or stay as they were if nothing matched.
        ToggleArrows();
    }
    /// <summary>
    /// Moves to the next part with the same steps as OnClickLeftArrow; on the last slot nothing
    /// changes.
    /// </summary>
    public void OnClickRightArrow()
    {
        for (int i = 0; i < CharacterPartTypeScrollContent.transform.childCount; i++)
        {
            if (CharacterPartTypeName.Trim().Equals(CharacterPartTypeScrollContent.transform.GetChild(i).gameObject.name))
            {
                if (i != CharacterPartTypeScrollContent.transform.childCount - 1)
                {
                    GameObject go = CharacterPartTypeScrollContent.transform.GetChild(i + 1).gameObject;
                    GameObject CharacterPartTypeChild = go.transform.GetChild(0).gameObject;
                    CharacterPartTypeName = CharacterPartTypeChild.name;
                    CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().sprite = CharacterPartTypeChild.transform.GetComponent<Image>().sprite;
                    char[] delimiterChars = { '_' };

                    string[] result = CharacterPartTypeName.Split(delimiterChars);
                    StartCoroutine(waitForEnableGameObject(result[0], result[1]));
                    Color32 color = new Color(0.5f, 1.0f, 0.5f, 1.0f);
                    string colorValue = CustomizationColorSaver.GetItemLastColor(CharacterPartTypeName);
                    colorCode = SingletonManager.HexToColor(colorValue);
                    if (string.IsNullOrEmpty(colorValue))
                    {
                        string colorRef = GetDefaultColor(CharacterPartTypeName);
                    }
                    color = colorCode;



                    bool skintone = false;
                    if (result[0] == "skintone")
                    {
                        skintone = true;
                        CharacterPartDesinPanel.transform.GetChild(0).GetComponent<Image>().color = CharacterPartTypeChild.transform.GetComponent<Image>().color;
                        color = CharacterPartTypeChild.transform.GetComponent<Image>().color;
                    }
                    CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.color_enable, color);
                    CharacterDesign(result[0], int.Parse(result[1]) - 1, Design.part_enable, color);

                    if (IsBaldHair(result[0].Trim(), CharacterPartTypeName) || IsBaldBeard(result[0].Trim(), CharacterPartTypeName))
                    {
                        var purchasedatanull = Utill_GetPartPurchaseDetail(CharacterPartTypeName);
                    }
                    if (!IsColorPurchase(result[0]) && !skintone)
                    {
                        PartsTypeSelcetion();
                    }
                    if (skintone)
                    {
                        UpdateColorSelectedToDataBase(CharacterPartTypeName, color);
                    }
                    // The break is needed here. CharacterPartTypeName now names slot i+1, so
                    // carrying on with the loop would match again and step on to the end of the
                    // list.
                    break;
                }
            }
        }

        ToggleArrows();
    }
    #endregion
    #endregion Selcetion Controllers
    /// <summary>
    /// Buys the current part using the price and id in partCost and partInventoryId. Any colorCheck
    /// but 2 sends one ColorPurchase with partName, and 0 returns right after. For 2, that call is
    /// skipped and one is sent with GetDefaultColor's name instead, which also resets colorCode.
    /// The loading icon is registered with the back-button holder and shown.
    /// </summary>
    public void OnClickPurchase(int colorCheck, string partName)
    {

        BackBtnController.Instance.screenHolder.Add(Singleton<UIManager>.Instance.mainMenuController.loadingIcon);
        Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(true);

        string valueText = partCost.text;
        string inventoryIDText = partInventoryId.text;
        if (colorCheck != 2)
        {
            mInventoryPurchaseController.ColorPurchase(int.Parse(inventoryIDText), int.Parse(valueText), partName, colorCheck);
        }
        if (colorCheck == 0)
        {
            return;
        }
        Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(true);
        if (colorCheck == 2)
        {
            mInventoryPurchaseController.ColorPurchase(int.Parse(inventoryIDText), int.Parse(valueText), GetDefaultColor(CharacterPartTypeName), colorCheck);
        }
    }
    /// <summary>
    /// Same colorCheck handling as OnClickPurchase but with the given price, id and name; for
    /// colorCheck 2 it sends partName rather than a default colour.
    /// </summary>
    void OnColorPurchase(int colorCheck, string value, string inventoryID, string partName)
    {
        Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(true);
        if (colorCheck != 2)
        {
            mInventoryPurchaseController.ColorPurchase(int.Parse(inventoryID), int.Parse(value), partName, colorCheck);
        }
        if (colorCheck == 0)
        {
            return;
        }
        Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(true);
        if (colorCheck == 2)
        {
            mInventoryPurchaseController.ColorPurchase(int.Parse(inventoryID), int.Parse(value), partName, colorCheck);
        }
    }
    /// <summary>
    /// Buys the swatch colour partColorName using the price and id on colorPurchaseButton's labels.
    /// Owned part or not, this ends in one ColorPurchase call with colorCheck 1.
    /// </summary>
    public void OnClickColorPurchase()
    {
        BackBtnController.Instance.screenHolder.Add(Singleton<UIManager>.Instance.mainMenuController.loadingIcon);
        Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(true);
        string valueText = colorPurchaseButton.partCostText.text;
        string inventoryIDText = colorPurchaseButton.idText.text;
        var purchaseData = Utill_GetPartPurchaseDetail(CharacterPartTypeName);
        Color32 initialcolor = colorCode;
        if (purchaseData == null)
        {
            colorCode = initialcolor;
            OnColorPurchase(1, valueText, inventoryIDText, partColorName);
        }
        else
        {
            colorCode = initialcolor;
            mInventoryPurchaseController.ColorPurchase(int.Parse(inventoryIDText), int.Parse(valueText), partColorName, 1);
        }
    }

    /// <summary>
    /// Sends the serialised look along with the session credentials and gender. The reply is
    /// handled in ServerResponseForUserUpdate.
    /// </summary>
    public void UserCharacterCustomUpdate(string character_custom_data)
    {
        FitnessApi request = new FitnessApi(ServerConstant.USER_UPDATE, ServerResponseForUserUpdate);
        request.param("userId", Singleton<ServerAPIManager>.Instance.userID);
        request.param("accessToken", Singleton<ServerAPIManager>.Instance.accessToken);
        request.param("character_customization", character_custom_data);
        request.param("gender", Singleton<SingletonManager>.Instance.gender);

        request.post(Singleton<UIManager>.Instance.mainMenuController);
    }

    /// <summary>
    /// Handles the save reply. Code 1 clears the loading icon from the back-button holder, asks
    /// UserGetDetailController to reload the user details, and then shows the icon again. Code 207
    /// and every other code show the network error alert. A null output also shows the alert and
    /// logs the raw text.
    /// </summary>
    void ServerResponseForUserUpdate(System.Collections.IDictionary output, string text, string error, int responseCode, System.Collections.IDictionary inCustomData)
    {
        if (output != null)
        {
            string responseInfo = (string)output["responseInfo"];

            switch (responseCode)
            {
                case 1:
                    BackBtnController.Instance.screenHolder.Remove(Singleton<UIManager>.Instance.mainMenuController.loadingIcon);
                    Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(false);
                    Singleton<UIManager>.Instance.mainMenuController.gameObject.GetComponent<UserGetDetailController>().CallUserGetDetailApi();
                    Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(true);
                    break;
                case 207:

                    BackBtnController.Instance.screenHolder.Remove(Singleton<UIManager>.Instance.mainMenuController.loadingIcon);
                    Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(false);
                    // The alert is opened through its controller's Initialize with null, and its
                    // text is set afterwards.
                    Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
                    Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Network Error! Please try again";
                    break;



                default:

                    BackBtnController.Instance.screenHolder.Remove(Singleton<UIManager>.Instance.mainMenuController.loadingIcon);
                    Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(false);
                    Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
                    Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Network Error! Please try again";
                    break;
            }

        }
        else
        {
            // Without output, the alert GameObject is activated directly instead of through
            // Initialize.
            BackBtnController.Instance.screenHolder.Remove(Singleton<UIManager>.Instance.mainMenuController.loadingIcon);
            Singleton<UIManager>.Instance.mainMenuController.loadingIcon.SetActive(false);
            Singleton<UIManager>.Instance.mainMenuController.AlertPop.SetActive(true);
            Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Network Error! Please try again";
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
        }
    }

    /// <summary>
    /// Category list scroll arrows, turned on whenever CharacterPartSelection opens a category.
    /// </summary>
    public GameObject upArrow;
    public GameObject downArrow;
    /// <summary>
    /// Colour panel and the content that holds its swatches.
    /// </summary>
    public GameObject CharacterPartColorSelectionPanel;
    public Transform CharacterPartColorSelectionScrollContent;
    /// <summary>
    /// Swatch template; it must carry an Image and a ColorController.
    /// </summary>
    public GameObject ColorPrefab;
    /// <summary>
    /// Avatars indexed by gender: 1 male, 2 female.
    /// </summary>
    public GameObject[] Characters;
    /// <summary>
    /// Sends the ColorPurchase requests for parts and colours.
    /// </summary>
    public InventoryPurchaseController mInventoryPurchaseController;
    public UserGetDetailController mUserGetDetailController;
}
