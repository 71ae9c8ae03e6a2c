namespace Dilitech.Unity.Helpers
{
    /// <summary>
    /// Marks a class as the result of a REST request.
    /// </summary>
    public interface IResponseAble
    {
    }
}
