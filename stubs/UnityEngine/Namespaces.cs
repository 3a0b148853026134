// Stand-in for Unity's engine: the namespaces that the game names in its using lines and whose
// members it does not call; each holds one of the engine's types, so that the namespace exists.
namespace UnityEngine.Analytics
{
    public static class Analytics { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}
