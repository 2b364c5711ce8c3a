/*
 * Builds and plays a legacy Animation clip at runtime that flies a star from start to end while
 * spinning and shrinking it. Animation events call back into this component: at 1.3 seconds
 * addStar grants one rank star to the current profile and plays collectSound, and at 2.3 seconds
 * destroy removes the GameObject. Initialize uses the animation property, so the object needs an
 * Animation component.
 */
using UnityEngine;

public class RankStarFlourishParticle : MonoBehaviour {
	public AudioClip collectSound;
	
	public void Initialize(Vector3 start, Vector3 end)
		{
		AnimationCurve curveX, curveY, curveRot, curveScale;
		AnimationClip flourishClip = new AnimationClip();
		
		AnimationEvent addEvent = new AnimationEvent();
		addEvent.functionName = "addStar";
		addEvent.time = 1.3f;
		flourishClip.AddEvent(addEvent);
		
		AnimationEvent destroyEvent = new AnimationEvent();
		destroyEvent.functionName = "destroy";
		destroyEvent.time = 2.3f;
		flourishClip.AddEvent(destroyEvent);
		
		// position over time (a bit of delay so that the star juices)
		curveX = new AnimationCurve();
		curveX.AddKey(new Keyframe(0, start.x, 0, 0));
		// x holds at start until 0.3 s and reaches end at 1.4 s, while y starts moving at once and
		// lands at 1.5 s.
		curveX.AddKey(new Keyframe(.3f, start.x, 0, 0));
		curveX.AddKey(new Keyframe(1.4f, end.x, 0, 0));
		flourishClip.SetCurve("", typeof(Transform), "localPosition.x", curveX );
		
		curveY = new AnimationCurve();
		curveY.AddKey(new Keyframe(0, start.y, 0, 0));
		curveY.AddKey(new Keyframe(1.5f, end.y, .5f, 0));
		flourishClip.SetCurve("", typeof(Transform), "localPosition.y", curveY );
		
		// spin over time
		curveRot = new AnimationCurve();
		curveRot.AddKey(new Keyframe(0, 0, 0, 0));
		// The localRotation.z curve climbs from 0 to 540 over 1.5 s, and the scale curve shrinks x
		// and y from 72 to 30 within the first second.
		curveRot.AddKey(new Keyframe(1.5f, 540, .5f, 0));
		flourishClip.SetCurve("", typeof(Transform), "localRotation.z", curveRot );
		
		curveScale = new AnimationCurve();
		curveScale.AddKey(new Keyframe(0, 72, 0, 0));
		curveScale.AddKey(new Keyframe(1, 30, 0, 0));
		flourishClip.SetCurve("", typeof(Transform), "localScale.x", curveScale );
		flourishClip.SetCurve("", typeof(Transform), "localScale.y", curveScale );

		// play animation
		animation.AddClip(flourishClip, "flourish");
		animation.Play("flourish");
		}
	
	public void addStar()
		{
		myProfileManager.currentProfile.addRankStars(1);
		NGUITools.PlaySound(collectSound);
		}
	
	public void destroy()
		{
		NGUITools.Destroy(gameObject);
		}
	}
