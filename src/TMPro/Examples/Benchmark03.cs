/*
 * Spawns NumberOfNPC yellow "@" characters at the world origin when play starts, all as
 * TextMeshPro objects when SpawnType is 0 and all as legacy TextMesh objects for any other value.
 */
using UnityEngine;

namespace TMPro.Examples {
    public class Benchmark03 : MonoBehaviour {
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake() {
        }

        // Use this for initialization
        void Start() {
            for (int i = 0; i < NumberOfNPC; i++) {
                // Nothing changes SpawnType inside the loop, so every object in one run takes the
                // same branch.
                if (SpawnType == 0) {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    go.AddComponent<TextMeshPro>();
                    go.GetComponent<TextMeshPro>().alignment = TextAlignmentOptions.Center;
                    go.GetComponent<TextMeshPro>().fontSize = 96f;
                    go.GetComponent<TextMeshPro>().text = "@";
                    go.GetComponent<TextMeshPro>().color = new Color32(255, 255, 0, 255);
                }
                else {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    go.AddComponent<TextMesh>();
                    // This branch needs TheFont assigned; its material goes to the renderer and
                    // the same font is set on the mesh, so glyphs and material match.
                    go.GetComponent<TextMesh>().GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    go.GetComponent<TextMesh>().font = TheFont;
                    go.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
                    go.GetComponent<TextMesh>().fontSize = 96;
                    go.GetComponent<TextMesh>().color = new Color32(255, 255, 0, 255);
                    go.GetComponent<TextMesh>().text = "@";
                }

            }
        }
    }
}
