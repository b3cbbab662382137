/*
 * Keeps the camera a fixed, screen-width-scaled distance ahead of the target on x each frame,
 * leaving y and z alone. Awake plays the CameraThrow clip from Resources. Freeze and Thaw toggle a
 * flag that halts or resumes the following, and SetYPosition moves only the height.
 */
using UnityEngine;

[AddComponentMenu("TORNENOR/Camera Controller")]
public class CameraController : MonoBehaviour {

    public const float XAxisOffsetDefault = 5.25f;

    public const float FOVDefault = 60f;
    public const float ZoomDefault = 45f;

    public const float CameraCenterX = 1;
    public const float CameraCenterY = 6.75f;
    public const float CameraDefaultY = 8.892578f;

    public GameObject target;
    private bool _isFrozen;

    public float xAxisOffset = XAxisOffsetDefault;

    void Awake()
    {
        Animation animation = gameObject.AddComponent<Animation>();
        AnimationClip clip = (AnimationClip) Resources.Load("Animations/CameraThrow");
        animation.playAutomatically = true;
        animation.clip = clip;
        animation.AddClip(clip, "CameraThrow");
        animation.Play();
    }

	void Start ()
    {
    }

    public void Freeze()
    {
        _isFrozen = true;
    }

    public void Thaw()
    {
        _isFrozen = false;
    }

    void Update () {

        // While frozen the camera holds its last x, so the target can move across the view.
        if (_isFrozen)
        {
            return;
        }

        Vector3 tmp = gameObject.transform.position;

        float aspect = gameObject.GetComponent<Camera>().aspect;

        // The offset scales with aspect, so wider screens look further ahead: target x=10, aspect
        // 1.778 and offset 5.25 put the camera at about 19.33.
        tmp.x = target.transform.position.x + (xAxisOffset * aspect);

        gameObject.transform.position = tmp;
    }

    public void SetYPosition(float y)
    {
        gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                                                    y,
                                                    gameObject.transform.position.z);
    }
}
