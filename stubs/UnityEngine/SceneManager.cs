// Stand-in for Unity's scene manager: loads go to the player loop, which carries them out.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene of that build index at the next frame.</summary>
        public static void LoadScene(int pIndex) => PlayerLoop.mPendingScene = pIndex;

        /// <summary>Loads the scene of that build index after a few simulated seconds.</summary>
        public static AsyncOperation LoadSceneAsync(int pIndex)
        {
            return PlayerLoop.mAsync = new AsyncOperation { mScene = pIndex, mReadyAt = PlayerLoop.mRealTime + PlayerLoop.AsyncLoadTime };
        }
    }
}
