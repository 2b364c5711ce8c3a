/*
 * Vault lock made of quad buttons found among its children; it starts invisible, fades in on
 * StartPuzzle, and runs ScriptID once every quad shows its solution sprite.
 */
using UnityEngine;

public class VaultPuzzle : MonoBehaviour
{	
	private VaultQuadButton[] buttonArray;
	
	public string ScriptID;
	
	// Use this for initialization
	void Start ()
	{
		gameObject.GetComponent<UIPanel>().alpha = 0.0f;
		buttonArray = GetComponentsInChildren<VaultQuadButton>();
		ResetPuzzle();
	}
	
	public void ResetPuzzle()
	{
		// Locked quads keep their sprite visible; only unlocked ones are blanked.
		if(buttonArray.Length > 0)
		{
			foreach(VaultQuadButton button in buttonArray)
			{
				if(button.IsLocked == false)
				{
					button.SelectionSprite.alpha = 0.0f;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void ClearPreviousSelections()
	{
		for(int i = 0; i < buttonArray.Length; i++)
		{
			buttonArray[i].CollapseSelections();
		}
	}
	
	public void CheckSolution()
	{
		// A quad counts only if its sprite name matches and it is visible; with no quads the flag
		// stays false and no script runs.
		bool isCorrect = false;
		
		for(int i = 0; i < buttonArray.Length; i++)
		{
			if(buttonArray[i].SelectionSprite.spriteName == buttonArray[i].SolutionSpriteName && 
				buttonArray[i].SelectionSprite.alpha > 0.0f)
			{
				isCorrect = true;
			}
			else
			{
				isCorrect = false;
				break;
			}
		}
		
		if(isCorrect)
		{
			if(Game.current != null)
			{
	            Game.current.gameCamera.eventReceiverMask = 0;
			}
			Service.get<Service_Scripting>().runScript(ScriptID);
		}
	}
	
	private void StartPuzzle()
	{
		TweenAlpha.Begin(this.gameObject,0.5f,1.0f);
		if(Game.current != null)
		{
			Game.current.gameCamera.eventReceiverMask = 1 << LayerMask.NameToLayer("Default");
		}
	}
}
