/// <summary>
/// Values of SingletonManager.gender.
/// </summary>
public enum GenderSelection
{
    Male = 1,
    Female = 2
}
