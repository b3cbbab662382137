using UnityEngine;

public class LevelSelectButtonController : MonoBehaviour {

	private UIButtonSound _audioSource;
	// Use this for initialization
	void Start () {
		_audioSource = this.transform.gameObject.GetComponent<UIButtonSound>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// This object must be a direct child of the LevelInfoController's object. The lock check
	/// happens in StartLevel.
	/// </summary>
	public void OnClick()
	{
		LevelInfoController levelInfoController = this.transform.parent.GetComponent<LevelInfoController>();
		levelInfoController.StartLevel();
	}
}
