namespace Loader
{
    /// <summary>
    /// One item an ILoader hands out from Next.
    /// </summary>
    public class Property
    {
    }
}
