using UnityEngine;
public class FPSCounter : MonoBehaviour {

    public float updateInterval = 0.5F;

    private float accum = 0.0F; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private UILabel _fpsLabel;

    void Start() {
        // The frame rate is capped here for the whole app.
        Application.targetFrameRate = 60;
        timeleft = updateInterval;
        _fpsLabel = gameObject.GetComponent<UILabel>();        
    }

    void Update() {
        timeleft -= Time.unscaledDeltaTime;
        // Sums the real per-frame rates, so neither slow motion nor a pause changes the count.
        accum += 1.0F / Time.unscaledDeltaTime;
        ++frames;

        if ( timeleft <= 0.0 ) {
            // Mean of the per-frame rates in the interval, e.g. 30 frames summing to 1800 shows
            // 60.00.
            var fps = accum / frames;
            var format = string.Format("[ffffff]FPS: [ff0000]{0:F2}", fps);
            _fpsLabel.text = format;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
