// Stand-in for the Unity engine's value types and services: vectors, time, waits, scene loads
// in progress, saved preferences, the application, key input, random numbers and the log.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float pX, float pY, float pZ)
        {
            x = pX;
            y = pY;
            z = pZ;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 pAngles) => new Quaternion { eulerAngles = pAngles };

        public override string ToString() => eulerAngles.ToString();
    }

    public static class Time
    {
        static float mTimeScale = 1;

        /// <summary>Scaled seconds since the start.</summary>
        public static float time => (float)PlayerLoop.mTime;

        public static float timeScale
        {
            get => mTimeScale;
            set => PlayerLoop.Set(ref mTimeScale, value, "time", "scale");
        }
    }

    /// <summary>A coroutine that yields this goes on after that many scaled seconds.</summary>
    public class WaitForSeconds
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float pSeconds) => mSeconds = pSeconds;
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        public bool isDone;
        internal int mScene;
        internal double mReadyAt;
    }

    /// <summary>Preferences kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> mValues = new Dictionary<string, int>();

        public static int GetInt(string pKey, int pDefault) => mValues.TryGetValue(pKey, out int lValue) ? lValue : pDefault;

        public static void SetInt(string pKey, int pValue) => mValues[pKey] = pValue;

        public static void Save()
        {
        }
    }

    public static class Application
    {
        public static void OpenURL(string pUrl) => PlayerLoop.Log("open " + pUrl);

        public static void Quit()
        {
            PlayerLoop.Log("quit");
            PlayerLoop.quit = true;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode pKey) => PlayerLoop.mKey == pKey;
    }

    public static class Random
    {
        static readonly System.Random mRandom = new System.Random();

        /// <summary>A whole number from pMin up to pMax, pMax excluded.</summary>
        public static int Range(int pMin, int pMax) => mRandom.Next(pMin, pMax);
    }

    public static class Debug
    {
        public static void Log(object pMessage) => PlayerLoop.Log(PlayerLoop.Format(pMessage));
    }
}
