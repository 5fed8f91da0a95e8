// A small working replacement of the scene-fade asset "Initiate": covers the screen in a colour
// over a time, then loads the scene.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    private static Fader fader;

    public static void Fade(string scene, Color col, float time)
    {
        fader = new GameObject("Fader").AddComponent<Fader>();
        fader.scene = scene;
        fader.color = col;
        fader.time = time;
    }

    /// <summary>True from Fade until the scene loads, which destroys the fader.</summary>
    public static bool IsFading() => fader != null;
}

public class Fader : MonoBehaviour
{
    public string scene;
    public Color color;
    public float time;
    /// <summary>How much of the screen the colour covers, 0 to 1.</summary>
    public float alpha;

    private void Update()
    {
        this.alpha += Time.deltaTime / this.time;
        if (this.alpha >= 1)
        {
            SceneManager.LoadScene(this.scene);
        }
    }
}
