/*
 * Starts an object's iTween animation and sound once the player comes within MinDistanceToActivate
 * along the x axis. When the player is MaxDistanceToDestroy or more away after that, it pauses the
 * tween or destroys the object, and stops the sound. Start caches the player transform and pauses
 * the object's tweens, so nothing moves until Update first sees the player close enough.
 */
using UnityEngine;

/// <summary>
/// This behavior, when added to a GameObject OBJECT, will activate the 
/// object if the player is at a specified distance or closer
/// </summary>
[AddComponentMenu("TORNENOR/Behaviors/Activate object by distance")]
public class ActivateByDistanceBehavior : MonoBehaviour
{
    /// <summary>
    /// Player transform taken from the GameController; only its x position is ever read.
    /// </summary>
    private Transform _target;
    private GameController _gameController;

    public float MinDistanceToActivate = 50f;
    public float MaxDistanceToDestroy = 50f;
    public bool DestroyObjectOnDeactivation = false;
    public AudioSource SoundToPlay;

    /// <summary>
    /// Set on the first frame the player is in range, so Play and the sound start only once.
    /// </summary>
    private bool _activated = false;
    private iTweenEvent _iTweenEvent;

    void Start()
    {
        this._gameController = GameController.GetGameController();
        this._target = _gameController.PlayerController.transform;
        this._iTweenEvent = gameObject.GetComponent<iTweenEvent>();
        // Replaces whatever SoundToPlay was set in the inspector with the first AudioSource on
        // this object or its children.
        this.SoundToPlay = GetComponentInChildren<AudioSource>();
        iTween.Pause(this.gameObject);
    }

    void Update()
    {
        float dist = GetDistanceToTarget();

        if (dist <= MinDistanceToActivate && _activated == false)
        {
            if (this._iTweenEvent != null)
            {
                this._iTweenEvent.Play();
            }

            //activate
            if (SoundToPlay != null && SoundToPlay.name != "Coin_Rotating" && SoundToPlay.name != "Chain_Fuel")
            {
                SoundToPlay.Play();
            }

            _activated = true;
        }
        else if (dist >= MaxDistanceToDestroy
            && _activated == true)
        {
            if (DestroyObjectOnDeactivation)
            {
                GameObject.Destroy(this.gameObject);
            }
            else
            {
                iTween.Pause(this.gameObject);
            }

            if (this.SoundToPlay != null)
            {
                SoundToPlay.Stop();
            }
        }
    }

    private float GetDistanceToTarget()
    {
        // Only horizontal separation counts: a player at x=120 and an object at x=160 gives 40,
        // which activates at the default 50 whatever the heights.
        float distToTarget = Mathf.Abs(this._target.position.x - gameObject.transform.position.x);
        return distToTarget;
    }
}
