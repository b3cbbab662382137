using UnityEngine;

/// <summary>
/// A parallax layer: moves its object sideways at a constant speed each frame while enabled.
/// </summary>
public class ConstantScroll : MonoBehaviour
{
	public float Speed = 1.0f;

	void Update()
	{
		transform.Translate(new Vector3(Speed * Time.deltaTime, 0, 0));
	}
}
