// Stand-in for Unity: audio, animator, renderers and materials, Resources, camera, light, legacy input,
// cursor, Debug and Application, holding the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private int _echantillons;
        private int _frequence;

        public float length
        {
            get { return (float)_echantillons / _frequence; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, _echantillons = lengthSamples, _frequence = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        private float _volume = 1;
        [NonSerialized] private bool _joue;
        [NonSerialized] public List<AudioClip> oneShots = new List<AudioClip>();

        public float volume
        {
            get { return _volume; }
            set { _volume = Math.Clamp(value, 0, 1); }
        }

        /// <summary>
        /// In this stub isPlaying turns true on Play, even with no clip, and never goes back to
        /// false. In Unity it is false without a clip and turns false once a non-looping clip ends.
        /// </summary>
        public bool isPlaying
        {
            get { return _joue; }
        }

        public void Play()
        {
            _joue = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                oneShots.Add(clip);
            }
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, bool> _parametres = new Dictionary<string, bool>();
        [NonSerialized] public Vector3 lookAtPosition;

        public void SetBool(string name, bool value)
        {
            _parametres[name] = value;
        }

        public void SetTrigger(string name)
        {
            _parametres[name] = true;
        }

        public bool GetBool(string name)
        {
            return _parametres.TryGetValue(name, out bool v) && v;
        }

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
        {
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
            this.lookAtPosition = lookAtPosition;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, Color> _couleurs = new Dictionary<string, Color>();

        internal Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            _couleurs = new Dictionary<string, Color>(source._couleurs);
        }

        public Color GetColor(string name)
        {
            return _couleurs.TryGetValue(name, out Color c) ? c : default;
        }

        public void SetColor(string name, Color value)
        {
            _couleurs[name] = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] private Material[] _propres;

        public Material sharedMaterial
        {
            get { return sharedMaterials.FirstOrDefault(); }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (_propres == null)
                {
                    _propres = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
                    sharedMaterials = _propres;
                }
                return _propres.ToArray();
            }
        }

        public Material material
        {
            get { return materials.FirstOrDefault(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _charges = new Dictionary<string, Object>();

        /// <summary>
        /// Finds only .mat files in a Resources folder beside the program and keeps just their
        /// colour entries. Any other path gives null, and that null is cached too; Unity loads any
        /// asset type.
        /// </summary>
        public static Object Load(string path)
        {
            if (!_charges.TryGetValue(path, out Object o))
            {
                string fichier = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".mat");
                if (File.Exists(fichier))
                {
                    Material m = new Material { name = Path.GetFileName(path) };
                    foreach (Match l in Regex.Matches(File.ReadAllText(fichier), @"- (\w+): \{r: ([-\d.eE]+), g: ([-\d.eE]+), b: ([-\d.eE]+), a: ([-\d.eE]+)\}"))
                    {
                        float[] v = Enumerable.Range(2, 4).Select(i => float.Parse(l.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
                        m.SetColor(l.Groups[1].Value, new Color(v[0], v[1], v[2], v[3]));
                    }
                    o = m;
                }
                _charges[path] = o;
            }
            return o;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                return Moteur.Objets.Where(go => go.activeInHierarchy && go.tag == "MainCamera")
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>
        /// Assumes a 1920 by 1080 screen and starts the ray at the camera position. Unity uses the
        /// camera's real aspect and pixel size and starts the ray on the near clip plane.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            float h = MathF.Tan(fieldOfView * MathF.PI / 360) * 2;
            Vector3 local = new Vector3((position.x - 0.5f) * h * 1920 / 1080, (position.y - 0.5f) * h, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return ViewportPointToRay(new Vector3(pos.x / 1920, pos.y / 1080, 0));
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public static class Input
    {
        private static bool _clicAVenir;
        private static bool _clic;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only the left button (0) can report a press here; Unity answers for every button.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _clic;
        }

        internal static void Cliquer()
        {
            _clicAVenir = true;
        }

        internal static void DebutImage()
        {
            _clic = _clicAVenir;
            _clicAVenir = false;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistentDataPath")).FullName; }
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
