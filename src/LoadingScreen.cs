/*
 * Runs a two-step level change. LoadLevel stores the target level and a cleanup flag in static
 * fields, then opens the "LoadingScreen" scene. This component, placed in that scene, frees unused
 * assets in Start if asked to. Update then polls the target level's streaming progress and, once
 * it is complete, starts an asynchronous load after a one-second pause.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
    static public string ScreenToLoad = string.Empty;
    static public bool CleanUpResources = true;

    bool _levelLoaded;

    void Start ()
    {
        Time.timeScale = 1.0f;
        _levelLoaded = false;
        if(CleanUpResources)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        // Reset so the next load cleans up unless its caller passes false again.
        CleanUpResources = true;

        if(ScreenToLoad.Length <= 0) Debug.Log("No level specified... Unable to load!!!");
    }
    void Update ()
    {
        if(ScreenToLoad.Length <= 0)
        {
            return;
        }
        if(_levelLoaded)
        {
            return;
        }
        // Update stops reaching this call once _levelLoaded is set or ScreenToLoad is cleared, so
        // the coroutine starts only once per request.
        float progress = Application.GetStreamProgressForLevel(ScreenToLoad);

        if(progress == 1.0f)
        {
            _levelLoaded = true;

            StartCoroutine("LoadLevelAsync", ScreenToLoad);

            // Cleared so a later visit to this scene without a new LoadLevel call only logs and
            // does nothing.
            ScreenToLoad = string.Empty;
        }
    }

    IEnumerator LoadLevelAsync(string level)
    {
        yield return new WaitForSeconds(1.0f);
        Application.LoadLevelAsync(level);
    }
    static public void LoadLevel(string levelName, bool cleanResources) 
    {
        CleanUpResources = cleanResources;

        ScreenToLoad = levelName;

        Application.LoadLevel("LoadingScreen");
    }
}
