/*
 * Draws a texture over the whole screen at an alpha that the FadeIn and FadeOut coroutines raise
 * or lower every frame, and OnGUI applies the current alpha on each GUI pass.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour
{

public Texture2D theTexture;

public float duration = 1.0f;
private float alpha = 0.0f;

// Use this for initialization
void Start()
{
}

public IEnumerator FadeIn()
{
// With duration 1 the rate is 0.3 per second, so fading fully in from 0 takes about 3.3 seconds.
float d = 0.3f / duration;
    while (alpha < 1.0f)
    {
    alpha  += Time.deltaTime * d;
    yield return "";
    }
}

public IEnumerator FadeOut()
{
float d = 0.3f / duration;
    while (alpha > 0.0f)
    {
    	alpha  -= Time.deltaTime * d;
    	yield return "";
    }
}

void OnGUI()
{
    // White keeps the texture's own colours, so alpha is the only thing this tint changes.
    GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), theTexture);

}
}
