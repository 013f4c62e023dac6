/*
 * Holds the MainMenuController reference that other code reaches through
 * Singleton<UIManager>.Instance.
 */
namespace FitnessRun.UI
{
    public class UIManager : Singleton<UIManager>
    {
        public MainMenuController mainMenuController;

        protected UIManager()
        {
        }
    }
}
