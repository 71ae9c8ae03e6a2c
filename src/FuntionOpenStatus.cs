/// <summary>
/// Which functions are open to a plan, by who provided its data.
/// </summary>
public class FuntionOpenStatus
{
    /// <summary>
    /// Plan providers (ProviderType / basicsProviderType): 2 plans of the Gaia precise-drawing
    /// engine, as precise drawing sets; the program names no value for electrical-drawing (Dianshi)
    /// plans, so it holds one no other provider uses.
    /// </summary>
    public enum ProviderTypeEnum
    {
        Gaia = 2,
        Dianshi = 3,
    }
}
