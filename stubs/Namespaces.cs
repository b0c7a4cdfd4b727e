// Stand-in for the Unity engine: the UI, TextMeshPro, navigation and scene-management types that
// the game's scripts call.
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1);
        public Material material { get; set; }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.AI
{
    // Walks in a straight line toward its destination, facing the way it goes.
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; set; }
        public float speed { get; set; } = 3.5f;
        public int avoidancePriority { get; set; } = 50;

        internal void Step(float dt)
        {
            Vector3 way = destination - transform.position;
            if (way.sqrMagnitude < 1e-8f || speed <= 0) return;
            transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0, way.z).sqrMagnitude > 0 ? new Vector3(way.x, 0, way.z) : transform.forward);
            transform.position += Vector3.ClampMagnitude(way, speed * dt);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is swapped at the end of the frame.
        public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;
    }
}
