// Stand-in for NGUI's UIPanel, UISprite, UIAtlas, UISpriteAnimation and UIPlaySound: they hold what the scripts set and
// draw nothing (the atlases are blank, so a sprite animation has no frames); UIPlaySound "plays" its clip by a log line naming it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int depth;
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
    public UIAtlas atlas;
}

public class UISpriteAnimation : MonoBehaviour
{
    public float mCdTime;
    public bool mCountDown;

    private bool _active;

    public void RebuildSpriteList()
    {
    }

    public void ResetToBeginning()
    {
        _active = true;
    }

    public void ResetToEnd()
    {
        _active = false;
    }

    public void Play()
    {
        _active = true;
    }
}

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;

    public void Play()
    {
        Debug.Log(string.Format("UIPlaySound: play {0}", audioClip != null ? audioClip.name : "nothing"));
    }
}
