/*
 * Holds the male and female customisable character models and shows the one matching the saved
 * customisation. At Start it reads the JSON in GamePrefs.CharCustomisation into a CCModel, using a
 * fresh CCModel when the string is empty. It then activates the model for the stored gender and
 * applies the customisation to it. Init must run before Refresh, because Refresh goes through
 * activeModel, which only ShowModel sets. Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using FitnessRun.Helpers;

namespace FitnessRun.Characters{
    public class CharacterHolderSingleton : MonoBehaviour
    {
        public static CharacterHolderSingleton Instance;
        const string PATH_MALE_MODEL = "/Characters/Male";
        const string PATH_FEMALE_MODEL = "/Characters/Female";

        public CCFactory maleModel;
        public CCFactory femaleModel;
        [HideInInspector]
        public CCFactory activeModel;

        public enum CharacterType{
            Male,
            Female
        }
        public CharacterType cCharacterType;

        private CCModel ccModel;

        private void Awake() {
            Instance = this;
        }
        private void OnDestroy() {
            Instance = null;
        }
        void Start(){
            Init();
            Refresh();
        }
        void Init(){
            ccModel = GetSavedCustomisedCharacter();
            // The stored integer is cast straight to the enum, so 0 maps to Male and 1 maps to
            // Female.
            cCharacterType = (CharacterType)ccModel.gender;
            ShowModel(cCharacterType);
        }
        void Refresh(){
            activeModel.RefreshCustomisation(ccModel);
        }
        
        /// <summary>
        /// This is static, so it can be read without a scene instance. It yields a default CCModel
        /// when nothing has been saved.
        /// </summary>
        public static CCModel GetSavedCustomisedCharacter(){
            CCModel cCModel;
            string jsonStr = GamePrefs.CharCustomisation;
            if(!string.IsNullOrEmpty(jsonStr)){
                cCModel = JsonUtility.FromJson<CCModel>(jsonStr);
            }else{
                cCModel = new CCModel();
            }
            return cCModel;
        }
        public void ShowModel(int charType){
            ShowModel((CharacterType)charType);
        }
        public void ShowModel(CharacterType charType){
            this.cCharacterType = charType;
            // Exactly one of the two models is active after this, and activeModel points to it.
            maleModel.gameObject.SetActive(charType == CharacterType.Male);
            femaleModel.gameObject.SetActive(charType == CharacterType.Female);

            activeModel = charType == CharacterType.Male ? maleModel : femaleModel;
        }
    }
}
