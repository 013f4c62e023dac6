/*
 * Serializable data for one customization category: its name, image, gender, category type,
 * position, chosen sub-item index and sub-items.
 */
using System.Collections.Generic;
using UnityEngine;


namespace FitnessRun.Characters
{
    [System.Serializable]
    public class CCCategoryModel
    {
        public string itemName;
        public Sprite itemImage;
        public CCModel.Gender gender;
        public CCModel.CategoryType categoryType;
        public int index;
        public int selectedItemIndex;
        public List<CCModel> subItemList;
    }
}
