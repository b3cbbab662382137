using System.Collections;
using UnityEngine;

[AddComponentMenu("TORNENOR/Pickups/Pickup Base")]
public class PickupBase : MonoBehaviour {

    public GameObject ExplosionPrefab;

    protected GameController _gameController;
    protected AudioSource _audioSource;

    public int Quantity = 1;

    // Use this for initialization
    internal void Start() {
		_audioSource = GetComponent<AudioSource>();
        _gameController = GameController.GetGameController();        
    }

    // Update is called once per frame
    internal void Update() {

    }

    /// <summary>
    /// Any collider entering the trigger sets this off; nothing here checks what the collider is,
    /// and a second contact inside the delay starts another destroy coroutine.
    /// </summary>
    internal void OnTriggerEnter( Collider collider ) {

        // Play sound
        if ( _audioSource != null ) {
            _audioSource.Play();
        }

        // Hide mesh.
        GetComponent<MeshRenderer>().enabled = false;

        // Destroy game object after 1 second.
        StartCoroutine( "DestroyObjectDelayed" );
    }

    /// <summary>
    /// Runs as a coroutine so the sound started on contact can keep playing for the one second
    /// before the object is destroyed.
    /// </summary>
    IEnumerator DestroyObjectDelayed() {
        yield return new WaitForSeconds( 1 );
        Destroy(gameObject);
    }

}
