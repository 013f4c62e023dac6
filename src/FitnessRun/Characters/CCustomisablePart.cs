using UnityEngine;

namespace FitnessRun.Characters
{
    [System.Serializable]
    public class CCustomisablePart : System.Object
    {
        public CCustomisableSkin[] customSkins;
    }

    [System.Serializable]
    public class CCustomisableSkin : System.Object
    {
        /// <summary>
        /// Each entry pairs one renderer with the material paths it may be switched to.
        /// </summary>
        public SkinnedMeshRenderer   skinMR;          // to be swapped
        public string[] customMatPaths;     // options that this MR can be swapped to
    }
}
