// Stand-in for Unity's event system (UnityEngine.EventSystems): the pointer event data, the click handler
// interface and UIBehaviour. Raycasting is the player's part: it fills the data and calls the handlers.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem)
            : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }
}
