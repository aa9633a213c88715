// Stand-in for the Unity engine's built-in components: animation, physics, sound, rendering, the UI
// text and the navigation agent, with only the members that the game's scripts use. There is no
// renderer, mixer or animation controller behind them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Holds parameters; its state is the one that the host last put it in with Play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        string state = "";

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => parameters[name] = true;
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string name) => state == name;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force / mass;

        // Pushes away from the position, less with distance, and not at all past the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude <= explosionRadius)
                velocity += away.normalized * explosionForce * (1 - away.magnitude / explosionRadius) / mass;
        }
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject gameObject) => this.gameObject = gameObject;
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Engine.Active()
            .Where(g => Vector3.Distance(g.transform.position, position) <= radius)
            .SelectMany(g => g.components.OfType<Collider>()).ToArray();
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Texture2D : Object
    {
        readonly Color[,] pixels;

        public Texture2D(int width, int height) => pixels = new Color[width, height];
        public void SetPixel(int x, int y, Color color) => pixels[x, y] = color;
        public Color GetPixel(int x, int y) => pixels[x, y];
        public void Apply() { }
    }

    public class GUITexture : Behaviour
    {
        public Texture2D texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight toward the destination at its speed, while enabled and not stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, baseOffset;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;

        void Update()
        {
            if (destination.HasValue && !isStopped)
                transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * Time.deltaTime);
        }
    }
}
