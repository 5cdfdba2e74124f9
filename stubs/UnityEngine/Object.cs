// Stand-in for the Unity engine's objects: game objects with their components, the behaviours'
// messages and coroutines, and the small components and assets that the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool mDestroyed;

        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object pLeft, Object pRight)
        {
            return ReferenceEquals(pLeft, pRight) || (pLeft is null || pLeft.mDestroyed) && (pRight is null || pRight.mDestroyed);
        }

        public static bool operator !=(Object pLeft, Object pRight) => !(pLeft == pRight);

        /// <summary>
        /// Equals compares references only, so a destroyed object does not Equals null here, unlike
        /// Unity, where Equals treats a destroyed object as null just as == does.
        /// </summary>
        public override bool Equals(object pOther) => ReferenceEquals(this, pOther);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies the object with its components and their fields into the scene. A field
        /// that points at the original or one of its components points at the copy's.</summary>
        public static GameObject Instantiate(GameObject pOriginal, Vector3 pPosition, Quaternion pRotation)
        {
            GameObject lCopy = new GameObject(pOriginal.name + "(Clone)") { tag = pOriginal.tag };
            Dictionary<object, object> lCopies = new Dictionary<object, object> { [pOriginal] = lCopy, [pOriginal.transform] = lCopy.transform };
            foreach (Component lComponent in pOriginal.mComponents.Skip(1))
            {
                lCopies[lComponent] = lCopy.AddComponent(lComponent.GetType());
            }
            foreach (Component lComponent in pOriginal.mComponents.Skip(1))
            {
                for (Type lType = lComponent.GetType(); lType != typeof(Component); lType = lType.BaseType)
                {
                    // Every instance field is copied, private and non-serialized ones too, and a
                    // reference such as an array is shared with the original. Unity, by contrast,
                    // clones only serialized fields and gives the copy its own arrays.
                    foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object lValue = lField.GetValue(lComponent);
                        lField.SetValue(lCopies[lComponent], lValue != null && lCopies.ContainsKey(lValue) ? lCopies[lValue] : lValue);
                    }
                }
            }
            lCopy.transform.position = pPosition;
            lCopy.transform.rotation = pRotation;
            return lCopy;
        }

        public static void Destroy(Object pObject)
        {
            // Only a GameObject is destroyed, and at once; a component passed in is ignored. Unity
            // instead removes that component, and it destroys at the end of the frame.
            if (pObject is GameObject lObject && !lObject.mDestroyed)
            {
                PlayerLoop.Remove(lObject);
                PlayerLoop.Log($"{lObject.name} destroyed");
            }
        }

        public static void DestroyImmediate(Object pObject) => Destroy(pObject);

        public static void DontDestroyOnLoad(Object pObject) => ((GameObject)pObject).mKept = true;

        public static Object FindObjectOfType(Type pType) => PlayerLoop.Live().Find(pType.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mKept;
        bool mActive = true;

        public GameObject(string pName)
        {
            name = pName;
            transform = AddComponent<Transform>();
            PlayerLoop.Add(this);
        }

        public bool activeSelf => mActive;

        public void SetActive(bool pValue) => PlayerLoop.Set(ref mActive, pValue, name, "active");

        public T GetComponent<T>() where T : Component => mComponents.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : Component => mComponents.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type pType)
        {
            Component lComponent = (Component)Activator.CreateInstance(pType);
            lComponent.name = name;
            lComponent.gameObject = this;
            mComponents.Add(lComponent);
            return lComponent;
        }

        /// <summary>Calls the named method on every component of the object.</summary>
        public void SendMessage(string pMethod, object pValue = null) => mComponents.ToList().ForEach(c => PlayerLoop.Call(c, pMethod, pValue));

        public static GameObject Find(string pName) => PlayerLoop.mObjects.Find(o => o.activeSelf && o.name == pName);

        public static GameObject FindGameObjectWithTag(string pTag) => PlayerLoop.mObjects.Find(o => o.activeSelf && o.tag == pTag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool mAwake, mStarted;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get => mEnabled;
            set => PlayerLoop.Set(ref mEnabled, value, name, GetType().Name + " enabled");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; the player loop resumes it.</summary>
        public void StartCoroutine(IEnumerator pRoutine) => PlayerLoop.StartRoutine(this, pRoutine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Collider : Component
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> mFlags = new Dictionary<string, bool>();

        public void SetBool(string pName, bool pValue) => PlayerLoop.Set(mFlags, pName, pValue, name);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => PlayerLoop.Log($"{name} plays {clip.name}{(loop ? " looped" : "")}");

        public void PlayOneShot(AudioClip pClip) => PlayerLoop.Log($"{name} plays {pClip.name} once");
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> mValues = new Dictionary<string, float>();

        public void SetFloat(string pName, float pValue) => PlayerLoop.Set(mValues, pName, pValue, name);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}
