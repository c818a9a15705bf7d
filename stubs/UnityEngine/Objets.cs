// Stand-in for Unity: objects, GameObjects, components and behaviours, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool _detruit;
        private string _nom = "";

        public virtual string name
        {
            get { return _nom; }
            set { _nom = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNul = a is null || a._detruit;
            bool bNul = b is null || b._detruit;
            if (aNul || bNul)
            {
                return aNul && bNul;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o._detruit;
        }

        public override bool Equals(object o)
        {
            return o is Object u ? this == u : o == null && _detruit;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Serialisation.Cloner(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Moteur.ADetruire.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.root.gameObject._persistant = true;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> _composants = new List<Component>();
        [NonSerialized] internal bool _actif = true;
        [NonSerialized] internal bool _persistant;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            transform._go = this;
            _composants.Add(transform);
            Moteur.Objets.Add(this);
        }

        public bool activeSelf
        {
            get { return _actif; }
        }

        public bool activeInHierarchy
        {
            get { return _actif && !_detruit && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool avant = activeInHierarchy;
            _actif = value;
            if (avant != activeInHierarchy)
            {
                Moteur.ChangerActivation(this, !avant);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), true);
        }

        internal Component AddComponent(Type type, bool eveiller)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _composants.Add(c);
            if (eveiller)
            {
                Serialisation.Remplir(c);
            }
            if (c is MonoBehaviour mb)
            {
                Moteur.Comportements.Add(mb);
                if (eveiller && activeInHierarchy)
                {
                    Moteur.Eveiller(mb);
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _composants)
            {
                if (c is T t && !c._detruit)
                {
                    return t;
                }
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            // In this stub the object's own component is returned even when that object is
            // inactive, whereas Unity returns a component only from an active GameObject unless
            // inactive ones are asked for.
            T c = GetComponent<T>();
            if (c != null)
            {
                return c;
            }
            foreach (Transform enfant in transform._enfants)
            {
                if (enfant.gameObject.activeInHierarchy)
                {
                    c = enfant.gameObject.GetComponentInChildren<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // This stub sends to every MonoBehaviour not yet destroyed, even on an inactive
            // GameObject, and does nothing when no method matches; Unity sends no messages to
            // inactive objects and by default logs an error when no receiver is found.
            foreach (Component c in _composants.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._detruit)
                {
                    mb.Message(methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _go;

        public GameObject gameObject
        {
            get { return _go; }
        }

        public Transform transform
        {
            get { return _go.transform; }
        }

        public override string name
        {
            get { return _go.name; }
            set { _go.name = value; }
        }

        public string tag
        {
            get { return _go.tag; }
            set { _go.tag = value; }
        }

        public T GetComponent<T>()
        {
            return _go.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return _go.GetComponentInParent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _go.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool _actif = true;

        public bool enabled
        {
            get { return _actif; }
            set
            {
                if (_actif == value)
                {
                    return;
                }
                _actif = value;
                if (this is MonoBehaviour mb && mb._eveille && _go.activeInHierarchy)
                {
                    mb.Message(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _actif && !_detruit && _go.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _eveille;
        [NonSerialized] internal bool _demarre;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { _hote = this, _routine = routine };
            Moteur.Coroutines.Add(c);
            Moteur.Avancer(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine._fini = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Moteur.Invocations.Add((this, methodName, Time.time + time));
        }

        internal void Message(string nom, object valeur = null)
        {
            System.Reflection.MethodInfo m = Moteur.Methode(GetType(), nom);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { valeur });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            Serialisation.Remplir(so);
            return so;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _hote;
        internal IEnumerator _routine;
        internal bool _fini;
        internal int _marque;
        internal float _echeance;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _duree;

        public WaitForSeconds(float seconds)
        {
            _duree = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}
