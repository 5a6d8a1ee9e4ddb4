/*
 * Shows an averaged frame rate in a Text component, refreshed every updateInterval seconds, and
 * sets the target frame rate to 60.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class UIFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
 
    private Text text;
    private float accum = 0;
    private int frames = 0;
    private float timeleft;
   
    void Start()
    {
        text = GetComponent<Text>();
        Application.targetFrameRate = 60;
    }
    
    void Update()
    {

        timeleft -= Time.deltaTime;
        // Adds this frame's timeScale-scaled rate. Dividing by frames gives the mean, e.g. 30
        // frames at 60 fps each average 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if( timeleft < 0 )
        {
            text.text = "FPS = " + (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
