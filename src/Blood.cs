using UnityEngine;

public class BloodDestroyer : MonoBehaviour
{
    public float alphaVelocity = 0.0025f;

	void Update () 
    {
	    // Alpha drops by alphaVelocity each frame, so fade time depends on frame rate; at 0.0025
	    // per frame from full alpha it takes 400 frames, about 6.7 seconds at 60 fps.
	    if(guiTexture.color.a > 0)
        {
            Color tmp = guiTexture.color;
            tmp.a = guiTexture.color.a - alphaVelocity;
            guiTexture.color = tmp;
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
	}
}

public class BloodSplash : MonoBehaviour
{
    public Texture2D[] Textures;
    public float alphaVelocity = 0.0025f;

    public void Splash(int force)
    {
        // Force is clamped to the texture count, so at most one splash is spawned per texture;
        // zero or negative force spawns nothing.
        if(force > Textures.Length)
        {
            force = Textures.Length;
        }

        for(int i=0; i < force; i++)
        {
            GameObject go = new GameObject();
            go.AddComponent<GUITexture>();

            // GUITexture positions are in viewport space, so x and y from 0 to 1 place the splash
            // anywhere on screen.
            go.guiTexture.transform.position = new Vector3(Random.Range(0f,1f),Random.Range(0f,1f),1);
            go.guiTexture.texture = Textures[Random.Range(0,Textures.Length)];
            go.guiTexture.transform.localScale = new Vector3(0.5f,0.5f,0.5f);

            go.AddComponent<BloodDestroyer>();
            BloodDestroyer bd = go.GetComponent<BloodDestroyer>();
            bd.alphaVelocity = alphaVelocity;
        }
    }
}
