/*
 * Which message the Message scene shows; LevelService.LoadMessageLevel stores it before loading.
 */
namespace Assets.Scripts.Entities
{
    public enum MessageMode
    {
        EnableGps,
        Disclaimer,
        Exit
    }
}
