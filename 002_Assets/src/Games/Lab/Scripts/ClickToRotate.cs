/*
 * Turns a named scene object by a fixed step each time this widget is clicked, animating between
 * orientations. The puzzle is solved once every ClickToRotate in the scene reports its target at
 * the winning angle. Only one instance may animate at a time. Solving sets hasWon on all instances
 * and runs the winning script and sound; once winPhaseTimer counts down, the target switches to
 * the winning texture. skipPuzzle animates an unsolved target straight to the winning orientation.
 */
using UnityEngine;

public class ClickToRotate : GhostGameWidget 
{
	string targetName;
	public GameObject myTarget;
	private float timer = 0;
	public Quaternion desiredRotation;
	public Vector3 winningRotation = new Vector3();
	
	private Quaternion startRotation;

	float RotationAmount = -60;
	float RotationRate = 0.5f;
	Vector3 Axis = new Vector3(0,0,1);
	int sides = 3;
	
	bool rotating = false;
	
	public string winningScript = string.Empty;
	
	private bool requiredToWin = true;
	
	private bool hasWon = false;
	
	private float winPhaseTimer = 1;
	private bool doneWinAnim = false;
	
	private AudioClip arrowPressedSound;
	private AudioClip movingSound;
	private AudioClip winningSound;
	
	private Texture2D baseTexture;
	private Texture2D winningTexture;
	
	private Texture2D originalTexture;
	private Texture2D clickTexture;

	public override void initFromXmlNode(GCXmlNode node)
	{
		isClickable = true;
		base.initFromXmlNode(node);
		
		targetName = node.getAttribute("target_name");
		
		RotationAmount = GCTools.stringToFloat(node.getAttribute("rotation_amount", "-60"));
		
		RotationRate = GCTools.stringToFloat(node.getAttribute("rotation_rate", "0.5"));
		
		Axis = GCTools.csvToVector3(node.getAttribute("rotation_axis", "0,0,1"));
		
		sides = GCTools.stringToInt(node.getAttribute("sides", "3"));
		
		winningScript = node.getAttribute("winning_script");
		
		requiredToWin = GCTools.stringToBool(node.getAttribute("req_to_win", "true"));
		
		winPhaseTimer = GCTools.stringToFloat(node.getAttribute("win_phase_timer", "1"));
		
		if(!string.IsNullOrEmpty(node.getAttribute("arrow_sound")))
			arrowPressedSound = SoundsManager.requestAudioClip(node.getAttribute("arrow_sound"));
		
		if(!string.IsNullOrEmpty(node.getAttribute("moving_sound")))
			movingSound = SoundsManager.requestAudioClip(node.getAttribute("moving_sound"));
		
		if(!string.IsNullOrEmpty(node.getAttribute("winning_sound")))
			winningSound = SoundsManager.requestAudioClip(node.getAttribute("winning_sound"));
		
		baseTexture = TextureManager.loadTexture("data/images/" + node.getAttribute("target_texture"));
		
		winningTexture = TextureManager.loadTexture("data/images/" + node.getAttribute("winning_target_texture"));
		
		clickTexture = TextureManager.loadTexture("data/images/" + node.getAttribute("click_texture"));
	}
	
	public override void postInit ()
	{
		base.postInit ();

		myTarget = GameObject.Find(targetName);
		
		if(myTarget != null)
		{
			originalTexture = (Texture2D) graphic.mainTexture;
			
			// winningRotation stays the zero vector. The random start uses whole steps: integer
			// Random.Range excludes its upper bound, so with -60 and 3 sides the target begins 0,
			// -60 or -120 degrees from its scene rotation.
			winningRotation = new Vector3();

			// Choose a random rotation to start us off
			myTarget.transform.Rotate(Axis, RotationAmount * Random.Range(0, sides), Space.Self);
			
			if(baseTexture != null)
				myTarget.renderer.material.mainTexture = baseTexture;
		}
		else
		{
			Debug.Log("ClickToRotate>" + id + "'s Target cannot be found!");
		}
			
	}
		

	
	public override bool mouseDown (Point2D mouseLoc)
	{
		if(myTarget != null && !rotating && !hasWon)
		{
			// Searches every ClickToRotate in the scene; if any of them is mid-rotation, the click
			// passes to the base handler without turning this target.
			Object[] a = GameObject.FindObjectsOfType(typeof(ClickToRotate));
			
			foreach (Object i in a)
			{
				ClickToRotate x = (ClickToRotate) i;
				if(x.rotating)
				{
					return base.mouseDown (mouseLoc);
				}
			}
			
				Transform myTransform = myTarget.transform;
				
				// Instantaneous?
				timer = 0;
				// The start and end rotations are captured by applying the full step at once.
				// localUpdate then slerps from startRotation toward desiredRotation.
				startRotation = myTarget.transform.localRotation;
				myTransform.Rotate(Axis, RotationAmount, Space.Self);
				desiredRotation = myTransform.localRotation;
				
				rotating = true;
			
			
			if(arrowPressedSound != null)
			{
				Service_Sound.play(arrowPressedSound, SoundType.EFFECT);
			}
			
			if(clickTexture != null)
				setTexture(clickTexture);
			
		}
		
		return base.mouseDown (mouseLoc);
	}
	
	public override void localUpdate (float deltaTime)
	{
		if(myTarget != null && !hasWon)
		{
			if(rotating)
			{
				if(timer < 1)
				{
					// timer runs from 0 to 1 at 1/RotationRate per second, so RotationRate is the
					// animation length in seconds; the default 0.5 finishes in half a second.
					timer += Time.deltaTime * (1 / RotationRate);
					myTarget.transform.localRotation = Quaternion.Slerp(startRotation, desiredRotation, timer);
				}
				else
				{
					if(clickTexture != null)
						setTexture(originalTexture);
					
					// The target is set exactly to desiredRotation before the win check reads its
					// angle.
					myTarget.transform.localRotation = desiredRotation;
					rotating = false;
					if(haveWeWon())
					{
						// All other instances of this object have won if i have won
						Object[] a = GameObject.FindObjectsOfType(typeof(ClickToRotate));
						
						foreach (Object i in a)
						{
							((ClickToRotate) i).hasWon = true;
						}
						
						if(winningScript != string.Empty)
							Service.get<Service_Scripting>().runScript(winningScript);
						
						if(winningSound != null)
						{
							Service_Sound.play(winningSound, SoundType.EFFECT);
						}
						
					}
				}
				
				if(movingSound != null)
				{
					// Only play one moving sound
					if(!Service_Sound.isPlaying(movingSound))
					{
						Service_Sound.play(movingSound, SoundType.EFFECT);
					}
				}
			}
			else
			{
				// Wait to be told to be visible = true before hiding self completely
				myTarget.GetComponent<MeshRenderer>().enabled = this.visible;
			}
		}
		else if(myTarget != null  && hasWon && !doneWinAnim &&  GCTools.approachValue(ref winPhaseTimer, 0, deltaTime))
		{
			// Reached only after hasWon is set and approachValue has brought winPhaseTimer to
			// zero; doneWinAnim limits the texture swap to a single time.
			changeToWinTexture();
			doneWinAnim = true;
		}
			
		base.localUpdate (deltaTime);
	}
	
	private void changeToWinTexture()
	{
		// This sets the shared material's texture, so any other renderer using that material
		// changes too.
		if(winningTexture != null)
			myTarget.renderer.sharedMaterial.mainTexture = winningTexture;
	}
	
	private bool haveWeWon()
	{
		Object[] a = GameObject.FindObjectsOfType(typeof(ClickToRotate));
		
		int total = 0;
		int correct = 0;
		
		foreach (Object i in a)
		{
			total = total + 1;
			ClickToRotate x = (ClickToRotate) i;
			
			if(x.amICorrect())
				correct = correct + 1;

		}
		
		// Instances with req_to_win false always count as correct, so only the required ones
		// decide the result.
		return total == correct;
		
	}
	
	public bool amICorrect()
	{
		if(!requiredToWin)
			return true;
		
		
		// Compares only the y Euler angle, truncated to whole degrees.
		return (int)myTarget.transform.localEulerAngles.y == (int)winningRotation.y;
	}
	
	public void skipPuzzle()
	{
		// Only skip if we aren't already won
		if(!haveWeWon())
		{
			Transform myTransform = myTarget.transform;
			
			// Instantaneous?
			timer = 0;
			startRotation = myTarget.transform.localRotation;
			// The transform jumps to winningRotation only so its quaternion can be read; the slerp
			// in localUpdate then animates from startRotation to it.
			myTransform.localEulerAngles = winningRotation;
			desiredRotation = myTransform.localRotation;
			
			rotating = true;
			
			// Doubling RotationRate halves the timer increment, so the skip animation takes twice
			// as long as a normal step; each call doubles it again.
			RotationRate *= 2;
		}
	}
}
