/*
 * Gives an AI runner a random look once, at Start, branching on SingletonManager.Instance.gender
 * (1 male, 2 female; any other value changes nothing). For each part it draws a random variant
 * index and a random color from a hex palette. It then usually calls a helper twice: first with
 * part_enable to show the chosen variant, then with color_enable to tint it. Variants are either
 * GameObjects, where one is left active, or five-shape blend-shape groups, where one shape is set
 * to 100. Tattoos and flags copy a RawImage texture onto a name-matched material, and skin tone
 * sets the body mesh's first material color.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using FitnessRun;


public class AICharacterCustomization : MonoBehaviour
{
    public Material eyeMat;
    /// <summary>
    /// Eyelash mesh whose blend shapes 0 to 4 follow the female eye choice, indexed from 0 rather
    /// than from the eyes start value.
    /// </summary>
    public GameObject eyeLashBlends;
    /// <summary>
    /// Male body mesh: its blend shapes are driven with nose at 0, lips at 5 and eyes at 10, each
    /// group five wide, and its materials also take skin color and tattoos.
    /// </summary>
    public GameObject bodyGeoBlends;
    /// <summary>
    /// Male eyebrow mesh, whose group starts at blend shape 0 because eyebro is 0.
    /// </summary>
    public GameObject eyebroBlend;
    /// <summary>
    /// Female body mesh, driven with the same blend-shape offsets as bodyGeoBlends, and also
    /// carrying skin color and tattoo materials.
    /// </summary>
    public GameObject femaleBodyBlends;
    public GameObject femaleEyebroBlend;
    /// <summary>
    /// Its SkinnedMeshRenderer material receives the chosen flag texture under the "_MainTex"
    /// property.
    /// </summary>
    public GameObject maleFlagMat;
    public GameObject femaleFlagMat;

    /// <summary>
    /// Material objects tinted directly, so every renderer that shares one of them shows the new
    /// eye color.
    /// </summary>
    public Material maleEyeMat;
    public Material femaleEyeMat;
    //blendshape parts
    public int[] lips;
    public int[] nose;
    public int[] eyes;
    public int[] eyebro;

    /// <summary>
    /// First blend-shape index of each five-shape group; a chosen variant 0 to 4 is added to it, so
    /// lips variant 3 means shape 8.
    /// </summary>
    public enum PartStartValue
    {
        lips = 5,
        nose = 0,
        eyes = 10,
        eyebro = 0

    }

    // Male Materilas
    public RawImage[] flags;
    public RawImage[] tattooshoulderMale;
    public RawImage[] tattookneeMale;
    /// <summary>
    /// After part_enable exactly one element at the chosen index stays active; on an empty array
    /// the loops do nothing.
    /// </summary>
    public GameObject[] haircuts;
    public GameObject[] bottoms;
    public GameObject[] top;
    public GameObject[] shoes;
    public GameObject[] beard;
  

    // Female
    public RawImage[] tattooshoulderFemale;
    public RawImage[] tattookneeFemale;
    public GameObject[] female_haircuts;
    public GameObject[] female_bottoms;
    public GameObject[] female_top;
    public GameObject[] female_shoes;

    // Colors
    string[] common_color = new string[] { "#000000", "#D3AC8B", "#3e2020", "#555555", "#00308f", "#125e08", "#b60502", "#d3c702" };
    string[] haircuts_color = new string[] { "#DD5700", "#000000", "#834545", "#3e2020", "#555555", "#ffffff", "#e6cea8","#a19167","#d93e14", "#00308f", "#c50502" };
    string[] eyebrows_color = new string[] { "#EC8B4C", "#000000", "#3e2020", "#834545", "#D3D3D3", "#fae1a1", "#d93e14" };
    string[] beard_color = new string[] { "#000000", "#835C3B", "#555555", "#ffffff", "#fae1a1", "#9a241b" };
    string[] skin_color = new string[] { "#F7D6C3","#F7C19B","#AD7343","#4F312F" };

    // Colors string Names
    string[] commonColorNames = new string[]
    {
        "black","cream","brown","grey","blue","green","red","yellow"
    };
     string[] haircutColorNames = new string[]
      {
        "brick", "black", "salmon", "brown", "grey", "white", "cream", "khaki", "orange", "blue", "red"
    };

    string[] eyebrowColorNames = new string[]
      {
        "brick","black","brown","salmon","white","cream","orange"
    };
    string[] beardColorNames = new string[]
      {
        "black","khaki","grey","white","cream","brown"
    };

    /// <summary>
    /// Tells a helper which of its two steps to run: showing a variant or tinting it.
    /// </summary>
    public enum Design
    {
        part_enable,
        color_enable

    }
    // Use this for initialization
    void Start()
    {
        CharacterDesign();
    }
    /// <summary>
    /// Public, so it can be called again to re-roll the look; every call draws fresh random values.
    /// </summary>
    public void CharacterDesign()
    {
        // Only a starting value: every branch overwrites colr before its first use, and the same
        // variable is reused for each part.
        Color32 colr = new Color(0.5f, 1, 0.5f, 1);
        switch (SingletonManager.Instance.gender) // 1: male 2: female
        {
            case 1:

                // Integer Random.Range excludes the upper bound, so id falls in 0 to Length-1; for
                // an empty array it returns 0.
                int id = UnityEngine.Random.Range(0, this.haircuts.Length);
                int color_id = UnityEngine.Random.Range(0, haircuts_color.Length);
                colr = SingletonManager.HexToColor(haircuts_color[color_id]);

                // part_enable runs before color_enable, though the color step of this overload
                // tints every element whether active or not.
                EnableObjectInArray(this.haircuts, id, Design.part_enable, colr);
                EnableObjectInArray(this.haircuts, id, Design.color_enable, colr);



                // Picks 0 to 4 (the upper bound is excluded): one shape of each five-shape group.
                id = UnityEngine.Random.Range(0, 5);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                // The lips shapes start at 5, so id 2 weights shape 7 to 100 and shapes 5, 6, 8
                // and 9 to 0.
                EnableObjectInArray((int)PartStartValue.lips,id, Design.part_enable, colr, bodyGeoBlends, "lips");
                EnableObjectInArray((int)PartStartValue.lips,id, Design.color_enable, colr, bodyGeoBlends, "lips");

                id = UnityEngine.Random.Range(0, this.shoes.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                // Shoe objects may hold several materials, so only those whose names contain
                // "Male_Shoes_mat" are tinted.
                EnableShoesInArray(this.shoes, id, Design.part_enable, colr, "Male_Shoes_mat");
                EnableShoesInArray(this.shoes, id, Design.color_enable, colr, "Male_Shoes_mat");


                id = UnityEngine.Random.Range(0, 5);
                color_id = UnityEngine.Random.Range(0, eyebrows_color.Length);
                colr = SingletonManager.HexToColor(eyebrows_color[color_id]);

                // Eyebrows sit on their own mesh, so their start value of 0 doesn't clash with the
                // nose shapes on the body.
                EnableObjectInArray((int)PartStartValue.eyebro,id, Design.part_enable, colr,eyebroBlend,"eyebrows");
                EnableObjectInArray((int)PartStartValue.eyebro,id, Design.color_enable, colr, eyebroBlend, "eyebrows");

                id = UnityEngine.Random.Range(0, 5);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                // The male eye overload has no eyelash mesh and tints maleEyeMat itself rather
                // than a renderer's material.
                EnableObjectInArray((int)PartStartValue.eyes,id, Design.part_enable, colr,bodyGeoBlends, this.maleEyeMat,"eyes");
                EnableObjectInArray((int)PartStartValue.eyes,id, Design.color_enable, colr,bodyGeoBlends,this.maleEyeMat, "eyes");

                id = UnityEngine.Random.Range(0, 5);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableObjectInArray((int)PartStartValue.nose,id, Design.part_enable, colr,bodyGeoBlends, "nose");
                EnableObjectInArray((int)PartStartValue.nose, id, Design.color_enable, colr, bodyGeoBlends, "nose");


                // Bottoms, tops and beards share the GameObject-array overload: one variant is
                // shown and the whole array is tinted.
                id = UnityEngine.Random.Range(0, this.bottoms.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableObjectInArray(this.bottoms, id, Design.part_enable, colr);
                EnableObjectInArray(this.bottoms, id, Design.color_enable, colr);


                id = UnityEngine.Random.Range(0, this.top.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableObjectInArray(this.top, id, Design.part_enable, colr);
                EnableObjectInArray(this.top, id, Design.color_enable, colr);



                id = UnityEngine.Random.Range(0, this.beard.Length);
                color_id = UnityEngine.Random.Range(0, beard_color.Length);
                colr = SingletonManager.HexToColor(beard_color[color_id]);

                EnableObjectInArray(this.beard, id, Design.part_enable, colr);
                EnableObjectInArray(this.beard, id, Design.color_enable, colr);


                // Tattoos get only part_enable; colr is drawn but the tattoo method assigns a
                // texture, not a color.
                id = UnityEngine.Random.Range(0, tattooshoulderMale.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableTattooInArray(this.tattooshoulderMale, id, AICharacterCustomization.Design.part_enable, colr, bodyGeoBlends, "Male_Shoulder_Tattoo");


                id = UnityEngine.Random.Range(0, tattookneeMale.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableTattooInArray(this.tattookneeMale, id, AICharacterCustomization.Design.part_enable, colr, bodyGeoBlends, "Male_Knee_Tattoo");


                // The flag id is drawn from flags.Length, and this overload also reports the
                // chosen texture name when the scene is GamePlay.
                id = UnityEngine.Random.Range(0, this.flags.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableObjectInArray(this.flags, id, Design.part_enable, colr, maleFlagMat, "_MainTex");

                // The skin tone comes from its own four-entry palette and is independent of the id
                // passed next.
                color_id = UnityEngine.Random.Range(0, skin_color.Length);
                colr = SingletonManager.HexToColor(skin_color[color_id]);

                EnableObjectInArray(id, bodyGeoBlends, colr);

                break;

            case 2:

                // The female branch follows the male order but uses the female arrays and meshes,
                // has no beard, and uses a lash-aware eye overload.
                id = UnityEngine.Random.Range(0, this.female_haircuts.Length);
                color_id = UnityEngine.Random.Range(0, haircuts_color.Length);
                colr = SingletonManager.HexToColor(haircuts_color[color_id]);

                EnableObjectInArray(this.female_haircuts, id, Design.part_enable, colr);
                EnableObjectInArray(this.female_haircuts, id, Design.color_enable, colr);



                id = UnityEngine.Random.Range(0, 5);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableObjectInArray((int)PartStartValue.lips,id, Design.part_enable, colr,femaleBodyBlends, "lips");
                EnableObjectInArray((int)PartStartValue.lips,id, Design.color_enable, colr, femaleBodyBlends, "lips");

                id = UnityEngine.Random.Range(0, this.female_shoes.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                // The female shoe material name differs from the male one, so the substring match
                // must use this exact text.
                EnableShoesInArray(this.female_shoes, id, Design.part_enable, colr, "Female__Shoe_Mat");
                EnableShoesInArray(this.female_shoes, id, Design.color_enable, colr, "Female__Shoe_Mat");

                id = UnityEngine.Random.Range(0, 5);
                color_id = UnityEngine.Random.Range(0, eyebrows_color.Length);
                colr = SingletonManager.HexToColor(eyebrows_color[color_id]);

                EnableObjectInArray((int)PartStartValue.eyebro,id, Design.part_enable, colr,femaleEyebroBlend,"eyebrows");
                EnableObjectInArray((int)PartStartValue.eyebro,id, Design.color_enable, colr, femaleEyebroBlend, "eyebrows");

                id = UnityEngine.Random.Range(0, 5);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                // The eye choice weights both the body eye shape (10 + id) and lash shape id, so
                // lashes match the eye variant.
                EnableObjectInArray((int)PartStartValue.eyes,id, 
                    Design.part_enable, colr,femaleBodyBlends,eyeLashBlends, femaleEyeMat,"eyes");
                EnableObjectInArray((int)PartStartValue.eyes,id, Design.color_enable, 
                    colr,femaleBodyBlends,eyeLashBlends, femaleEyeMat, "eyes");

                id = UnityEngine.Random.Range(0, 5);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableObjectInArray((int)PartStartValue.nose,id, Design.part_enable, colr,femaleBodyBlends, "nose");
                EnableObjectInArray((int)PartStartValue.nose, id, Design.color_enable, colr, femaleBodyBlends, "nose");


                id = UnityEngine.Random.Range(0, this.female_bottoms.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableObjectInArray(this.female_bottoms, id, Design.part_enable, colr);
                EnableObjectInArray(this.female_bottoms, id, Design.color_enable, colr);


                id = UnityEngine.Random.Range(0, this.female_top.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableObjectInArray(this.female_top, id, Design.part_enable, colr);
                EnableObjectInArray(this.female_top, id, Design.color_enable, colr);





                id = UnityEngine.Random.Range(0, tattooshoulderFemale.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                // Female tattoo materials are matched by their own names on femaleBodyBlends.
                EnableTattooInArray(this.tattooshoulderFemale, id, AICharacterCustomization.Design.part_enable, colr, femaleBodyBlends, "Female_Shoulder_Tattoo");


                id = UnityEngine.Random.Range(0, tattookneeFemale.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableTattooInArray(this.tattookneeFemale, id, AICharacterCustomization.Design.part_enable, colr, femaleBodyBlends, "Female_Knee_Tattoo");


                id = UnityEngine.Random.Range(0, this.flags.Length);
                color_id = UnityEngine.Random.Range(0, common_color.Length);
                colr = SingletonManager.HexToColor(common_color[color_id]);

                EnableObjectInArray(this.flags, id, Design.part_enable, colr, femaleFlagMat, "_MainTex");

                color_id = UnityEngine.Random.Range(0, skin_color.Length);
                colr = SingletonManager.HexToColor(skin_color[color_id]);

                EnableObjectInArray(id, femaleBodyBlends, colr);
                break;
        }
    }
    /// <summary>
    /// Shows one shoe variant and tints the shoe materials; shoes need this separate helper because
    /// the tint targets named materials rather than the first material.
    /// </summary>
    void EnableShoesInArray(GameObject[] obj, int id, Design mdesign, Color32 mcolor , string materialName)
    {
        switch (mdesign)
        {
            case Design.part_enable:

                // Deactivates every shoe except the one at id, so the previously chosen shoe is
                // hidden.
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

                // The tint is applied to all shoes, hidden ones included, so switching variants
                // later keeps the same color.
                for (int i = 0; i < obj.Length; i++)
                {
                    // Renderer.materials returns per-renderer instances, whose names can carry a
                    // suffix such as " (Instance)", which Contains still matches.
                    foreach (Material material in obj[i].transform.GetComponent<Renderer>().materials)
                    {
                        if (material.name.Contains(materialName))
                        {
                            material.color = mcolor;
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// part_enable activates only obj[id]; color_enable writes mcolor into each element's Renderer
    /// material.
    /// </summary>
    void EnableObjectInArray(GameObject[] obj, int id, Design mdesign, Color32 mcolor) // Haircuts, beards  ,tops , bottoms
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
                    // Both branches assign the same color, so every element ends up tinted.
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
    /// Drives one five-shape blend-shape group starting at index obj on blendObj's
    /// SkinnedMeshRenderer; each weight is set explicitly so a previous choice is cleared.
    /// </summary>
    void EnableObjectInArray(int obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, string partName)
    {

        switch (mdesign)
        {
            case Design.part_enable:

                // With obj 10 and id 1 the loop visits shapes 10 to 14 and sets 0, 100, 0, 0, 0.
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
                // Lips and nose take no tint; other parts tint blendObj's renderer material when
                // the loop index equals id.
                if (partName != "lips" && partName !="nose")
                {
                    for (int i = obj; i < obj + 5; i++)
                    {
                        if (i == id)
                        {
                            blendObj.transform.GetComponent<Renderer>().material.color = mcolor;
                        }

                    }
                }
                break;
        }
    }
    /// <summary>
    /// Sets the skin tone on material slot 0 of the mesh; the id argument is not read.
    /// </summary>
    void EnableObjectInArray(int id, GameObject blendObj,Color32 color)
    {
        blendObj.GetComponent<SkinnedMeshRenderer>().materials[0].color = color;
    }
    /// <summary>
    /// Eye variant with eyelashes: the body mesh group starts at obj while the lash mesh group
    /// starts at 0, so two indexes run side by side.
    /// </summary>
    void EnableObjectInArray(int obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, GameObject eyeLashBlendObj, Material eyeMat, string partName)
    {

        switch (mdesign)
        {
            case Design.part_enable:
                // idx counts 0 to 4 alongside i, giving the lash shape index for each loop step.
                int idx = 0;
                for (int i = obj; i < obj + 5; i++)
                {
                    if (i == id + obj)
                    {
                        // Uses id, which equals idx on this step, so with id 2 the lash weights
                        // are 0, 0, 100, 0, 0 while body shapes 10 to 14 follow the same pattern.
                        eyeLashBlendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(id, 100);
                        blendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(i, 100);
                    }
                    else
                    {
                        blendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(i, 0);
                        eyeLashBlendObj.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(idx, 0);
                    }
                    idx++;
                }
                break;
            case Design.color_enable:

                // The loop matches exactly once for id 0 to 4, so eyeMat is tinted once.
                for (int i = obj; i < obj + 5; i++)
                {
                    if (i == id + obj)
                    {
                        eyeMat.color = mcolor;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Same group logic as the blend-shape overload, but the color step tints the eyeMat argument
    /// instead of a renderer material.
    /// </summary>
    void EnableObjectInArray(int obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, Material eyeMat, string partName)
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
                        eyeMat.color = mcolor;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Puts one tattoo texture onto each material of blendObj whose name contains matName; an id of
    /// -1 clears those textures instead.
    /// </summary>
    void EnableTattooInArray(RawImage[] obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, string matName)
    {
        // A null texture on "_MainTex" removes the tattoo from every matching material.
        if (id == -1)
        {
            foreach (Material material in blendObj.GetComponent<SkinnedMeshRenderer>().materials)
            {
                if (material.name.Contains(matName))
                {
                    material.SetTexture("_MainTex", null);
                }
            }
        }
        else
        {
            switch (mdesign)
            {
                case Design.part_enable:

                    // Only index id is applied; an out-of-range id leaves the materials untouched.
                    for (int i = 0; i < obj.Length; i++)
                    {
                        if (i == id)
                        {
                            foreach (Material material in blendObj.GetComponent<SkinnedMeshRenderer>().materials)
                            {
                                if (material.name.Contains(matName))
                                {
                                    material.SetTexture("_MainTex", obj[i].texture);
                                }
                            }
                        }

                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Sets the flag texture named texName on blendObj's first material, or clears it when id is
    /// -1.
    /// </summary>
    void EnableObjectInArray(RawImage[] obj, int id, Design mdesign, Color32 mcolor, GameObject blendObj, string texName)
    {
        if (id == -1)
        {
            blendObj.GetComponent<SkinnedMeshRenderer>().material.SetTexture(texName, null);
            // In the GamePlay scene the same GameObject must carry a GetUserFlag component, which
            // receives an empty name when the flag is cleared.
            if (SceneManagerHelper.ActiveSceneName.Equals("GamePlay")) {
                gameObject.GetComponent<GetUserFlag>().SetUserFlag(gameObject, string.Empty);
            }
        }
        else
        {

            switch (mdesign)
            {
                case Design.part_enable:

                    for (int i = 0; i < obj.Length; i++)
                    {
                        if (i == id)
                        {
                            // Renderer.material gives this renderer its own instance, so the
                            // texture doesn't reach other renderers sharing the source material.
                            blendObj.GetComponent<SkinnedMeshRenderer>().material.SetTexture(texName, obj[i].texture);
                            if (SceneManagerHelper.ActiveSceneName.Equals("GamePlay"))
                            {
                                // Passes the chosen texture's name, so GetUserFlag learns which
                                // flag was picked.
                                gameObject.GetComponent<GetUserFlag>().SetUserFlag(gameObject, obj[i].texture.name);
                            }
                        }

                    }
                    break;
            }
        }
    }

}
