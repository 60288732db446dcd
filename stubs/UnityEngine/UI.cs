// Stand-in for Unity's UI and scene manager (not Unity's code): only what src/Assets/Scripts call.
namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Nothing loads unless allowSceneActivation is set true; in Unity that is the default.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int index) => new() { scene = index };
        public static void LoadScene(string name) => Engine.next = Engine.Scenes.FindIndex(s => s.name == name);
    }
}
