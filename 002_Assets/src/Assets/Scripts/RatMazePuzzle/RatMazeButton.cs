/*
 * Trigger pad in the rat maze: when a rat enters, it plays every trigger sound, toggles its
 * control point's gate, switches its sprite to match the gate, and runs EndScript if one is set.
 */
using UnityEngine;

public class RatMazeButton : MonoBehaviour
{
	public RatMazeControlPoint ControlPoint;
	public string OffSprite = string.Empty;
	public string OnSprite = string.Empty;
	public string EndScript = string.Empty;
	public AudioClip[] OnTriggerSounds;
	
	private UISprite mySprite;
	
	void Awake()
	{
		mySprite = GetComponent<UISprite>();	
	}
	
	void OnTriggerEnter(Collider other)
	{
		RatMazeRat rat = other.GetComponent<RatMazeRat>();
		if(rat != null)
		{
			if(OnTriggerSounds.Length > 0){
				for(int i = 0; i < OnTriggerSounds.Length; i++){
					NGUITools.PlaySound(OnTriggerSounds[i], 0.65f);
				}
			}
			
			if(ControlPoint != null)
			{
				// The sprite is chosen after toggling, so it reflects the new gate state.
				ControlPoint.ToggleGate();
			
				if(mySprite != null)
				{
					if(ControlPoint.IsGateOpen)
					{
						mySprite.spriteName = OnSprite;
					}
					else
					{
						mySprite.spriteName = OffSprite;	
					}
				}
			}
			if(!string.IsNullOrEmpty(EndScript)){
				Service.get<Service_Scripting>().runScript(EndScript);
			}
		}
	}
}
