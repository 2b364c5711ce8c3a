/*
 * Moves the rat between maze control points in response to four arrow buttons. Each arrow handler
 * asks the current point for a neighbour, tweens the rat there through MoveToNextPoint, and turns
 * the sprite to face the move. While the rat travels the arrows are hidden, and OnMoveComplete
 * shows again only those that lead somewhere. TargetControlPoint is the point the rat is at or
 * heading to, and it must be set before any arrow or ShowArrows call.
 */
using UnityEngine;

public class RatMazeRat : MonoBehaviour
{
	public RatMazeControlPoint  TargetControlPoint;
	public UIButton UpArrowButton;
	public UIButton DownArrowButton;
	public UIButton LeftArrowButton;
	public UIButton RightArrowButton;
	public float MoveSpeed = 20.0f;
	public AudioClip MoveSound;
	public AudioClip RatSound;
	public bool m_puzzleComplete = false;
	
	private UISpriteAnimation m_animation;
	
	void Start()
	{
		m_animation = GetComponentInChildren<UISpriteAnimation>();
		// Children, including the arrows and sprite, stay hidden until StartPuzzle reveals them.
		NGUITools.SetActiveChildren(this.gameObject, false);
	}
	
	void StartPuzzle()
	{
		Game.current.gameCamera.eventReceiverMask = 1 << LayerMask.NameToLayer("Default");
		NGUITools.SetActiveChildren(this.gameObject, true);
		ShowArrows();
		if(RatSound != null)
		{
			NGUITools.PlaySound(RatSound);
		}
	}
	
	void PuzzleComplete()
	{
		Game.current.gameCamera.eventReceiverMask = 0;
        // This flag keeps OnMoveComplete from showing the arrows again when a move in progress
        // ends.
        m_puzzleComplete = true;
		HideArrows();
	}
	
	public void UpArrowClicked()
	{
		RatMazeControlPoint newControlPoint = TargetControlPoint.GetControlPointForDirection(RatMazeDirection.UP);
		if(newControlPoint != null)
		{
			MoveToNextPoint(newControlPoint);
			if(m_animation != null){
				// Left moves mirror the sprite with a negative x scale, so the up rotation flips
				// sign: +90 when facing right, -90 when mirrored.
				if(m_animation.transform.localScale.x > 0){
					m_animation.transform.localRotation = Quaternion.Euler(0,0,90);
				}else{
					m_animation.transform.localRotation = Quaternion.Euler(0,0,-90);
				}
			}
		}		
	}
	
	public void DownArrowClicked()
	{
		RatMazeControlPoint newControlPoint = TargetControlPoint.GetControlPointForDirection(RatMazeDirection.DOWN);
		if(newControlPoint != null)
		{			
			MoveToNextPoint(newControlPoint);
			if(m_animation != null){
				if(m_animation.transform.localScale.x > 0){
					m_animation.transform.localRotation = Quaternion.Euler(0,0,-90);
				}else{
					m_animation.transform.localRotation = Quaternion.Euler(0,0,90);
				}
			}
		}	
	}
	
	public void LeftArrowClicked()
	{
		RatMazeControlPoint newControlPoint = TargetControlPoint.GetControlPointForDirection(RatMazeDirection.LEFT);
		if(newControlPoint != null)
		{		
			MoveToNextPoint(newControlPoint);
			if(m_animation != null){
				if(m_animation.transform.localScale.x > 0){
					// The x scale is negated only when it is positive, so repeated left moves keep
					// the sprite mirrored instead of flipping it back.
					Vector3 temp = m_animation.transform.localScale;
					temp.x = temp.x * -1;
					m_animation.transform.localScale = temp;
				}
				m_animation.transform.localRotation = Quaternion.identity;
			}
		}	
	}
	
	public void RightArrowClicked()
	{
		RatMazeControlPoint newControlPoint = TargetControlPoint.GetControlPointForDirection(RatMazeDirection.RIGHT);
		if(newControlPoint != null)
		{			
			MoveToNextPoint(newControlPoint);
			if(m_animation != null){
				if(m_animation.transform.localScale.x < 0){
					Vector3 temp = m_animation.transform.localScale;
					temp.x = temp.x * -1;
					m_animation.transform.localScale = temp;
				}
				m_animation.transform.localRotation = Quaternion.identity;
			}
		}	
	}
	
	private void MoveToNextPoint(RatMazeControlPoint newControlPoint)
	{
		HideArrows();
		if(m_animation != null)
		{
			m_animation.enabled = true;
			m_animation.Reset();
		}
		
		if(MoveSound != null){
			Service_Sound.play(MoveSound,SoundType.EFFECT, true);	
		}
		
		TargetControlPoint = newControlPoint;
		// Tween time is distance over speed: 100 units at the default 20 gives a 5 second move.
		Vector3 mag = (TargetControlPoint.transform.position - this.transform.position);
		TweenPosition tween = TweenPosition.Begin(this.gameObject, mag.magnitude / MoveSpeed, newControlPoint.transform.position);
		// The callback is attached only when none is set, so a tween reused on later moves does
		// not gain OnMoveComplete twice.
		if(tween.onFinished == null)
		{
			tween.onFinished += OnMoveComplete;
		}
	}
	
	private void OnMoveComplete(UITweener tween)
	{
		if(MoveSound != null){
			Service_Sound.stop(MoveSound);	
		}
		
		if(m_animation != null)
		{
			m_animation.Reset();
			m_animation.enabled = false;
		}
		if(!m_puzzleComplete)
		{
			ShowArrows();
		}
	}
	
	/// <summary>
	/// All four arrow buttons must be assigned, since each one is used without a null check.
	/// </summary>
	public void HideArrows()
	{
		NGUITools.SetActive(UpArrowButton.gameObject, false);
		NGUITools.SetActive(DownArrowButton.gameObject, false);
		NGUITools.SetActive(LeftArrowButton.gameObject, false);
		NGUITools.SetActive(RightArrowButton.gameObject, false);
	}
	
	public void ShowArrows()
	{
		// Each arrow appears only when the neighbour in that direction exists and links back in
		// the opposite direction, judged by that neighbour's current gate state; for example,
		// Right needs the right neighbour to have a LEFT entry.
		HideArrows();
		RatMazeControlPoint pt = TargetControlPoint.GetControlPointForDirection(RatMazeDirection.RIGHT);
		if(pt != null)
		{
			RatMazeControlPoint otherpt = pt.GetControlPointForDirection(RatMazeDirection.LEFT);
			if(otherpt != null)
			{
				NGUITools.SetActive(RightArrowButton.gameObject, true);
			}
		}
		pt = TargetControlPoint.GetControlPointForDirection(RatMazeDirection.LEFT);
		if(pt != null)
		{
			RatMazeControlPoint otherpt = pt.GetControlPointForDirection(RatMazeDirection.RIGHT);
			if(otherpt != null)
			{
				NGUITools.SetActive(LeftArrowButton.gameObject, true);
			}
		}
		pt = TargetControlPoint.GetControlPointForDirection(RatMazeDirection.UP);
		if(pt != null)
		{
			RatMazeControlPoint otherpt = pt.GetControlPointForDirection(RatMazeDirection.DOWN);
			if(otherpt != null)
			{
				NGUITools.SetActive(UpArrowButton.gameObject, true);
			}
		}
		pt = TargetControlPoint.GetControlPointForDirection(RatMazeDirection.DOWN);
		if(pt != null)
		{
			RatMazeControlPoint otherpt = pt.GetControlPointForDirection(RatMazeDirection.UP);
			if(otherpt != null)
			{
				NGUITools.SetActive(DownArrowButton.gameObject, true);
			}
		}
	}
}
