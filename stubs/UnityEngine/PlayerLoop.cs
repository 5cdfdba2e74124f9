// Stand-in for the Unity engine's player loop: scenes registered by build index as code that
// builds them, and frames on simulated time that load scenes, call Awake, Start and Update, and
// resume coroutines. Every change a player would see or hear is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>Simulated seconds a frame lasts, unscaled.</summary>
        public const float FrameTime = 0.1f;
        /// <summary>Simulated seconds an asynchronous scene load takes.</summary>
        public const float AsyncLoadTime = 3f;

        public static bool quit;

        internal static readonly List<GameObject> mObjects = new List<GameObject>();
        internal static double mTime, mRealTime;
        internal static int mPendingScene = -1;
        internal static AsyncOperation mAsync;
        internal static KeyCode? mKey;

        static readonly List<(string Name, Action Build)> mScenes = new List<(string, Action)>();
        static readonly List<Routine> mRoutines = new List<Routine>();
        static int mFrame;
        static bool mBuilding;

        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public int Frame;
            public double Time;
        }

        public static void AddScene(string pName, Action pBuild) => mScenes.Add((pName, pBuild));

        /// <summary>Takes an object out of the scene: it lives as a prefab until instantiated.</summary>
        public static void Prefab(GameObject pObject) => mObjects.Remove(pObject);

        /// <summary>The scene object of that name, active or not.</summary>
        public static GameObject Find(string pName) => mObjects.Find(o => o.name == pName);

        public static void Press(KeyCode pKey)
        {
            mKey = pKey;
            Step();
        }

        public static void Wait(float pSeconds)
        {
            for (int i = (int)Math.Round(pSeconds / FrameTime); i > 0 && !quit; i--)
            {
                Step();
            }
        }

        public static void Step()
        {
            mFrame++;
            mRealTime += FrameTime;
            mTime += FrameTime * UnityEngine.Time.timeScale;
            if (mAsync != null && mAsync.allowSceneActivation && mRealTime >= mAsync.mReadyAt)
            {
                mAsync.isDone = true;
                mPendingScene = mAsync.mScene;
                mAsync = null;
            }
            if (mPendingScene >= 0)
            {
                LoadScene(mPendingScene);
            }
            StartNew();
            foreach (Component lComponent in Live())
            {
                if (lComponent.mStarted && IsEnabled(lComponent))
                {
                    Call(lComponent, "Update");
                }
            }
            foreach (Routine lRoutine in mRoutines.ToList())
            {
                // A coroutine is dropped only when its owner is destroyed; one whose object has
                // been made inactive keeps being resumed, unlike Unity, which stops the coroutines
                // of a deactivated object.
                if (lRoutine.Owner == null)
                {
                    mRoutines.Remove(lRoutine);
                }
                else if (mFrame >= lRoutine.Frame && mTime >= lRoutine.Time)
                {
                    mRoutines.Remove(lRoutine);
                    Resume(lRoutine);
                }
            }
            mKey = null;
        }

        static void LoadScene(int pIndex)
        {
            mPendingScene = -1;
            foreach (GameObject lObject in mObjects.Where(o => !o.mKept).ToList())
            {
                Remove(lObject);
            }
            mBuilding = true;
            mScenes[pIndex].Build();
            mBuilding = false;
            Log($"scene {mScenes[pIndex].Name} loaded");
        }

        /// <summary>Awake, then Start, on every new object, also those that a Start makes.</summary>
        static void StartNew()
        {
            for (bool lAgain = true; lAgain; )
            {
                lAgain = false;
                foreach (Component lComponent in Live().Where(c => !c.mAwake))
                {
                    lComponent.mAwake = true;
                    Call(lComponent, "Awake");
                }
                foreach (Component lComponent in Live().Where(c => !c.mStarted))
                {
                    if (IsEnabled(lComponent))
                    {
                        lComponent.mStarted = true;
                        lAgain = true;
                        Call(lComponent, "Start");
                    }
                }
            }
        }

        internal static List<Component> Live() => mObjects.Where(o => o.activeSelf).SelectMany(o => o.mComponents).ToList();

        static bool IsEnabled(Component pComponent) => !(pComponent is Behaviour lBehaviour) || lBehaviour.enabled;

        internal static void Remove(GameObject pObject)
        {
            // No OnDisable or OnDestroy message reaches the removed object's components, unlike
            // Unity, which sends them when an object is destroyed or unloaded with its scene.
            pObject.mDestroyed = true;
            pObject.mComponents.ForEach(c => c.mDestroyed = true);
            mObjects.Remove(pObject);
        }

        internal static void Add(GameObject pObject)
        {
            mObjects.Add(pObject);
            Log($"{pObject.name} spawned");
        }

        /// <summary>Calls the named method, public or not, as the engine calls a message; an
        /// exception is printed and play goes on.</summary>
        internal static void Call(Component pComponent, string pMethod, params object[] pArgs)
        {
            MethodInfo lMethod = pComponent.GetType().GetMethod(pMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (lMethod != null && pComponent != null)
            {
                Guard(() => lMethod.Invoke(pComponent, pArgs.Take(lMethod.GetParameters().Length).ToArray()));
            }
        }

        static void Guard(Action pAction)
        {
            try
            {
                pAction();
            }
            catch (Exception lException)
            {
                Log("exception: " + (lException.InnerException ?? lException).Message);
            }
        }

        internal static void StartRoutine(MonoBehaviour pOwner, IEnumerator pBody) => Resume(new Routine { Owner = pOwner, Body = pBody });

        static void Resume(Routine pRoutine)
        {
            bool lGoesOn = false;
            Guard(() => lGoesOn = pRoutine.Body.MoveNext());
            if (lGoesOn)
            {
                pRoutine.Frame = mFrame + 1;
                // Any yielded value other than WaitForSeconds, an AsyncOperation among them,
                // resumes the routine on the next frame, unlike Unity, which waits for an
                // AsyncOperation to finish.
                pRoutine.Time = pRoutine.Body.Current is WaitForSeconds lWait ? mTime + lWait.mSeconds : 0;
                mRoutines.Add(pRoutine);
            }
        }

        /// <summary>Sets a value that a player sees and prints it when it changes.</summary>
        internal static void Set<T>(ref T pField, T pValue, string pOwner, string pWhat)
        {
            if (!EqualityComparer<T>.Default.Equals(pField, pValue))
            {
                Log($"{pOwner} {pWhat} {Format(pValue)}");
            }
            pField = pValue;
        }

        internal static void Set<T>(Dictionary<string, T> pValues, string pName, T pValue, string pOwner)
        {
            pValues.TryGetValue(pName, out T lValue);
            Set(ref lValue, pValue, pOwner, pName);
            pValues[pName] = lValue;
        }

        internal static void Log(string pLine)
        {
            if (!mBuilding)
            {
                Console.WriteLine(pLine);
            }
        }

        public static string Format(object pValue)
        {
            switch (pValue)
            {
                case null: return "null";
                case Object lObject: return lObject == null ? "null" : lObject.name;
                case float lFloat: return lFloat.ToString("0.###", CultureInfo.InvariantCulture);
                case string lText: return lText;
                case IEnumerable lItems: return "[" + string.Join(", ", lItems.Cast<object>().Select(Format)) + "]";
                default: return pValue.ToString();
            }
        }
    }
}
