// Stand-in for the Scene Manager asset's SMTransition: kept across the load, it loads screenId through
// Application.LoadLevel on its first frame, raises OnSceneLoaded on the next one (once the level has started) and goes away.
using System;
using System.Collections;
using UnityEngine;

public class SMTransition : MonoBehaviour
{
    public string screenId;
    public bool loadAsync;

    public event EventHandler OnSceneLoaded;

    private IEnumerator Start()
    {
        DontDestroyOnLoad(gameObject);
        Application.LoadLevel(screenId);
        yield return null;
        if (OnSceneLoaded != null)
        {
            OnSceneLoaded(this, EventArgs.Empty);
        }
        Destroy(gameObject);
    }
}
