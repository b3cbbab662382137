using UnityEngine;

public class Timer : MonoBehaviour {

	private float startTime;
	string textTime;
	
	UILabel _timerLabel;
	
	// Use this for initialization
	void Awake () {
		startTime = Time.time;
		_timerLabel = this.gameObject.GetComponent<UILabel> ();
	}
	
	void OnGUI ()
	{
		float t = Time.time - startTime;
		
		// t is cast to int before dividing, so only whole seconds count. For t = 125.37 this shows
		// 02:05 with fraction 370 (milliseconds).
		int minutes = ((int) t / 60);
		int seconds = ((int)t % 60);
		int fraction = ((int)(t * 1000) % 1000);
		
		textTime = string.Format("Time: [ff0000]{0:00}:{1:00}:{2:000}",  minutes, seconds, fraction);
		_timerLabel.text = textTime  ;
		
	}
}
