using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Finds a scene object by name, inactive ones too, and its components.
    /// </summary>
    public static class UnityObjectHelper
    {
        /// <summary>
        /// The flag does not change what is found.
        /// </summary>
        public static GameObject GetObject(string name, bool flag = false)
        {
            return Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(go => go.name == name);
        }

        public static T GetObject<T>(string name, bool flag = false)
        {
            return GetObject(name, flag).ToComponent<T>(flag);
        }

        public static T ToComponent<T>(this GameObject gameObject, bool flag)
        {
            return gameObject.GetComponent<T>();
        }
    }
}
