// A plain stand-in for the Unity engine: renderers, meshes, materials and the camera keep what they
// are given so that it can be read back; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        /// <summary>
        /// Copies only color and name, unlike Unity, where a material made from another takes all
        /// of its properties.
        /// </summary>
        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private Material shared;
        private bool instanced;

        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                instanced = false;
            }
        }

        /// <summary>
        /// As in Unity, reading it hands this renderer its own copy of the material.
        /// </summary>
        public Material material
        {
            get
            {
                if (!instanced && shared != null)
                {
                    shared = new Material(shared);
                    instanced = true;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These fields hand out the arrays themselves, unlike Unity, whose vertices and triangles
        /// return copies.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        private List<Vector3> points = new List<Vector3>();
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float startWidth = 1f;
        public float endWidth = 1f;

        public int positionCount { get { return points.Count; } }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetVertexCount(int count)
        {
            while (points.Count < count)
            {
                points.Add(Vector3.zero);
            }
            points.RemoveRange(count, points.Count - count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera of the scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                // Takes the first enabled camera in scene order and ignores tags, unlike Unity,
                // which looks for an enabled camera tagged MainCamera.
                foreach (GameObject g in Engine.SceneObjects())
                {
                    Camera cam = g.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The last trigger set.
        /// </summary>
        public string trigger;

        public void SetTrigger(string name)
        {
            trigger = name;
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }
}
