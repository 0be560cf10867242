// Stand-in for Unity's UI (UnityEngine.UI): Image. Keeps its sprite and fill; SetNativeSize sizes the rect to the sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public override void SetNativeSize()
        {
            if (sprite == null)
            {
                return;
            }
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sprite.rect.width);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sprite.rect.height);
        }
    }
}
