/*
 * Keeps the body between MinY and MaxY each physics step, stopping vertical motion at the top and
 * ending the game below the bottom.
 */
using UnityEngine;

[AddComponentMenu("TORNENOR/Tools/Screen Clamp")]
public class ScreenClamp : MonoBehaviour {

    private GameController _gameController;
    public float MaxY = 18.0f;
    public float MinY = -5.0f;

    // Use this for initialization
    void Start() {
        _gameController = GameController.GetGameController();
    }

    // Update is called once per frame
    void Update() {

    }

    void FixedUpdate() {
        var pos = transform.position;
        if ( pos.y > MaxY ) {
            var vel = rigidbody.velocity;
            vel.y = 0.0f;
            rigidbody.velocity = vel;
        }

        // Kill ?
        if ( pos.y < MinY ) {
            // The position is clamped to MinY right after, so the next step sees y equal to MinY
            // and does not call this again unless the body drops further.
            _gameController.GameOver();
        }

        pos.y = Mathf.Clamp(pos.y, MinY, MaxY);
        transform.position = pos;
    }
}
