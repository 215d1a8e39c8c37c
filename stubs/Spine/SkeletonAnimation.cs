// Stand-in for spine-unity's SkeletonAnimation (global namespace, as in spine-unity 2.x): plays the skeleton's
// animations through time (Update advances the state by Time.deltaTime * timeScale) and draws nothing.
// AnimationName starts track 0 and then shows the animation it plays, as spine-unity's AnimationName getter does.
// skeletonDataAsset names the skeleton whose timings are read from Resources/Spine/<name>.json.
// As spine-unity's SkeletonRenderer, it comes with the MeshRenderer that would draw it.
using Spine;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SkeletonAnimation : MonoBehaviour
{
    public string skeletonDataAsset;
    public string AnimationName;
    public bool loop;
    public float timeScale = 1;

    private Skeleton _skeleton;
    private Spine.AnimationState _state;

    public Skeleton skeleton
    {
        get
        {
            Initialize();
            return _skeleton;
        }
    }

    public Spine.AnimationState state
    {
        get
        {
            Initialize();
            return _state;
        }
    }

    private void Initialize()
    {
        if (_state != null)
        {
            return;
        }
        var data = SkeletonData.Load(skeletonDataAsset);
        _skeleton = new Skeleton();
        _state = new Spine.AnimationState(new AnimationStateData(data));
        if (!string.IsNullOrEmpty(AnimationName))
        {
            _state.SetAnimation(0, AnimationName, loop);
        }
    }

    private void Update()
    {
        state.Update(Time.deltaTime * timeScale);
        var current = _state.GetCurrent(0);
        if (current != null)
        {
            AnimationName = current.Animation.Name;
        }
    }
}
