namespace Dilitech.Unity.Helpers
{
    /// <summary>
    /// Marks a class as the body of a REST request.
    /// </summary>
    public interface IRequestAble
    {
    }
}
