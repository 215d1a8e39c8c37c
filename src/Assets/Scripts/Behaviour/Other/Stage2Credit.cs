/*
 * Ends a stage. At Start it resets AutoSerializeManager. After iTime seconds (10 by default) it
 * resets SceneManager and loads the Credit scene with a fade transition.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Manager;
using UnityEngine;

public class Stage2Credit : MonoBehaviour
{
    public float iTime = 10f;

    void Start()
    {
        AutoSerializeManager.Instance.Reset();
        StartCoroutine(DelayLoadLevel());
    }

    IEnumerator DelayLoadLevel()
    {
        yield return new WaitForSeconds(iTime);
        SceneManager.Instance.Reset();
        SceneManager.Instance.LoadScreen("Credit", "Transitions/SMFadeTransition");
    }
}
