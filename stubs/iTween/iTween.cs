// iTween replacement (not the iTween plug-in): a tween that moves its object back and forth by
// an amount; iTweenEvent.Play starts (or resumes) it and iTween.Pause stops the object's tweens.
using UnityEngine;

public class iTween : MonoBehaviour
{
    public Vector3 amount;
    public float time = 1f;
    Vector3 _start;
    float _elapsed;

    void Start() { _start = transform.localPosition; }

    void Update()
    {
        _elapsed += Time.deltaTime;
        float t = _elapsed / time % 2f;
        transform.localPosition = _start + amount * (t <= 1f ? t : 2f - t);
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents(typeof(iTween))) tween.enabled = false;
    }
}

public class iTweenEvent : MonoBehaviour
{
    public Vector3 amount;
    public float time = 1f;
    public bool playAutomatically = true;

    void Start()
    {
        if (playAutomatically) Play();
    }

    public void Play()
    {
        iTween tween = GetComponent<iTween>();
        if (tween == null)
        {
            tween = gameObject.AddComponent<iTween>();
            tween.amount = amount;
            tween.time = time;
        }
        tween.enabled = true;
    }
}
