// Stand-in for Unity: the frame loop, messages, coroutines, Invoke, Destroy and scene loading,
// driven by UnityEditor.EditorApplication.Step() as the host would drive the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Moteur
    {
        internal static List<GameObject> Objets = new List<GameObject>();
        internal static List<MonoBehaviour> Comportements = new List<MonoBehaviour>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour hote, string nom, float temps)> Invocations = new List<(MonoBehaviour, string, float)>();
        internal static List<Object> ADetruire = new List<Object>();
        internal static int Image;
        internal static int Phase;
        internal static string Scene = "";
        internal static string SceneACharger;
        private static readonly Dictionary<(Type, string), MethodInfo> _methodes = new Dictionary<(Type, string), MethodInfo>();

        internal static int Marque
        {
            get { return Image * 8 + Phase; }
        }

        internal static MethodInfo Methode(Type type, string nom)
        {
            if (!_methodes.TryGetValue((type, nom), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == nom && x.GetParameters().Length <= 1);
                }
                _methodes[(type, nom)] = m;
            }
            return m;
        }

        internal static void Eveiller(MonoBehaviour mb)
        {
            mb._eveille = true;
            mb.Message("Awake");
            if (mb.isActiveAndEnabled)
            {
                mb.Message("OnEnable");
            }
        }

        internal static void ChangerActivation(GameObject go, bool actif)
        {
            foreach (Component c in go._composants.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._detruit)
                {
                    if (!actif)
                    {
                        if (mb._eveille && mb.enabled)
                        {
                            mb.Message("OnDisable");
                        }
                        Coroutines.ForEach(co => co._fini |= co._hote == mb);
                    }
                    else if (!mb._eveille)
                    {
                        Eveiller(mb);
                    }
                    else if (mb.enabled)
                    {
                        mb.Message("OnEnable");
                    }
                }
            }
            foreach (Transform enfant in go.transform._enfants.ToArray())
            {
                if (enfant.gameObject._actif)
                {
                    ChangerActivation(enfant.gameObject, actif);
                }
            }
        }

        internal static void Avancer(Coroutine c)
        {
            c._marque = Marque;
            try
            {
                if (!c._routine.MoveNext())
                {
                    c._fini = true;
                }
                else if (c._routine.Current is WaitForSeconds w)
                {
                    c._echeance = Time.time + w._duree;
                }
            }
            catch (Exception e)
            {
                c._fini = true;
                Debug.LogException(e);
            }
        }

        private static void Reprendre(Func<object, bool> attend)
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (!c._fini && c._marque < Marque && attend(c._routine.Current) && (!(c._routine.Current is WaitForSeconds) || c._echeance <= Time.time + 1e-4f))
                {
                    Avancer(c);
                }
            }
            Coroutines.RemoveAll(c => c._fini);
        }

        private static void Appeler(string message, Func<MonoBehaviour, bool> filtre)
        {
            foreach (MonoBehaviour mb in Comportements.ToArray())
            {
                if (!mb._detruit && mb._go.activeInHierarchy && filtre(mb))
                {
                    mb.Message(message);
                }
            }
        }

        internal static void Etape()
        {
            Phase = 0;
            Input.DebutImage();
            if (SceneACharger != null)
            {
                DetruireRacines(true);
                Scene = SceneACharger;
                SceneACharger = null;
                SceneManager.Charger();
            }
            Phase = 1;
            Appeler("Start", mb => mb._eveille && !mb._demarre && mb.enabled && (mb._demarre = true));
            Phase = 2;
            Appeler("FixedUpdate", mb => mb._demarre && mb.enabled);
            Reprendre(o => o is WaitForFixedUpdate);
            foreach (GameObject go in Objets.ToArray())
            {
                NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
                if (agent != null && agent.isActiveAndEnabled)
                {
                    agent.Marcher();
                }
            }
            Phase = 3;
            Appeler("Update", mb => mb._demarre && mb.enabled);
            Reprendre(o => o == null || (o is WaitForSeconds) || !(o is YieldInstruction));
            foreach (var inv in Invocations.Where(i => i.temps <= Time.time + 1e-4f).ToArray())
            {
                Invocations.Remove(inv);
                if (inv.hote)
                {
                    inv.hote.Message(inv.nom);
                }
            }
            Phase = 4;
            foreach (GameObject go in Objets.ToArray())
            {
                Animator anim = go.GetComponent<Animator>();
                if (anim != null && anim.isActiveAndEnabled)
                {
                    // Calls OnAnimatorIK(0) once per step on every enabled script of each object
                    // with an active Animator. Unity calls it only for Animator layers whose IK
                    // pass is turned on.
                    go._composants.OfType<MonoBehaviour>().Where(mb => mb.enabled).ToList().ForEach(mb => mb.Message("OnAnimatorIK", 0));
                }
            }
            Phase = 5;
            Reprendre(o => o is WaitForEndOfFrame);
            while (ADetruire.Count > 0)
            {
                Object o = ADetruire[0];
                ADetruire.RemoveAt(0);
                Aneantir(o);
            }
            Image++;
            Phase = 0;
        }

        internal static void Aneantir(Object o)
        {
            if (o._detruit)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (Transform enfant in go.transform._enfants.ToArray())
                {
                    Aneantir(enfant.gameObject);
                }
                foreach (Component c in go._composants.ToArray())
                {
                    Fermer(c);
                }
                go.transform.parent = null;
                go._detruit = true;
                Objets.Remove(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                Fermer(c);
                c._go._composants.Remove(c);
            }
            else if (!(o is Transform))
            {
                o._detruit = true;
            }
        }

        private static void Fermer(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb._eveille && mb.enabled && mb._go.activeInHierarchy)
                {
                    mb.Message("OnDisable");
                }
                if (mb._eveille)
                {
                    mb.Message("OnDestroy");
                }
                Comportements.Remove(mb);
                Coroutines.ForEach(co => co._fini |= co._hote == mb);
            }
            c._detruit = true;
        }

        private static void DetruireRacines(bool garderPersistants)
        {
            foreach (GameObject go in Objets.ToArray())
            {
                if (go.transform.parent is null && !(garderPersistants && go._persistant))
                {
                    Aneantir(go);
                }
            }
        }

        internal static void Vider()
        {
            DetruireRacines(false);
            Coroutines.Clear();
            Invocations.Clear();
            ADetruire.Clear();
            Image = 0;
            Phase = 0;
            Scene = "";
            SceneACharger = null;
            InputSystem.InputSystem.Vider();
        }
    }

    internal static class Serialisation
    {
        private static bool EstSerialise(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
            {
                return false;
            }
            if (f.DeclaringType.Assembly == typeof(Object).Assembly)
            {
                return true;
            }
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && TypeSerialisable(f.FieldType);
        }

        private static bool TypeSerialisable(Type t)
        {
            if (t.IsArray)
            {
                return TypeSerialisable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return TypeSerialisable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Object).Assembly)
                || (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false));
        }

        private static IEnumerable<FieldInfo> Champs(Type type)
        {
            for (Type t = type; t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (EstSerialise(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static void Remplir(Object o)
        {
            foreach (FieldInfo f in Champs(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) == null && !typeof(Object).IsAssignableFrom(t))
                {
                    f.SetValue(o, t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
                }
            }
        }

        private static object Copier(object valeur, Dictionary<Object, Object> carte)
        {
            if (valeur is Object o)
            {
                return carte.TryGetValue(o, out Object copie) ? copie : o;
            }
            if (valeur is Array tableau)
            {
                Array nouveau = Array.CreateInstance(tableau.GetType().GetElementType(), tableau.Length);
                for (int i = 0; i < tableau.Length; i++)
                {
                    nouveau.SetValue(Copier(tableau.GetValue(i), carte), i);
                }
                return nouveau;
            }
            if (valeur is System.Collections.IList liste)
            {
                System.Collections.IList nouvelle = (System.Collections.IList)Activator.CreateInstance(valeur.GetType());
                foreach (object element in liste)
                {
                    nouvelle.Add(Copier(element, carte));
                }
                return nouvelle;
            }
            if (valeur != null && !valeur.GetType().IsValueType && !(valeur is string))
            {
                // Gives a nested class object a fresh default instance instead of copying its
                // fields. A clone therefore loses the values inside serializable classes, which
                // Unity's Instantiate would copy.
                return Activator.CreateInstance(valeur.GetType());
            }
            return valeur;
        }

        internal static GameObject Cloner(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> carte = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copie = CopierArbre(original, null, carte);
            foreach (KeyValuePair<Object, Object> paire in carte)
            {
                if (paire.Key is Component)
                {
                    foreach (FieldInfo f in Champs(paire.Key.GetType()))
                    {
                        f.SetValue(paire.Value, Copier(f.GetValue(paire.Key), carte));
                    }
                }
            }
            copie.name = original.name + "(Clone)";
            copie.transform.localPosition = position;
            copie.transform.localRotation = rotation;
            if (copie.activeInHierarchy)
            {
                Moteur.ChangerActivation(copie, true);
            }
            return copie;
        }

        private static GameObject CopierArbre(GameObject original, Transform parent, Dictionary<Object, Object> carte)
        {
            GameObject copie = new GameObject(original.name) { tag = original.tag, layer = original.layer, _actif = original._actif };
            copie.transform._parent = parent;
            parent?._enfants.Add(copie.transform);
            carte[original] = copie;
            carte[original.transform] = copie.transform;
            foreach (Component c in original._composants)
            {
                if (!(c is Transform))
                {
                    carte[c] = copie.AddComponent(c.GetType(), false);
                }
            }
            foreach (Transform enfant in original.transform._enfants)
            {
                CopierArbre(enfant.gameObject, copie.transform, carte);
            }
            return copie;
        }
    }
}

namespace UnityEditor
{
    public static class EditorApplication
    {
        /// <summary>
        /// Runs one whole frame of Moteur.Etape: Start, exactly one FixedUpdate, Update,
        /// coroutines, Invoke, IK and queued destruction, in that order. In a Unity player,
        /// FixedUpdate may run zero or several times in a frame.
        /// </summary>
        public static void Step()
        {
            UnityEngine.Moteur.Etape();
        }

        public static void NewScene()
        {
            UnityEngine.Moteur.Vider();
        }
    }
}
