// Stand-in for the Stores namespace of an outside store library: the scripts only import it.
namespace Stores
{
    internal static class StoresPlaceholder
    {
    }
}
