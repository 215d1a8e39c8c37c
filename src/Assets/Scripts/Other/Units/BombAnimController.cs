/*
 * Drives a bomb's Spine skeleton. At start it plays the one-shot "Alive" clip on track 0; when the
 * parent BombPropsBehaviour reports destruction, it plays the one-shot "Death" clip on track 1,
 * which Spine applies over track 0.
 */
using UnityEngine;

namespace Assets.Scripts.Other.Units
{
public class BombAnimController : MonoBehaviour {

    private const string AliveAnimationName = "Alive";
    private const string DeadAnimationName = "Death";

    private SkeletonAnimation _skeleton;
    private Brivenex.AC.Behaviour.GameProps.BombPropsBehaviour _bombPropsBehaviour;

	// Use this for initialization
	void Start () {
        _skeleton = GetComponent<SkeletonAnimation>();
        _bombPropsBehaviour = GetComponentInParent<Brivenex.AC.Behaviour.GameProps.BombPropsBehaviour>();
        _skeleton.state.SetAnimation(0, AliveAnimationName, false);

        if (_bombPropsBehaviour!=null)
        {
            _bombPropsBehaviour.OnBombDestoryed += delegate(object s, System.EventArgs t)
            {
                _skeleton.state.SetAnimation(1, DeadAnimationName, false);
            };
        }
	}

}
}
