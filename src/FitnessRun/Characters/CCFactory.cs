/*
 * Dresses a rigged character by turning clothing meshes on or off and swapping their materials,
 * loaded by path from Resources, to match a CCModel. Each Refresh method for a clothing slot first
 * writes its choice into charCustomisationModel and hides every mesh of that slot. It then reads
 * the model's gender, shows one mesh and gives it one material from that mesh's path list. The two
 * Switch methods hide the hair and the other dress family, then replay the stored choices of the
 * chosen family, so the model is the shared state that lets a switch restore earlier picks. Gender
 * is only read here and must be set on the model before any refresh. Every material goes through
 * LoadCCMaterial, which prefixes rootPath.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Resources = UnityEngine.Resources;

namespace FitnessRun.Characters {
	/// <summary>
	/// Holds scene references to every renderer that can be dressed, plus the CCModel that records
	/// the current choices. Its methods expect charCustomisationModel to be non-null. Each part's
	/// customSkins array needs as many meshes, and each mesh as many material paths, as the highest
	/// index its switch cases use; a shorter array throws IndexOutOfRangeException when that case
	/// runs.
	/// </summary>
	public class CCFactory : MonoBehaviour {
		/// <summary>
		/// Joined directly in front of every material path in LoadCCMaterial with no separator
		/// inserted, so it must already end with one if the stored paths need it.
		/// </summary>
		public string rootPath;
		/// <summary>
		/// Only customSkins[0] is read; its customMatPaths holds the skin-tone materials at indices
		/// 0 to 5, shared by face, hands and legs.
		/// </summary>
		public CCustomisablePart partFace;
		/// <summary>
		/// Each part lists alternative meshes in customSkins. Each entry pairs a renderer (skinMR)
		/// with the material paths (customMatPaths) that mesh can wear, and the Refresh methods
		/// hide all entries of a part before showing at most one.
		/// </summary>
		public CCustomisablePart partTradHeadGear;
		public CCustomisablePart partTradKandoora;
		public CCustomisablePart partTradSandal;
		/// <summary>
		/// Western head gear also decides hairMR visibility in RefreshWesternHeadGear.
		/// </summary>
		public CCustomisablePart partWestHeadGear;
		public CCustomisablePart partWestPant;
		public CCustomisablePart partWestTShirt;
		public CCustomisablePart partWestFootwear;

		/// <summary>
		/// Hidden first by both Switch methods; only RefreshWesternHeadGear turns it back on.
		/// </summary>
		public SkinnedMeshRenderer hairMR;
		/// <summary>
		/// Gets one material for males; for any other gender it gets a two-slot array holding the
		/// same material twice.
		/// </summary>
		public SkinnedMeshRenderer faceMR;
		/// <summary>
		/// Hand and leg renderers always take the same skin-tone path as the face.
		/// </summary>
		public SkinnedMeshRenderer handMR;
		public SkinnedMeshRenderer legMR;
		/// <summary>
		/// Shared state for all methods: Refresh methods write their argument here, Switch methods
		/// read from it, and its gender chooses which case table applies. RefreshCustomisation
		/// keeps the current value when passed null.
		/// </summary>
		public CCModel charCustomisationModel;
		public Transform rightHandHolder;
		/// <summary>
		/// When true, Start pulls the saved model and applies its skin tone; otherwise callers must
		/// call RefreshCustomisation themselves.
		/// </summary>
		public bool isAutoRefreshNeeded = false;

		/// <summary>
		/// Unity calls this once before the first frame. The saved model is handed to
		/// RefreshCustomisation, which keeps the current model if that value is null.
		/// </summary>
		void Start()
		{
			// Skipped when the flag is false, leaving the model set in the inspector or by a later
			// caller.
			if (isAutoRefreshNeeded) {
				CCModel ccModel = CharacterHolderSingleton.GetSavedCustomisedCharacter ();
				RefreshCustomisation (ccModel);
			}
		}

		/// <summary>
		/// Replaces the stored model if one is passed, then applies only the skin tone; clothing
		/// stays as it is until a Switch or Refresh method runs. Called with no argument, it
		/// reapplies the tone of the current model, which must then be non-null.
		/// </summary>
		public void RefreshCustomisation(CCModel ccModel = null)
		{
			if (ccModel != null) {
				charCustomisationModel = ccModel;
			}
			RefreshSkinTone (charCustomisationModel.skinTone);
		}

		/// <summary>
		/// Shows the traditional outfit by hiding hair and every western mesh, then reapplying the
		/// stored traditional head gear, dress and sandals. Hair stays hidden, since no traditional
		/// refresh turns it back on.
		/// </summary>
		public void SwitchTraditionalDress(){

			hairMR.gameObject.SetActive (false);
			// Each western part is hidden whole, every mesh in its customSkins, because the stored
			// western choice could be on any of them.
			Array.ForEach (partWestHeadGear.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			Array.ForEach (partWestTShirt.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			Array.ForEach (partWestPant.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			Array.ForEach (partWestFootwear.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});

			// These calls read their arguments from the model, so choices made earlier in this
			// outfit come back; each writes the same value back to the model.
			RefreshTraditionalHeadGear (charCustomisationModel.traditionalHeadWear);
			RefreshTraditionalDress (charCustomisationModel.traditionalDress);
			RefreshTraditionalSandles (charCustomisationModel.traditionalFootWear);
		}

		/// <summary>
		/// Shows the western outfit by hiding hair and every traditional mesh, then replaying the
		/// stored western choices.
		/// </summary>
		public void SwitchWesternDress(){

			hairMR.gameObject.SetActive (false);
			Array.ForEach (partTradHeadGear.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			Array.ForEach (partTradKandoora.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			Array.ForEach (partTradSandal.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});

			// Head gear runs after hair was hidden above because it decides hair visibility: it
			// turns hair back on for None, and for every handled style when gender is not male.
			RefreshWesternHeadGear (charCustomisationModel.westernHeadWear);
			RefreshWesternTShirt (charCustomisationModel.topDress);
			RefreshWesternPant (charCustomisationModel.bottomDress);
			RefreshWesternFootWear (charCustomisationModel.westernFootWear);
		}

		/// <summary>
		/// Stores the tone, then maps Tone1 to Tone6 onto path indices 0 to 5 of the face list. For
		/// example, Tone3 gives index 2, so face, hands and legs all load customMatPaths[2]. Each
		/// renderer triggers its own LoadCCMaterial call.
		/// </summary>
		public void RefreshSkinTone(CCModel.SkinTone skinTone)
		{
			// Stored first, so the model reports the new tone even if no case below matches and no
			// material changes.
			charCustomisationModel.skinTone = skinTone;
			switch (skinTone) {
			case CCModel.SkinTone.Tone1:
				UpdateFaceMaterial (0);
				// Hands and legs draw from the face's path list rather than from lists of their
				// own.
				handMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [0]);
				legMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [0]);
				break;
			case CCModel.SkinTone.Tone2:
				UpdateFaceMaterial (1);
				handMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [1]);
				legMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [1]);
				break;
			case CCModel.SkinTone.Tone3:
				UpdateFaceMaterial (2);
				handMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [2]);
				legMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [2]);
				break;
			case CCModel.SkinTone.Tone4:
				UpdateFaceMaterial (3);
				handMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [3]);
				legMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [3]);
				break;
			case CCModel.SkinTone.Tone5:
				UpdateFaceMaterial (4);
				handMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [4]);
				legMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [4]);
				break;
			case CCModel.SkinTone.Tone6:
				UpdateFaceMaterial (5);
				handMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [5]);
				legMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [5]);
				break;
			}

		}

		/// <summary>
		/// Applies skin-tone path id to the face. Male faces take one material. For other genders
		/// sharedMaterials is replaced by a two-element array with the same material in both slots,
		/// so the renderer ends up with two material slots.
		/// </summary>
		void UpdateFaceMaterial(int id)
		{
			if(charCustomisationModel.gender == CCModel.Gender.Male)
				faceMR.sharedMaterial = LoadCCMaterial (partFace.customSkins [0].customMatPaths [id]);
			else
				faceMR.sharedMaterials=new Material[]{LoadCCMaterial (partFace.customSkins [0].customMatPaths [id]),LoadCCMaterial (partFace.customSkins [0].customMatPaths [id])};
		}

		/// <summary>
		/// Writes the choice to the model, hides every traditional head gear mesh, then shows one.
		/// Male: Style1 and Style2 use mesh 0 with paths 0 and 1; Style3 to Style5 use mesh 1 with
		/// paths 0 to 2. Other genders: Style1 to Style3 use mesh 0 with paths 0 to 2. A value with
		/// no case for the gender leaves every mesh of the part hidden.
		/// </summary>
		public void RefreshTraditionalHeadGear(CCModel.TraditionalHeadWearType headWear)
		{
			// Stored before anything else, so the model keeps the value even when no mesh ends up
			// shown.
			charCustomisationModel.traditionalHeadWear = headWear;
			Array.ForEach (partTradHeadGear.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			if (charCustomisationModel.gender == CCModel.Gender.Male) {
				switch (headWear) {
				case CCModel.TraditionalHeadWearType.Style1:
					partTradHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradHeadGear.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partTradHeadGear.customSkins [0].customMatPaths [0]);
					break;
				case CCModel.TraditionalHeadWearType.Style2:
					partTradHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradHeadGear.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partTradHeadGear.customSkins [0].customMatPaths [1]);
					break;
				case CCModel.TraditionalHeadWearType.Style3:
					// Style3 moves to the second mesh, so its path index restarts at 0.
					partTradHeadGear.customSkins [1].skinMR.gameObject.SetActive (true);
					partTradHeadGear.customSkins [1].skinMR.sharedMaterial = LoadCCMaterial (partTradHeadGear.customSkins [1].customMatPaths [0]);
					break;
				case CCModel.TraditionalHeadWearType.Style4:
					partTradHeadGear.customSkins [1].skinMR.gameObject.SetActive (true);
					partTradHeadGear.customSkins [1].skinMR.sharedMaterial = LoadCCMaterial (partTradHeadGear.customSkins [1].customMatPaths [1]);
					break;
				case CCModel.TraditionalHeadWearType.Style5:
					partTradHeadGear.customSkins [1].skinMR.gameObject.SetActive (true);
					partTradHeadGear.customSkins [1].skinMR.sharedMaterial = LoadCCMaterial (partTradHeadGear.customSkins [1].customMatPaths [2]);
					break;
				}
			} else {
				// Every handled style here shares mesh 0 and differs only by material path.
				switch (headWear) {
				case CCModel.TraditionalHeadWearType.Style1:
					partTradHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradHeadGear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradHeadGear.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.TraditionalHeadWearType.Style2:
					partTradHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradHeadGear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradHeadGear.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.TraditionalHeadWearType.Style3:
					partTradHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradHeadGear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradHeadGear.customSkins[0].customMatPaths[2]);
					break;
				}
			}
		}

		/// <summary>
		/// Same pattern for the dress. Male: mesh 0 for Style1 and 2, mesh 1 for Style3 and 4, mesh
		/// 2 for Style5 and 6, each pair using paths 0 and 1; for example, Style5 shows
		/// customSkins[2] with customMatPaths[0]. Other genders: Style1 to Style5 all use mesh 0
		/// with paths 0 to 4. So the male setup needs three meshes, while the others need one mesh
		/// with five paths.
		/// </summary>
		public void RefreshTraditionalDress(CCModel.TraditionalDressType dressType)
		{
			charCustomisationModel.traditionalDress = dressType;
			Array.ForEach (partTradKandoora.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});

			if (charCustomisationModel.gender == CCModel.Gender.Male) {
				switch (dressType) {
				case CCModel.TraditionalDressType.Style1:
					partTradKandoora.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.TraditionalDressType.Style2:
					partTradKandoora.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.TraditionalDressType.Style3:
					partTradKandoora.customSkins [1].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[1].customMatPaths[0]);
					break;
				case CCModel.TraditionalDressType.Style4:
					partTradKandoora.customSkins [1].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[1].customMatPaths[1]);
					break;
				case CCModel.TraditionalDressType.Style5:
					partTradKandoora.customSkins [2].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [2].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[2].customMatPaths[0]);
					break;
				case CCModel.TraditionalDressType.Style6:
					partTradKandoora.customSkins [2].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [2].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[2].customMatPaths[1]);
					break;
				}
			} else {
				switch (dressType) {
				case CCModel.TraditionalDressType.Style1:
					partTradKandoora.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.TraditionalDressType.Style2:
					partTradKandoora.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.TraditionalDressType.Style3:
					partTradKandoora.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[0].customMatPaths[2]);
					break;
				case CCModel.TraditionalDressType.Style4:
					partTradKandoora.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[0].customMatPaths[3]);
					break;
				case CCModel.TraditionalDressType.Style5:
					partTradKandoora.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradKandoora.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradKandoora.customSkins[0].customMatPaths[4]);
					break;
				}
			}
		}

		/// <summary>
		/// Same pattern for traditional footwear. Male: Style1 to 3 on mesh 0 (paths 0 to 2),
		/// Style4 and 5 on mesh 1 (paths 0 and 1), Style6 on mesh 2 (path 0). Other genders: the
		/// pairs Style1 and 2, Style3 and 4, and Style5 and 6 go on meshes 0, 1 and 2, each pair
		/// with paths 0 and 1.
		/// </summary>
		public void RefreshTraditionalSandles(CCModel.TraditionalFootWearType traditionalFootWear)
		{
			charCustomisationModel.traditionalFootWear = traditionalFootWear;
			Array.ForEach (partTradSandal.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			if (charCustomisationModel.gender == CCModel.Gender.Male) {
				switch (traditionalFootWear) {
				case CCModel.TraditionalFootWearType.Style1:
					partTradSandal.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partTradSandal.customSkins [0].customMatPaths [0]);
					break;
				case CCModel.TraditionalFootWearType.Style2:
					partTradSandal.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partTradSandal.customSkins [0].customMatPaths [1]);
					break;
				case CCModel.TraditionalFootWearType.Style3:
					partTradSandal.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partTradSandal.customSkins [0].customMatPaths [2]);
					break;
				case CCModel.TraditionalFootWearType.Style4:
					partTradSandal.customSkins [1].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [1].skinMR.sharedMaterial = LoadCCMaterial (partTradSandal.customSkins [1].customMatPaths [0]);
					break;
				case CCModel.TraditionalFootWearType.Style5:
					partTradSandal.customSkins [1].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [1].skinMR.sharedMaterial = LoadCCMaterial (partTradSandal.customSkins [1].customMatPaths [1]);
					break;
				case CCModel.TraditionalFootWearType.Style6:
					partTradSandal.customSkins [2].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [2].skinMR.sharedMaterial = LoadCCMaterial (partTradSandal.customSkins [2].customMatPaths [0]);
					break;
				}
			} else {
				switch (traditionalFootWear) {
				case CCModel.TraditionalFootWearType.Style1:
					partTradSandal.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradSandal.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.TraditionalFootWearType.Style2:
					partTradSandal.customSkins [0].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partTradSandal.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.TraditionalFootWearType.Style3:
					partTradSandal.customSkins [1].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partTradSandal.customSkins[1].customMatPaths[0]);
					break;
				case CCModel.TraditionalFootWearType.Style4:
					partTradSandal.customSkins [1].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partTradSandal.customSkins[1].customMatPaths[1]);
					break;
				case CCModel.TraditionalFootWearType.Style5:
					partTradSandal.customSkins [2].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [2].skinMR.sharedMaterial=LoadCCMaterial(partTradSandal.customSkins[2].customMatPaths[0]);
					break;
				case CCModel.TraditionalFootWearType.Style6:
					partTradSandal.customSkins [2].skinMR.gameObject.SetActive (true);
					partTradSandal.customSkins [2].skinMR.sharedMaterial=LoadCCMaterial(partTradSandal.customSkins[2].customMatPaths[1]);
					break;
				}
			}
		}

		/// <summary>
		/// Western head gear also toggles hairMR. For males, None shows hair only, while Style1 to
		/// Style5 hide the hair and show mesh 0 with paths 0 to 4. For other genders the hair stays
		/// visible in every handled case and the head gear is drawn with it.
		/// </summary>
		public void RefreshWesternHeadGear(CCModel.WesternHeadWearType headWear)
		{
			charCustomisationModel.westernHeadWear = headWear;
			Array.ForEach (partWestHeadGear.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});

			if (charCustomisationModel.gender == CCModel.Gender.Male) {
				switch (headWear) {
				// None only turns hair on; mesh 0 was already hidden by the loop above.
				case CCModel.WesternHeadWearType.None:
					hairMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (false);
					break;
				case CCModel.WesternHeadWearType.Style1:
					hairMR.gameObject.SetActive (false);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partWestHeadGear.customSkins [0].customMatPaths [0]);
					break;
				case CCModel.WesternHeadWearType.Style2:
					hairMR.gameObject.SetActive (false);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partWestHeadGear.customSkins [0].customMatPaths [1]);
					break;
				case CCModel.WesternHeadWearType.Style3:
					hairMR.gameObject.SetActive (false);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partWestHeadGear.customSkins [0].customMatPaths [2]);
					break;
				case CCModel.WesternHeadWearType.Style4:
					hairMR.gameObject.SetActive (false);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partWestHeadGear.customSkins [0].customMatPaths [3]);
					break;
				case CCModel.WesternHeadWearType.Style5:
					hairMR.gameObject.SetActive (false);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial = LoadCCMaterial (partWestHeadGear.customSkins [0].customMatPaths [4]);
					break;
				}
			} else {
				// Same path indices as the male table; only the hair handling differs.
				switch (headWear) {
				case CCModel.WesternHeadWearType.None:
					hairMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (false);
					break;
				case CCModel.WesternHeadWearType.Style1:
					hairMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestHeadGear.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.WesternHeadWearType.Style2:
					hairMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestHeadGear.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.WesternHeadWearType.Style3:
					hairMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestHeadGear.customSkins[0].customMatPaths[2]);
					break;
				case CCModel.WesternHeadWearType.Style4:
					hairMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestHeadGear.customSkins[0].customMatPaths[3]);
					break;
				case CCModel.WesternHeadWearType.Style5:
					hairMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestHeadGear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestHeadGear.customSkins[0].customMatPaths[4]);
					break;
				}
			}
		}

		/// <summary>
		/// The top table is the same for both genders: Style1 to Style5 show mesh 0 with paths 0 to
		/// 4.
		/// </summary>
		public void RefreshWesternTShirt(CCModel.TopDressType topDress)
		{
			charCustomisationModel.topDress = topDress;
			Array.ForEach (partWestTShirt.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			if(charCustomisationModel.gender == CCModel.Gender.Male) {
				switch (topDress) {
				case CCModel.TopDressType.Style1:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.TopDressType.Style2:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.TopDressType.Style3:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[2]);
					break;
				case CCModel.TopDressType.Style4:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[3]);
					break;
				case CCModel.TopDressType.Style5:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[4]);
					break;
				}
			} else {
				switch (topDress) {
				case CCModel.TopDressType.Style1:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.TopDressType.Style2:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.TopDressType.Style3:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[2]);
					break;
				case CCModel.TopDressType.Style4:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[3]);
					break;
				case CCModel.TopDressType.Style5:
					partWestTShirt.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestTShirt.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestTShirt.customSkins[0].customMatPaths[4]);
					break;
				}
			}

		}

		/// <summary>
		/// Male: Style1 to 3 on mesh 0 (paths 0 to 2), Style4 and 5 on mesh 1 (paths 0 and 1).
		/// Other genders: Style1 and 2 on mesh 0, Style3 to 6 on mesh 1 with paths 0 to 3; for
		/// example, Style6 loads customSkins[1].customMatPaths[3].
		/// </summary>
		public void RefreshWesternPant(CCModel.BottomDressType bottomDress)
		{
			charCustomisationModel.bottomDress = bottomDress;
			Array.ForEach (partWestPant.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			if(charCustomisationModel.gender == CCModel.Gender.Male) {
				switch (bottomDress) {
				case CCModel.BottomDressType.Style1:
					partWestPant.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.BottomDressType.Style2:
					partWestPant.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.BottomDressType.Style3:
					partWestPant.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[0].customMatPaths[2]);
					break;
				case CCModel.BottomDressType.Style4:
					partWestPant.customSkins [1].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[1].customMatPaths[0]);
					break;
				case CCModel.BottomDressType.Style5:
					partWestPant.customSkins [1].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[1].customMatPaths[1]);
					break;
				}
			} else {
				switch (bottomDress) {
				case CCModel.BottomDressType.Style1:
					partWestPant.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.BottomDressType.Style2:
					partWestPant.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.BottomDressType.Style3:
					partWestPant.customSkins [1].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[1].customMatPaths[0]);
					break;
				case CCModel.BottomDressType.Style4:
					partWestPant.customSkins [1].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[1].customMatPaths[1]);
					break;
				case CCModel.BottomDressType.Style5:
					partWestPant.customSkins [1].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[1].customMatPaths[2]);
					break;
				case CCModel.BottomDressType.Style6:
					partWestPant.customSkins [1].skinMR.gameObject.SetActive (true);
					partWestPant.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partWestPant.customSkins[1].customMatPaths[3]);
					break;
				}
			}
		}

		/// <summary>
		/// Male: Style1 and 2 on mesh 0, Style3 on mesh 1, Style4 and 5 on mesh 2. Other genders:
		/// Style1 and 2, Style3 and 4, and Style5 and 6 go on meshes 0, 1 and 2. Within each mesh
		/// the path index counts up from 0 in style order.
		/// </summary>
		public void RefreshWesternFootWear(CCModel.WesternFootWearType westernFootWear)
		{
			charCustomisationModel.westernFootWear = westernFootWear;
			Array.ForEach (partWestFootwear.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			if(charCustomisationModel.gender == CCModel.Gender.Male) {
				switch (westernFootWear) {
				case CCModel.WesternFootWearType.Style1:
					partWestFootwear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.WesternFootWearType.Style2:
					partWestFootwear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.WesternFootWearType.Style3:
					partWestFootwear.customSkins [1].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[1].customMatPaths[0]);
					break;
				case CCModel.WesternFootWearType.Style4:
					partWestFootwear.customSkins [2].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [2].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[2].customMatPaths[0]);
					break;
				case CCModel.WesternFootWearType.Style5:
					partWestFootwear.customSkins [2].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [2].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[2].customMatPaths[1]);
					break;
				}
			} else {
				switch (westernFootWear) {
				case CCModel.WesternFootWearType.Style1:
					partWestFootwear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[0].customMatPaths[0]);
					break;
				case CCModel.WesternFootWearType.Style2:
					partWestFootwear.customSkins [0].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [0].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[0].customMatPaths[1]);
					break;
				case CCModel.WesternFootWearType.Style3:
					partWestFootwear.customSkins [1].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[1].customMatPaths[0]);
					break;
				case CCModel.WesternFootWearType.Style4:
					partWestFootwear.customSkins [1].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [1].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[1].customMatPaths[1]);
					break;
				case CCModel.WesternFootWearType.Style5:
					partWestFootwear.customSkins [2].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [2].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[2].customMatPaths[0]);
					break;
				case CCModel.WesternFootWearType.Style6:
					partWestFootwear.customSkins [2].skinMR.gameObject.SetActive (true);
					partWestFootwear.customSkins [2].skinMR.sharedMaterial=LoadCCMaterial(partWestFootwear.customSkins[2].customMatPaths[1]);
					break;
				}
			}
		}

		/// <summary>
		/// Sets one blend shape to the same weight on the body renderers and the listed clothing
		/// meshes, whether or not those are currently active. The same index is used on every
		/// renderer, so each mesh needs that shape at that index; the int weight is converted to
		/// float. Leg, western head gear and footwear renderers are not included.
		/// </summary>
		void SetBSWtoSkinMale(int blendShapeID, int blendWeight)
		{
			hairMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			faceMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			handMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			// Every mesh that the male tables of these parts can show gets the weight: head gear
			// meshes 0 and 1, dress meshes 0 to 2, top mesh 0, and pant meshes 0 and 1.
			partTradHeadGear.customSkins[0].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partTradHeadGear.customSkins[1].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partTradKandoora.customSkins[0].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partTradKandoora.customSkins[1].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partTradKandoora.customSkins[2].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partWestTShirt.customSkins[0].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partWestPant.customSkins[0].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partWestPant.customSkins[1].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
		}

		/// <summary>
		/// Covers fewer clothing meshes, matching the single-mesh non-male tables for head gear and
		/// dress, and adds western head gear mesh 0. Pants still take both meshes, because the
		/// non-male pant styles span meshes 0 and 1.
		/// </summary>
		void SetBSWtoSkinFemale(int blendShapeID, int blendWeight)
		{
			hairMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			faceMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			handMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partTradHeadGear.customSkins[0].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partTradKandoora.customSkins[0].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partWestHeadGear.customSkins[0].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partWestTShirt.customSkins[0].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partWestPant.customSkins[0].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
			partWestPant.customSkins[1].skinMR.SetBlendShapeWeight(blendShapeID, blendWeight);
		}

		/// <summary>
		/// Hides both kinds of footwear without touching the model, so the stored footwear choices
		/// reappear on the next Switch call or footwear Refresh call.
		/// </summary>
		public void HideSandals()
		{
			Array.ForEach (partTradSandal.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});
			Array.ForEach (partWestFootwear.customSkins, ele => {
				ele.skinMR.gameObject.SetActive(false);
			});

		}

		/// <summary>
		/// Joins rootPath and path, then loads the Material from a Resources folder; Resources.Load
		/// returns null when nothing matches, and that null becomes the renderer's material.
		/// UnloadUnusedAssets is started after every single load, so one Switch call starts several
		/// unload passes.
		/// </summary>
		Material LoadCCMaterial(string path)
		{
			path = rootPath + path;
			Material mat = Resources.Load<Material>(path);
			Resources.UnloadUnusedAssets ();
			return mat;
		}
	}
}
