/*
 * Holds one character's customization choices as serializable enum fields, plus an item sprite and
 * three scale factors named by age band. Each enum lists the options for one body or clothing
 * slot, and each field starts at a default. Nothing in this class changes those fields or picks a
 * scale factor.
 */
using System;
using Random = UnityEngine.Random;

namespace FitnessRun.Characters
{
    /// <summary>
    /// Unity stores enum fields by their integer value, so reordering or inserting enum members
    /// changes which option a saved model loads.
    /// </summary>
    [Serializable]
    public class CCModel
    {
        /// <summary>
        /// The factors grow with the age band: 0.9, 0.93, then 0.96.
        /// </summary>
        public const float SCALE_FOR_AGE_18_OR_BELOW = 0.9f;
        public const float SCALE_FOR_AGE_18_TO_25 = 0.93f;
        public const float SCALE_FOR_AGE_25_OR_ABOVE = 0.96f;

        public UnityEngine.Sprite itemImage;

        /// <summary>
        /// A new model starts as male with the first skin tone and the first style in every slot.
        /// Western head wear starts at Style1, not None.
        /// </summary>
        public Gender gender = Gender.Male;
        public SkinTone skinTone = SkinTone.Tone1;
        public MaleBeardType maleBeard = MaleBeardType.Beard1;
        public TraditionalHeadWearType traditionalHeadWear = TraditionalHeadWearType.Style1;
        public WesternHeadWearType westernHeadWear = WesternHeadWearType.Style1;
        public TraditionalDressType traditionalDress = TraditionalDressType.Style1;
        public TraditionalFootWearType traditionalFootWear = TraditionalFootWearType.Style1;
        public WesternFootWearType westernFootWear = WesternFootWearType.Style1;
        public TopDressType topDress = TopDressType.Style1;
        public BottomDressType bottomDress = BottomDressType.Style1;

        /// <summary>
        /// Head wear and foot wear are single categories here, although each has separate
        /// traditional and western style enums below.
        /// </summary>
        public enum CategoryType
        {
            skinTone,
            physics,
            headWear,
            FootWear,
            topDress,
            bottomDress,
            traditionalDress
        }

        public enum Gender
        {
            Male,
            Female
        }

        public enum SkinTone
        {
            Tone1,
            Tone2,
            Tone3,
            Tone4,
            Tone5,
            Tone6
        }

        /// <summary>
        /// Beards have five options where every other style list has six.
        /// </summary>
        public enum MaleBeardType
        {
            Beard1,
            Beard2,
            Beard3,
            Beard4,
            Beard5
        }

        public enum TraditionalHeadWearType
        {
            Style1,
            Style2,
            Style3,
            Style4,
            Style5,
            Style6
        }

        public enum WesternHeadWearType
        {
            /// <summary>
            /// None takes value 0, so Style1 here is 1, while Style1 is 0 in the other enums.
            /// Mapping between these enums or to list indexes by integer must allow for that shift.
            /// </summary>
            None, 
            Style1,
            Style2,
            Style3,
            Style4,
            Style5,
            Style6
        }

        public enum TraditionalDressType
        {
            Style1,
            Style2,
            Style3,
            Style4,
            Style5,
            Style6
        }    
    
        public enum TraditionalFootWearType
        {
            Style1,
            Style2,
            Style3,
            Style4,
            Style5,
            Style6
        }   
    
        public enum WesternFootWearType
        {
            Style1,
            Style2,
            Style3,
            Style4,
            Style5,
            Style6
        }

        public enum TopDressType
        {
            Style1,
            Style2,
            Style3,
            Style4,
            Style5,
            Style6
        }
    
        public enum BottomDressType
        {
            Style1,
            Style2,
            Style3,
            Style4,
            Style5,
            Style6
        }    
    }
}
