/*
 * Runs a puzzle of rotating tower trays. StartPuzzle enables the buttons and limits camera events
 * to the Default layer, and checkWinState tests whether every tray is back at zero yaw.
 * completePuzzle is reached from checkWinState or skipPuzzle; it turns input off and rotates this
 * object back to identity if needed, then finalTweenComplete spawns the effect and runs winScript.
 * The tower camera lives under the game camera, and its field of view follows that camera's zoom.
 */
using UnityEngine;

public class CircuitPuzzle : MonoBehaviour {

	public string winScript = string.Empty;
	public GameObject[] towerTrays;
	public Camera towerCam;
	public UIForwardEvents eventCatcher;
	public UIButton[] buttons;
	public GameObject CompleteEffectPrefab;
	public AudioClip CompleteSound;

	// Use this for initialization
	public void Start () {
		if(towerCam != null){
            // Reparenting moves the camera out of this object's hierarchy, so OnDestroy has to
            // destroy it explicitly.
            towerCam.transform.parent = Game.current.gameCamera.transform;	
        }
		
		if(eventCatcher != null){
			eventCatcher.target = Main.instance.gameObject;
            eventCatcher.collider.enabled = false;
        }
	}
	
	public void StartPuzzle(){
		Game.current.gameCamera.eventReceiverMask = 1 << LayerMask.NameToLayer("Default");
		foreach(UIButton button in buttons){
			button.isEnabled = true;
		}
	}
	
	//Check and see if the puzzle is solved
	public void checkWinState(){
		
		foreach(GameObject tray in towerTrays){
			// Yaw is rounded to whole degrees and 360 is folded to 0, so 359.6 rounds to 360 and
			// counts as solved.
			int rot = Mathf.RoundToInt(tray.transform.localRotation.eulerAngles.y);
			
			if(rot >= 360){	rot = 0;	}
				
			// One tray off zero ends the check without completing.
			if(rot != 0){
				return;
			}
		}
		
		//============ PUZZLE COMPLETED ==============
		//THIS AREA FUNCTIONS WHEN THE CIRCUIT PUZZLE IS SOLVED!
		
		completePuzzle();
		return;
	}
	
	public void skipPuzzle(){
		foreach(GameObject tray in towerTrays){
			int rot = Mathf.RoundToInt(tray.transform.localRotation.eulerAngles.y);
			
			if(rot >= 360){	rot = 0;	}
				
			if(rot != 0){
				TweenRotation.Begin(tray, 0.5f, Quaternion.identity);
			}
		}
		
		//============ PUZZLE COMPLETED ==============
		//THIS AREA FUNCTIONS WHEN THE CIRCUIT PUZZLE IS SOLVED!
		
		completePuzzle();
	}
	
	public void completePuzzle(){
		Game.current.gameCamera.eventReceiverMask = 0;
		if(eventCatcher != null){
          	eventCatcher.collider.enabled = false;
   		 }
		foreach(UIButton button in buttons){
			button.isEnabled = false;
		}
		
		// When this object already sits at zero yaw, the tween and sound are skipped and the final
		// step runs at once.
		int rot = Mathf.RoundToInt(transform.localRotation.eulerAngles.y);
		if(rot >= 360){	rot = 0;	}
		
		TweenRotation tween;	
		
		if(rot != 0){
			tween = TweenRotation.Begin(gameObject, 1.5f, Quaternion.identity);
			tween.onFinished += finalTweenComplete;
			NGUITools.PlaySound(CompleteSound, 2.0f, 1.0f);
		}else{
			finalTweenComplete(null);	
		}
	}
	
	public void finalTweenComplete(UITweener tween){
		GameObject success = NGUITools.AddChild(this.gameObject, CompleteEffectPrefab);
		NGUITools.SetActive(success, true);
		Service.get<Service_Scripting>().runScript(winScript);
	}
	
	public void setTrayActive(int index){
		if(index < towerTrays.Length){
			GameObject tray = towerTrays[index];
			if(tray != null){
				NGUITools.SetActive(tray, true);	
			}
		}
	}

	// Update is called once per frame
	void LateUpdate () {
		if(towerCam != null){
			towerCam.fieldOfView = Game.current.gameCamera.camera.orthographicSize / 400.0f * 60.0f;
		}
	}
	
	void OnDestroy(){
		if(towerCam != null){
			Destroy(towerCam.gameObject);
		}
	}
}
