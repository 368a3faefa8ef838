// Stand-in for Unity's rendering, animation and audio parts (Camera, Renderer, Material, ParticleEmitter,
// RenderSettings, Animation, AudioSource, AudioListener, AudioClip, Texture): they keep state only,
// plus OnBecameVisible (rule in Renderer.VerificarVisibilidade).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> texturas = new Dictionary<string, Texture>();
        public Vector2 mainTextureOffset;
        public Color color = Color.white;
        internal Renderer dono;   // the renderer this copy was made for by Renderer.material

        public Material(string nome) { name = nome; }
        public Material(Material origem)
        {
            name = origem.name;
            foreach (var par in origem.texturas) texturas[par.Key] = par.Value;
            mainTextureOffset = origem.mainTextureOffset;
            color = origem.color;
        }

        public void SetTexture(string propriedade, Texture t) => texturas[propriedade] = t;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        // Like Unity, the first access makes a copy of the shared material owned by this renderer.
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.dono != this)
                {
                    sharedMaterial = sharedMaterial == null ? new Material("Default-Material") : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    sharedMaterial.dono = this;
                }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }

        private static readonly HashSet<Renderer> vistos = new HashSet<Renderer>();
        public const float DistanciaDeVisao = 60f;

        // Rule: once per frame, an enabled Renderer on a scene object active in the hierarchy becomes
        // visible the first time its position lies within 60 units of an enabled camera (active in the
        // hierarchy) and not behind it (dot(position - camera, camera.forward) >= 0). Every
        // MonoBehaviour of its GameObject then gets OnBecameVisible (an IEnumerator result runs as a
        // coroutine). Each renderer is sent it once; assets never.
        internal static void VerificarVisibilidade()
        {
            vistos.RemoveWhere(r => r == null);
            List<Camera> cameras = null;
            foreach (GameObject go in Motor.ObjetosDaCena().ToArray())
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (Renderer r in go.GetComponents<Renderer>())
                {
                    if (!r.enabled || vistos.Contains(r)) continue;
                    cameras ??= Motor.ObjetosDaCena().Where(g => g.activeInHierarchy)
                        .SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToList();
                    Vector3 p = r.transform.position;
                    if (!cameras.Any(c => Vector3.Distance(p, c.transform.position) <= DistanciaDeVisao
                                          && Vector3.Dot(p - c.transform.position, c.transform.forward) >= 0)) continue;
                    vistos.Add(r);
                    foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                        if (go.activeInHierarchy) Motor.Enviar(mb, "OnBecameVisible", null);
                }
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
    }

    // Each Emit() counts one emission in particleCount.
    public class ParticleEmitter : Component
    {
        public int particleCount { get; private set; }
        public void Emit() => particleCount++;
    }

    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    // Keeps the playing clip: CrossFade/Play switch to it at once; it plays until Stop or another clip.
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> estados = new Dictionary<string, AnimationState>();
        internal string clipTocando;

        public AnimationState this[string nome]
        {
            get
            {
                if (!estados.TryGetValue(nome, out AnimationState s)) estados[nome] = s = new AnimationState();
                return s;
            }
        }

        public bool Play(string nome) { clipTocando = nome; return true; }
        public void CrossFade(string nome) => CrossFade(nome, 0.3f);
        public void CrossFade(string nome, float fadeLength) => clipTocando = nome;
        public bool IsPlaying(string nome) => clipTocando == nome;
        public void Stop() => clipTocando = null;
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        // Makes a blank (silent) clip of lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool ignoreListenerPause;
        private bool tocou;
        private float inicio;

        // Plays while (scaled) Time.time - start < clip.length, or until Stop when looping.
        public bool isPlaying => tocou && clip != null && (loop || Time.time - inicio < clip.length);

        public void Play() { tocou = true; inicio = Time.time; }
        public void Stop() { tocou = false; }

        internal static readonly List<string> tocadosNoPonto = new List<string>();

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) =>
            tocadosNoPonto.Add(clip != null ? clip.name : "(null)");
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
