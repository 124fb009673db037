/*
 * Averages the instantaneous frame rate (timeScale / deltaTime each frame) over each
 * updateInterval and stores the result in the static displayFPS. OnGUI draws it at (100,100) with
 * the aaa style. The label stays empty until the first interval ends.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5F;
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval


    public static string displayFPS;
    public static string debugText;
    public GUIStyle aaa;
    void Start()
    {
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            displayFPS = string.Format("{0:F2} FPS", fps);
            // The counters restart, so each reading covers only the last interval.
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }

    }

    void OnGUI()
    {
        GUI.Label(new Rect(100, 100, Screen.width / 10, Screen.height / 10), displayFPS + "\n", aaa);
    }
}
