// Stand-in for Unity's UnityEngine.Networking and UnityEngine.Serialization: the scripts only import these
// namespaces, so each holds a placeholder to exist.
namespace UnityEngine.Networking
{
    internal static class NamespaceAnchor
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceAnchor
    {
    }
}
