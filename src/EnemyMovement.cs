/*
 * Moves an enemy through a small state machine once a 10-second delay has passed. Idle waits until
 * the player is no more than 20 units behind on x, Turning plays the turn sound and clip, and
 * Running moves the parent forward along x. StopRunning sets Dying, which Update's switch ignores,
 * so movement ends.
 */
using UnityEngine;
using System.Collections;

public class EnemyMovement : MonoBehaviour
{
    private Animation _animation;

    protected PlayerController _playerController;

    protected AudioSource _audioSource;

    private EnemyState _enemyState;

    private bool _isWaitingForAnimation;

    private bool _isEnabled = false;

    void Start()
    {
        _enemyState = EnemyState.Idle;
        this._animation = GetComponent<Animation>();
        this._audioSource = GetComponent<AudioSource>();
        this._playerController = (PlayerController)FindObjectOfType(typeof(PlayerController));

        StartCoroutine("EnableTrigger");
    }

    IEnumerator EnableTrigger()
    {
        yield return new WaitForSeconds(10f);
        _isEnabled = true;
    }

    void Update()
    {
        if (!_isEnabled)
        {
            return;
        }

        // TurnAround sets this flag before its first yield, so Update does not start a second turn
        // coroutine while one is waiting.
        if (this._isWaitingForAnimation)
        {
            return;
        }

        switch (this._enemyState)
        {
            case EnemyState.Idle: Idle(); break;
            case EnemyState.Turning: StartCoroutine("TurnAround"); break;
            case EnemyState.Running: Run(); break;
        }
    }

    private void Idle()
    {
        float distance = this._playerController.gameObject.transform.position.x - gameObject.transform.position.x;

        // A player at x=80 and an enemy at x=100 give -20, which starts the turn; at x=79 the
        // enemy stays idle.
        if (distance >= -20)
        {
            this._enemyState = EnemyState.Turning;
        }
    }

    private IEnumerator TurnAround()
    {
        this._audioSource.Play();
        this._animation.Play("turn");

        _isWaitingForAnimation = true;
        yield return new WaitForSeconds(0.4F);
        _isWaitingForAnimation = false;
        // An enemy stopped during the turn stays stopped.
        if (this._enemyState != EnemyState.Turning)
        {
            yield break;
        }
        this._enemyState = EnemyState.Running;
        this._animation.Play("run");
    }

    private void Run()
    {
        // The parent is moved, so the whole enemy rig, including this object, travels together.
        float x = this.transform.parent.position.x;
        // The speed is 10 units per second of game time, whatever the frame rate.
        x += 10f * Time.deltaTime;
        Vector3 newPosition = new Vector3(x, this.transform.parent.position.y, this.transform.parent.position.z);
        this.transform.parent.position = newPosition;
    }

    public void StopRunning()
    {
        this._enemyState = EnemyState.Dying;
    }
}
