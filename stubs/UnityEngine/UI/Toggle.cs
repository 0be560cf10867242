// Stand-in for Unity's UI (UnityEngine.UI): Toggle. Keeps isOn.
namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public bool isOn { get; set; } = true;
    }
}
