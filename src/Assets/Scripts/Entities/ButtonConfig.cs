/*
 * Holds one menu button, the distance or difficulty it selects, and its selected and has-handler
 * flags.
 */
using UnityEngine.UI;

namespace Assets.Scripts.Entities
{
    public class ButtonConfig
    {
        public Button Button { get; set; }
        public GameDifficulty? Difficulty { get; set; }
        public double? Distance { get; set; }
        public bool Selected { get; set; }
        public bool HasEvent { get; set; }
    }
}
