// Stand-in for Unity's engine (UnityEngine): RectTransformUtility's screen-point conversion.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// With a camera: the screen point made a world point, then put into the rect's local space.
        /// Without: the screen point relative to the rect's position.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            if (cam == null)
            {
                localPoint = screenPoint - (Vector2)rect.position;
                return true;
            }
            Vector3 world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
