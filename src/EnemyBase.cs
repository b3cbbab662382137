/*
 * Handles an enemy's death when its trigger is entered. The player's height picks a hit zone,
 * which plays the matching animation and spawns explosion and blood effects, and the kill is then
 * reported to the GameController. Separately, after a 10-second delay, Update in Arcade mode calls
 * Impact once the player has passed the enemy by at least 1 unit on x. Main objectives freeze the
 * camera, hold IsWaitingForVictoryMenu during the 0.8-second wait and stay in the scene; other
 * enemies are destroyed after it.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("TORNENOR/Enemies/Enemy Base")]
public class EnemyBase : MonoBehaviour
{
    public GameObject ExplosionPrefab;
    public GameObject BloodStreamPrefab;

    public bool IsMainObjective;
    public int Quantity = 100;
    public bool FreezeCameraOnHit = true;
    public float TimeToWaitBeforeVictory = 0.8f;

    protected GameController _gameController;
    protected PlayerController _playerController;

    protected EnemyMovement _enemyMovement;
    private Collider _collider;

    private bool _isEnabled = false;
    private bool _targetDestroyed = false;
    private GameObject enemyCharacterDeath;

    public bool IsSkinnedMeshAnimated = false;
    private Animation anim;
    protected AudioSource _audioSource;

    // Blood prefabs spawn points
    public Transform LeftLegSpawnPoint;
    public Transform LeftLegSpawnPoint2;
    public Transform RightLegSpawnPoint;
    public Transform RightLegSpawnPoint2;
    public Transform TorsoSpawnPoint;
    public Transform TorsoSpawnPoint2;
    public Transform HeadSpawnPoint;
    public Transform HeadSpawnPoint2;

    public bool PlaySoundWhenHit;

    void Start()
    {
        _audioSource = this.GetComponent<AudioSource>();
        _gameController = GameController.GetGameController();
        _playerController = (PlayerController)FindObjectOfType(typeof(PlayerController));

        // Only Update waits for this delay; OnTriggerEnter reacts to hits from the start.
        StartCoroutine("EnableTrigger");

        if (IsSkinnedMeshAnimated)
        {
            // Needs a sibling named Enemy_Character_Death under the parent; its skinned meshes
            // stay hidden until the death swap in PlayAnimation.
            enemyCharacterDeath = gameObject.transform.parent.FindChild("Enemy_Character_Death").gameObject;
            TurnSkinnedMeshes(enemyCharacterDeath, false);
            _enemyMovement = (EnemyMovement)gameObject.GetComponent(typeof(EnemyMovement));
        }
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

        if (_gameController.GamePlayType == GameplayType.Arcade)
        {
            if (_gameController.IsWaitingForGameOverMenu || _gameController.IsWaitingForVictoryMenu || _targetDestroyed)
            {
                return;
            }

            // With the player at x=101 and the enemy at x=100 the distance is 1, so Impact
            // receives a new, empty Collision; this repeats every frame until one of the guards
            // above holds.
            float distance = _playerController.gameObject.transform.position.x - gameObject.transform.position.x;
            if (distance >= 1)
            {
                _gameController.Impact(new Collision());
            }
        }
    }

    /// <summary>
    /// The enemy keeps moving for half a second after the hit before EnemyMovement switches to its
    /// Dying state.
    /// </summary>
    IEnumerator StopRunning()
    {
        yield return new WaitForSeconds(0.5f);
        this._enemyMovement.StopRunning();
    }

    /// <param name="collider">
    /// A <see cref="Collider"/>
    /// </param>
    void OnTriggerEnter(Collider collider)
    {
        // Prevent OnTriggerEnter from firing multiple times
        if (IsProcessed) return;
        // Set before any other work, so every later trigger entry returns at once; nothing resets
        // it.
        IsProcessed = true;

        // Stops Update's Arcade pass-by check for this enemy.
        _targetDestroyed = true;

        if (this.IsSkinnedMeshAnimated)
        {
            StartCoroutine("StopRunning");
        }

        if (IsSkinnedMeshAnimated)
        {
            anim = enemyCharacterDeath.GetComponent<Animation>();
        }
        else
        {
            anim = (Animation)GetComponent(typeof(Animation));
        }

        // Without an Animation holding at least one clip the coroutine never runs, so no effects
        // play and IncreaseObjectives is not called.
        if (anim != null && anim.GetClipCount() > 0)
        {
            _collider = collider;
            StartCoroutine("PlayAnimation");
        }
    }
    private bool IsProcessed = false;

    /// <summary>
    /// Shows or hides every SkinnedMeshRenderer on the given object and its children; the parameter
    /// hides the component's own gameObject inside this method.
    /// </summary>
    public void TurnSkinnedMeshes(GameObject gameObject, bool enabled)
    {
        foreach (Component c in gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer)))
        {
            SkinnedMeshRenderer smr = (SkinnedMeshRenderer)c;
            smr.enabled = enabled;
        }
    }

    IEnumerator PlayAnimation()
    {
        // Don't animate if we lost and are waiting for GameOver menu.
        if (this._gameController.IsWaitingForGameOverMenu)
        {
            yield break;
        }
                
        // The zone is fixed by the player's height when the coroutine starts.
        float playerYPosition = _playerController.transform.position.y;

        if (this.IsSkinnedMeshAnimated)
        {
            // Real time blood animator
            TurnSkinnedMeshes(gameObject, false);
            TurnSkinnedMeshes(enemyCharacterDeath, true);
        }

        // Boundaries fall upward: y=3 plays legs, y=4.5 torso, and y=9.5 head.
        if (playerYPosition < 4.5)   // PEGADO AL ENEMIGO
        {
            anim.Play("piernas");
            SpawnBlood("piernas");            
        }
        else if (playerYPosition >= 4.5 && playerYPosition < 9.5)    // SEGUNDO TARGET
        {
            anim.Play("torso");
            SpawnBlood("torso");
        }
        else if (playerYPosition >= 9.5)   // TERCER TARGET
        {
            anim.Play("cabeza");
            SpawnBlood("cabeza");
        }

        if (IsMainObjective)
        {
            if (FreezeCameraOnHit)
            {
                this._gameController.FreezeCamera();
            }

            this._gameController.IsWaitingForVictoryMenu = true;
        }

        // Wait for animation to finish
        yield return new WaitForSeconds(0.8f);
        
        if (this.IsMainObjective)
        {
            this._gameController.StopCameraEffects();
        }

        if (this.IsMainObjective)
        {
            this._gameController.IsWaitingForVictoryMenu = false;
        }

        // Called for every hit enemy, main objective or not, after the wait.
        this._gameController.IncreaseObjectives(this);

        if (!this.IsMainObjective)
        {
            DestroyObject(gameObject);
        }
    }

    private void SpawnBlood(string animation)
    {
        // Effects appear relative to the player, not the enemy: a player at (10, 5, 0) gives
        // (12.65, 5, -2).
        Vector3 spawnPosition = new Vector3(this._playerController.transform.position.x + 2.65f,
                                            this._playerController.transform.position.y,
                                            this._playerController.transform.position.z - 2f);

        if (ExplosionPrefab != null)
        {
            // The hit sound is only played when an ExplosionPrefab is set.
            if (PlaySoundWhenHit && _audioSource != null)
            {
                _audioSource.Play();
            }

            Instantiate(ExplosionPrefab, spawnPosition, transform.rotation);
        }

        if (this.BloodStreamPrefab == null)
        {
            return;
        }

        // Blood streams are only spawned for skinned-mesh enemies: two for torso or head, four for
        // legs, with unset spawn points skipped.
        if (this.IsSkinnedMeshAnimated)
        {
            if (animation.Equals("torso"))
            {
                CreateBloodStreamInstance(this.BloodStreamPrefab, this.TorsoSpawnPoint);
                CreateBloodStreamInstance(this.BloodStreamPrefab, this.TorsoSpawnPoint2);
            }

            if (animation.Equals("cabeza"))
            {
                CreateBloodStreamInstance(this.BloodStreamPrefab, this.HeadSpawnPoint);
                CreateBloodStreamInstance(this.BloodStreamPrefab, this.HeadSpawnPoint2);
            }

            if (animation.Equals("piernas"))
            {
                CreateBloodStreamInstance(this.BloodStreamPrefab, this.LeftLegSpawnPoint);
                CreateBloodStreamInstance(this.BloodStreamPrefab, this.LeftLegSpawnPoint2);
                CreateBloodStreamInstance(this.BloodStreamPrefab, this.RightLegSpawnPoint);
                CreateBloodStreamInstance(this.BloodStreamPrefab, this.RightLegSpawnPoint2);
            }

            // Requires an AudioSource on the death object.
            enemyCharacterDeath.GetComponent<AudioSource>().Play();
        }
    }

    private void CreateBloodStreamInstance(GameObject bloodStreamPrefab, Transform target)
    {
        if (target != null)
        {
            GameObject go = (GameObject)Instantiate(bloodStreamPrefab, target.position, target.rotation);
            // Parenting to the spawn point makes the stream follow that point as it moves; the
            // 90-degree turn is about the stream's local z axis.
            go.transform.parent = target;
            go.transform.Rotate(0, 0, 90);
        }
    }
}
