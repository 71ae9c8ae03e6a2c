// The replacement server's request kinds: one public static method of Api per kind, named as the kind
// (UnityToService's path), taking the Request and giving the reply object. The kinds stand in the Api.*.cs files.
namespace Server
{
    public static partial class Api
    {
    }
}
