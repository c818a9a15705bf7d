// Stand-in for Unity's packages (UI, Events, EventSystems, Input System, AI Navigation, scenes, URP 2D,
// TextMeshPro): the members the game's scripts call, plus InputSystem.Press/Release for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _ecouteurs = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _ecouteurs.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in _ecouteurs.ToArray())
            {
                a(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _valeur;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return _valeur; }
            set
            {
                // This stub clamps to a fixed 0 to 1 range; Unity clamps to the slider's minValue
                // and maxValue, which default to 0 and 1.
                float v = Mathf.Clamp(value, 0, 1);
                if (v != _valeur)
                {
                    _valeur = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value
    }

    public class InputAction
    {
        private readonly string _chemin;
        private readonly List<(string partie, string chemin)> _parties = new List<(string, string)>();
        private bool _actif;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            _chemin = binding;
            InputSystem.Actions.Add(this);
        }

        public struct CallbackContext
        {
            internal object _valeur;

            public T ReadValue<T>() where T : struct
            {
                return _valeur is T t ? t : default;
            }
        }

        public struct CompositeSyntax
        {
            internal InputAction _action;

            public CompositeSyntax With(string name, string binding)
            {
                _action._parties.Add((name, binding));
                return this;
            }
        }

        /// <summary>
        /// The composite name is ignored in this stub, and every part is read as a 2D direction,
        /// unlike Unity, which picks the composite type from this string.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite)
        {
            return new CompositeSyntax { _action = this };
        }

        public void Enable()
        {
            _actif = true;
        }

        internal void Signaler(string chemin, object valeur, bool appuye)
        {
            if (!_actif)
            {
                return;
            }
            if (chemin == _chemin)
            {
                (appuye ? performed : canceled)?.Invoke(new CallbackContext { _valeur = valeur });
            }
            else if (_parties.Any(p => p.chemin == chemin))
            {
                Vector2 v = Vector2.zero;
                foreach ((string partie, string c) in _parties.Where(p => InputSystem.Appuyes.Contains(p.chemin)))
                {
                    v += partie == "Up" ? new Vector2(0, 1) : partie == "Down" ? new Vector2(0, -1) : partie == "Left" ? new Vector2(-1, 0) : new Vector2(1, 0);
                }
                (v != Vector2.zero ? performed : canceled)?.Invoke(new CallbackContext { _valeur = v.normalized });
            }
        }
    }

    public static class InputSystem
    {
        internal static List<InputAction> Actions = new List<InputAction>();
        internal static HashSet<string> Appuyes = new HashSet<string>();

        public static void Press(string controlPath, object value = null)
        {
            Appuyes.Add(controlPath);
            if (controlPath == "<Mouse>/leftButton")
            {
                Input.Cliquer();
            }
            if (controlPath == "<Mouse>/position")
            {
                Input.mousePosition = (Vector2)value;
            }
            Actions.ToList().ForEach(a => a.Signaler(controlPath, value ?? 1f, true));
        }

        public static void Release(string controlPath)
        {
            Appuyes.Remove(controlPath);
            Actions.ToList().ForEach(a => a.Signaler(controlPath, null, false));
        }

        internal static void Vider()
        {
            Actions.Clear();
            Appuyes.Clear();
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshData : Object
    {
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        [NonSerialized] private bool _chemin;
        public Vector3 destination { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            _chemin = true;
            return true;
        }

        public void ResetPath()
        {
            _chemin = false;
        }

        internal void Marcher()
        {
            if (_chemin)
            {
                // This stub moves in a straight line toward the destination, with no path finding
                // and no avoidance, unlike Unity, which follows a path computed on the NavMesh.
                transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            }
        }
    }
}

namespace Unity.AI.Navigation
{
    public class NavMeshSurface : UnityEngine.MonoBehaviour
    {
        public UnityEngine.AI.NavMeshData navMeshData;

        public void BuildNavMesh()
        {
            // This stub creates empty data without baking anything, unlike Unity, which builds the
            // mesh from the scene's geometry.
            navMeshData = new UnityEngine.AI.NavMeshData();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            Moteur.SceneACharger = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Moteur.Scene };
        }

        internal static void Charger()
        {
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public float intensity = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.black;
    }
}
