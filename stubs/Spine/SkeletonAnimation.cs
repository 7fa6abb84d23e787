// Stand-in for the Spine runtime for Unity (spine-unity): SkeletonAnimation, a skeletal character
// animation. Art is blank here, so it only keeps the animation name it was told to play; the text
// screen prints that name. The Spine namespace holds nothing the game calls.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public bool loop;

	public string AnimationName { get; set; }

	// Restarts the skeleton and its current animation; nothing to rebuild here.
	public void Reset()
	{
	}

	public override string ScreenText
	{
		get { return enabled && !string.IsNullOrEmpty(AnimationName) ? "(anim " + AnimationName + ")" : null; }
	}
}

namespace Spine
{
}
