// Stand-in for Unity's UI (UnityEngine.UI): Dropdown. Keeps the chosen index.
namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public int value { get; set; }
    }
}
