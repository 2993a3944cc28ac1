/*
 * Plays a Spine "start" animation once and hides its object when any animation completes.
 */
using UnityEngine;
using LitJson;
using Spine.Unity;
using Spine;

public class StarEffect : MonoBehaviour {

    public SkeletonAnimation uSkeleton;

    private bool _isInited = false;
	// Use this for initialization
	void Start () {
        uSkeleton.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount)
        {
            this.gameObject.SetActive(false);
        };

        uSkeleton.state.SetAnimation(1, "start", false);

        _isInited = true;
    }

    public void show()
    {
        this.gameObject.SetActive(true);

        // Before Start has run, activation alone lets Start play the animation, so replaying here
        // is skipped to avoid starting it twice.
        if (_isInited == true)
        {
            uSkeleton.state.SetAnimation(1, "start", false);
        }
    }
	

}
