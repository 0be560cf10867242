// Stand-in for DOTween (DG.Tweening): namespaces the scripts import without naming a type from them
// (DG.Tweening.Plugins exists through the ones below it).
namespace DG.Tweening.Core
{
    internal static class CorePlaceholder
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class OptionsPlaceholder
    {
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    internal static class PathCorePlaceholder
    {
    }
}
