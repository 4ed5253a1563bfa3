/*
 * One animation step: animator state name, hold time and a position offset.
 */
using UnityEngine;

public class AnimTweener {
	public Vector3 deltaPos;
    public string animName;
    public float continueTime;
}
