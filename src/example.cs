/*
 * Estimates frames per second from unscaled real time: once updateInterval has passed, fps is the
 * frame count over the elapsed seconds, e.g. 30 frames in 0.5 s gives 60.
 */
using UnityEngine;

public class example : MonoBehaviour
{

    double lastInterval;
    int frames = 0;
    float fps;

    public float updateInterval = 0.5f;

    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void OnGUI()
    {
    }

    void Update()
    {

        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }

}
