// Stand-in for the Unity engine: UI graphics, which draw nothing, and scene loading.
namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        /// <summary>
        /// ignoreTimeScale is ignored, and the fade always runs on the frame loop's clock.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => GetComponent<CanvasRenderer>().Fade(alpha, duration);

        internal override void Added() => gameObject.AddComponent<CanvasRenderer>();
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the step, from the setups registered in Engine.scenes.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
