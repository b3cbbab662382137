/*
 * Plays Intro.mp4 full screen on wake, then loads the Menu level through LoadingScreen.
 */
using UnityEngine;

public class MoviePlayer : MonoBehaviour {

    void Awake() {
        Handheld.PlayFullScreenMovie( "Intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput );
    }

    void Update() {
        LoadingScreen.LoadLevel( "Menu", true );
    }


}
