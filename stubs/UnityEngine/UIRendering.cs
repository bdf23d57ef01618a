// Part of the UnityEngine stand-in: core members the UI code calls (text measuring, a camera's screen-to-world
// mapping, mesh and material settings). No font is loaded here: every glyph is taken as half the font size wide.
namespace UnityEngine
{
    public struct CharacterInfo
    {
        public int index;
        public int size;
        public int advance;
    }

    public sealed partial class Font
    {
        /// <summary>The glyph of a character at a size: half the size wide, as no font data is loaded here.</summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { index = ch, size = size, advance = Mathf.RoundToInt(size * 0.5f) };
            return true;
        }
    }

    public partial class Camera
    {
        /// <summary>An orthographic view of orthographicSize half-height around the camera's position, over the whole screen.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var centre = transform.position;
            var halfHeight = orthographicSize;
            var halfWidth = orthographicSize * aspect;
            return new Vector3(
                centre.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                centre.y + (position.y / Screen.height * 2f - 1f) * halfHeight,
                position.z);
        }
    }

    public sealed partial class Mesh
    {
        public void MarkDynamic()
        {
        }
    }

    public partial class Material
    {
        public void SetInt(string propertyName, int value)
        {
        }
    }
}
