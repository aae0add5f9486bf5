// Stand-in for UnityEngine.UI and UnityEngine.SceneManagement: texts, a slider, an image, and a
// single loaded scene.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Image : MonoBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int sceneCount => 1;

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            return new AsyncOperation();
        }
    }
}
