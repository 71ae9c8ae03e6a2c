/*
 * Contract for a loader that returns one Property per Next call.
 */
namespace Loader
{
    public interface ILoader
    {
        Property Next();
    }
}
