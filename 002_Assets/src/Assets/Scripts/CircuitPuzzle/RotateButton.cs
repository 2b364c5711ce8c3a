using UnityEngine;

public class RotateButton : MonoBehaviour {
	public GameObject target;
	public Vector3 rotationAmount;
	public float duration;
	public CircuitPuzzle puzzle;
	
	/// <summary>
	/// NGUI sends OnPress even to a disabled component, so the enabled flag is used as a lock while
	/// a turn is running.
	/// </summary>
	void OnPress(bool isPressed){
		if(this.enabled == true){
			// Only the press-down acts, and only while the target is active.
			if(isPressed == true && NGUITools.GetActive(target)){
				TweenRotation TR = target.GetComponent<TweenRotation>();	//***TWEEN PROGRESS CHECK***
				if(TR != null && TR.enabled == true){ // IF A TWEEN IS ALREADY IN PROGRESS DO NOT ATTEMPT ANY ROTATION ON THE PIECE.
						//RETURN NOW THRU A DEAD END IN THE METHOD. JUST EXIT.
						return;
				}
				// The step is added to the current Euler angles, so repeated presses accumulate.
				Vector3 rot = target.transform.localRotation.eulerAngles + rotationAmount;
				TweenRotation tween = TweenRotation.Begin(target, duration, Quaternion.Euler(rot));
				tween.method = UITweener.Method.EaseInOut;
				// The tween component is reused. Subscribing only when it is empty keeps
				// rotationFinished from being added twice.
				if(tween.onFinished == null){
					tween.onFinished += rotationFinished;
				}
				this.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// The win check runs after every finished turn, and then the button is unlocked.
	/// </summary>
	void rotationFinished(UITweener tween){
		if(puzzle != null){
			puzzle.checkWinState();
		}
		this.enabled = true;
	}
}
