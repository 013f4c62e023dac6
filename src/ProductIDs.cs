/// <summary>
/// The store's coin-pack product ids.
/// </summary>
public class ProductIDs
{
    private static ProductIDs instance;
    public string packOfCoins;
    public string crateOfCoins;
    public string chestOfCoins;

    public static ProductIDs Instance
    {
        get { return instance ?? (instance = new ProductIDs()); }
    }

    /// <summary>
    /// The three fields stay null until this runs, so it must be called before the ids are read.
    /// Calling it again rewrites the same values.
    /// </summary>
    public void AddProductID()
    {
        packOfCoins = "com.fitnessrun.packofcoins";
        crateOfCoins = "com.fitnessrun.crateofcoins";
        chestOfCoins = "com.fitnessrun.chestofcoins";
    }
}
