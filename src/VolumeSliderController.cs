/*
 * Binds the music and sound effect sliders to the profile: Start loads the saved volumes into the
 * sliders and registers handlers that apply each new value to the scene and store it in the
 * profile.
 */
using UnityEngine;

public class VolumeSliderController : MonoBehaviour 
{
	public UISlider MusicSlider;
	public UISlider SoundSlider;

	public float MusicValue;
	public float SoundFxValue;

	// Use this for initialization
	void Start () 
	{
		MusicSlider.sliderValue = GameController.Profile.MusicVolume;
		SoundSlider.sliderValue = GameController.Profile.SoundFxVolume;
		
		MusicSlider.onValueChange = new UISlider.OnValueChange(OnValueChangeMusic);
		SoundSlider.onValueChange = new UISlider.OnValueChange(OnValueChangeSound);
	}
		
	// Update is called once per frame
	void Update () 
	{
		// Saves the profile options every frame while this component is enabled, so slider changes
		// persist without a separate save call.
		GameController.Profile.SaveOptions();
	}

    void OnValueChangeMusic(float val)
    {
        AudioSource backgroundMusic = GameObject.Find("Background Music").GetComponent<AudioSource>();
        if ( backgroundMusic != null )
        {
            backgroundMusic.volume = val;
        }
        GameController.Profile.MusicVolume = val;      
    }

    void OnValueChangeSound(float val)
    {
        Object[] objBS = FindSceneObjectsOfType(typeof(UIButtonSound));
        if (objBS != null && objBS.Length > 0)
        {
            foreach (UIButtonSound bs in objBS)
            {
                bs.volume = val;
            }
        }

        GameController.Profile.SoundFxVolume = val;
    }
}
