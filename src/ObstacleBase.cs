/*
 * Reports any collision with this obstacle to the GameController through Impact, then plays the
 * obstacle's AudioSource if it has one; both references are cached in Start.
 */
using UnityEngine;

[AddComponentMenu("TORNENOR/Obstacles/Obstacle Base")]
public class ObstacleBase : MonoBehaviour
{
    public GameObject explosionPrefab;

    private AudioSource _audioSource;
    private GameController _gameController;

    void Start()
    {
        _gameController = GameController.GetGameController();
        _audioSource = transform.gameObject.GetComponent<AudioSource>();
    }

    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        this._gameController.Impact(collision);

        if (_audioSource != null)
        {
            _audioSource.Play();
        }
    }
}
