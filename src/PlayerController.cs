/*
 * Drives the player's rigidbody each physics step: held Jump or any touch raises thrust and burns
 * fuel through GameController, releasing drops thrust to a small value, and global gravity follows
 * the polarity and waterfall flags. Horizontal velocity is set directly from HorizontalSpeed,
 * which UpdatePlayerAttributes picks by the Speed attribute. HideGuillotine must run before
 * ThrowGuillotine, which re-enables the renderers the first one cached.
 */
using UnityEngine;

[AddComponentMenu( "TORNENOR/Player Controller" )]
public class PlayerController : MonoBehaviour, IPlayerAttributesOwner {

    private GameController _gameController;

    public float FlyingSpeed = 30.0f;
    public float HorizontalSpeed = 1200.0f;
    // HorizontalSpeed for each value of the Speed attribute; the last entry serves higher values.
    public float[] HorizontalSpeedPerLevel = { 1200.0f };
    public float MinThrust = 10;
    public float MaxThrust = 30;
    public float Accel = 5;
    public float FallingAccel = 2;

    public float DefaultYPosition = 5.6f;

    public bool IsPlayingAnimation = false;

    public float DefaultVelocityForWaterfall = 155.0f;

    Component[] components;

    void Awake() {
        // Always set flying at default Y position.
        Vector3 pos = gameObject.transform.position;
        pos.y = DefaultYPosition;
        gameObject.transform.position = pos;
    }

    // Use this for initialization
    void Start() {
        _gameController = GameController.GetGameController();
    }

    public void UpdatePlayerAttributes( PlayerAttributes attributes ) {
        // With the default single entry every Speed value gives 1200; with entries {1200, 1400},
        // Speed 3 gives 1400.
        HorizontalSpeed = PlayerAttributes.Get( attributes.Speed, HorizontalSpeedPerLevel );
    }

    // Update is called once per frame
    void FixedUpdate() {
        // While paused, gravity is off and this step applies no force and sets no velocity.
        if ( _gameController.IsPaused ) {
            rigidbody.useGravity = false;
            return;
        }

        // Turn gravity ON
        rigidbody.useGravity = true;

        // Check for Jump button or touch count.
        var ntouches = Input.touchCount;

        // Increase FlyingSpeed
        if ( Input.GetButton( "Jump" ) || ntouches > 0 ) {
            // Held input adds MaxThrust each step, so from 15 with the default 30 it climbs 45, 75
            // and so on; passing 2000 knocks it back by 500, so 1995 becomes 2025 and then 1525.
            FlyingSpeed += MaxThrust;

            // Clamp MaxThrust.
            if ( FlyingSpeed > 2000.0f ) {
                FlyingSpeed -= 500.0f;
            }
        } else {
            FlyingSpeed -= 1500.0f;
        }

        // Negative velocity of movement
        if ( !Input.GetButton( "Jump" ) && ntouches <= 0 ) {
            // With defaults, 30 - 1500 = -1470 clamps to 10 and Accel 5 makes 15, so the released
            // value always lies between MinThrust + Accel and MaxThrust + Accel.
            FlyingSpeed = Accel + Mathf.Clamp( FlyingSpeed, MinThrust, MaxThrust );
        }

        // Invert gravity
        if ( !_gameController.IsInvertedPolarity ) {

            // Normal polarity
            if ( !_gameController.IsInWaterfallGravity ) {

                // Gravity is down.
                Physics.gravity = new Vector3( 0.0f, -9.8f, 0.0f );

                // Up
                if ( Input.GetButton( "Jump" ) || ntouches > 0 ) {
                    AccelerateUp();
                }
            } else {
                // Gravity is down.
                Physics.gravity = new Vector3( 0.0f, -9.8f, 0.0f );

                // Constant velocity.
                FlyingSpeed = DefaultVelocityForWaterfall;

                // Up.
                if ( Input.GetButtonUp( "Jump" ) || ntouches > 0 && Input.GetTouch( 0 ).phase != TouchPhase.Moved && Input.GetTouch( 0 ).phase != TouchPhase.Stationary ) {
                    // In waterfall gravity, thrust is fixed at DefaultVelocityForWaterfall and is
                    // applied on the step Jump is released, or while the first touch is neither
                    // moving nor stationary; && binds tighter than ||, so the phase tests guard
                    // only the touch branch.
                    AccelerateUp();
                }
            }

            // Down
            if ( rigidbody.velocity.y < 3.0f ) {
                // Below an upward speed of 3, the body gets an extra downward pull of FallingAccel
                // × 1.2 on top of gravity.
                AccelerateDown();
            }
        }
        // Inverted polarity.
        else {

            // Gravity is up.
            Physics.gravity = new Vector3( 0.0f, +9.8f, 0.0f );

            // Up
            if ( Input.GetButton( "Jump" ) || ntouches > 0 ) {
                AccelerateDownInvertedPolarity();
            }

            // Up
            if ( rigidbody.velocity.y < 3.0f ) {
                AccelerateUpInvertedPolarity();
            }
        }

        // Get velocity.
        Vector3 vel = rigidbody.velocity;

        // Clamp velocity.
        if ( !IsPlayingAnimation )
            vel.y = Mathf.Clamp( vel.y, -15, 6.5f );

        // Update horizontal velocity.
        vel.x = Time.fixedDeltaTime * HorizontalSpeed;

        // The vertical clamp to [-15, 6.5] is skipped while IsPlayingAnimation is set; x speed is
        // HorizontalSpeed scaled by the fixed step, so 1200 × 0.02 gives 24.
        rigidbody.velocity = vel;
    }

    void AccelerateDown() {
        if ( FallingAccel > 0 ) {
            rigidbody.AddForce( Vector3.down * FallingAccel * 1.2f * Time.timeScale, ForceMode.Acceleration );
        }
    }

    void AccelerateUp() {
        if ( !IsPlayingAnimation ) {
            // ForceMode.Acceleration ignores mass, so FlyingSpeed 15 gives 18 upward at time scale
            // 1, and nothing at time scale 0.
            rigidbody.AddForce( Vector3.up * FlyingSpeed * 1.2f * Time.timeScale, ForceMode.Acceleration );
            _gameController.ConsumeFuel();
        }
    }

    void AccelerateDownInvertedPolarity() {
        rigidbody.AddForce( Vector3.down * FlyingSpeed * 1.2f * Time.timeScale, ForceMode.Acceleration );
        _gameController.ConsumeFuel();
    }

    void AccelerateUpInvertedPolarity() {
        if ( FallingAccel > 0 ) {
            rigidbody.AddForce( Vector3.up * FallingAccel * 1.2f * Time.timeScale, ForceMode.Acceleration );
        }
    }


    public void HideGuillotine() {
        // Detaches the object named Character and caches every MeshRenderer under this object in
        // components before hiding them.
        GameObject.Find( "Character" ).transform.parent = null;
        components = GetComponentsInChildren( typeof( MeshRenderer ) );
        foreach ( MeshRenderer r in components ) {
            r.enabled = false;
        }
    }

    public void ThrowGuillotine() {
        // Vector3.left × -1800 points along +x, the direction of horizontal travel; components
        // must already hold the renderers from HideGuillotine, or the loop below throws.
        rigidbody.AddForce(Vector3.left * -1800);
        rigidbody.AddForce(Vector3.up * 700);
        foreach ( MeshRenderer r in components ) {
            r.enabled = true;
        }
        GameObject.Find( "guillotine_weapon" ).SetActive( false );
        GetComponentInChildren<Projector>().enabled = true;
    }
}
