/*
 * On Start, spawns NumberOfNPC yellow "@" text objects at the world origin. It uses TextMeshPro
 * when SpawnType is 0 and the built-in TextMesh for any other value. Only the TextMesh branch
 * reads TheFont, so TheFont must be assigned whenever SpawnType is nonzero.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }

        // Start is called before the first frame update
        void Start()
        {
            // Every object is placed at (0,0,0), so with the default of 12 they all overlap.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Any nonzero SpawnType selects the TextMesh branch.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // The renderer draws with the font's material so the glyphs come from
                    // TheFont's texture. This line reads TheFont before the font is assigned, so a
                    // null TheFont fails here.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }
    }
}
