// Stand-in for Unity's built-in components and assets: physics bodies and box colliders, renderers
// and materials, sound, GUI text, the orthographic camera, animation and particles, textures.
// Nothing is rendered or heard; the state is kept so that the player can print it.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        internal Vector3 force;

        // The force acts over the next physics step.
        public void AddForce(float x, float y, float z) { force += new Vector3(x, y, z); }
    }

    public class ConstantForce : Component
    {
        public Vector3 force;
    }

    // A box of the given size centred on its object's position.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        // Names the pair the same way in every step.
        internal int id = ++s_count;
        static int s_count;

        internal override void Cloned() { id = ++s_count; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r) return r;
                }
                return null;
            }
        }
    }

    public class Collision
    {
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }

        public GameObject gameObject { get; private set; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override void Cloned() { material = (Material)material.Copy(); }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Vector2 mainTextureOffset;
    }

    // Plays for one second: every clip here is a blank placeholder.
    public class AudioSource : Behaviour
    {
        float m_until = -1f;

        public bool isPlaying { get { return Time.time < m_until; } }

        public void Play() { m_until = Time.time + 1f; }

        public void Stop() { m_until = -1f; }
    }

    // Shown at its object's position, read as viewport coordinates.
    public class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    // Orthographic: orthographicSize is half the view height in world units.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float height = 2f * orthographicSize, width = height * Screen.width / Screen.height;
            return new Vector3(d.x / width + 0.5f, d.y / height + 0.5f, d.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play() { return isPlaying = true; }

        public bool Play(string animation) { return Play(); }

        public void Stop() { isPlaying = false; }

        public void Rewind() { }

        public void Sample() { }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class MovieTexture : Texture
    {
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }
}
