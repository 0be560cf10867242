// Stand-in for Unity's Game Center namespace (UnityEngine.SocialPlatforms.GameCenter): only
// imported by the scripts, so it holds nothing they use.
namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal static class GameCenterNamespace
    {
    }
}
