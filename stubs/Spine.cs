// Stand-in for the Spine runtime (spine-csharp Skeleton and spine-unity SkeletonDataAsset/SkeletonAnimation): keeps the asset, animation name, loop flag and whether the skeleton is at its setup pose; draws and animates nothing.
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		// True until an animation is applied; SetToSetupPose restores it.
		public bool IsSetupPose { get; internal set; } = true;
		public void SetToSetupPose() { IsSetupPose = true; }
	}
}

public class SkeletonDataAsset : Object { }

public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public bool loop;
	string animationName;

	public string AnimationName
	{
		get { return animationName; }
		set { animationName = value; if (!string.IsNullOrEmpty(value)) skeleton.IsSetupPose = false; }
	}

	void Awake() { Reset(); }

	// As spine-unity: a fresh skeleton from the (kept) asset, then the current animation is applied again.
	public void Reset()
	{
		skeleton = new Spine.Skeleton();
		AnimationName = animationName;
	}
}
