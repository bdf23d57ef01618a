// Stands in for UnityEngine.UI.Image and RawImage: the sprite or texture shown and how it is filled.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>
        /// In this stub this is the same field as sprite. In Unity an override is held beside
        /// sprite, and setting it leaves sprite unchanged.
        /// </summary>
        public Sprite overrideSprite
        {
            get { return sprite; }
            set { sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public Type type { get; set; }

        public FillMethod fillMethod { get; set; }

        public int fillOrigin { get; set; }

        public bool fillClockwise { get; set; } = true;

        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }
}
