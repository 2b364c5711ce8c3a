/*
 * One quad of the vault: clicking it fans out its child selection buttons, and choosing one copies
 * that sprite in and asks the vault to check the solution.
 */
using UnityEngine;

public class VaultQuadButton : MonoBehaviour
{
	public UISprite SelectionSprite;
	public string SolutionSpriteName;
	public bool IsLocked = false;
	
	private VaultSelectionButton[] selectionButtonArray;
	private VaultPuzzle vault;
	private bool isExpanded = false;
	
	void Start()
	{
		vault = NGUITools.FindInParents<VaultPuzzle>(gameObject);
		selectionButtonArray = GetComponentsInChildren<VaultSelectionButton>();
		for(int i = 0; i < selectionButtonArray.Length; i++)
		{
			NGUITools.SetActive(selectionButtonArray[i].gameObject, false);
		}
	}
	
	void Awake()
	{
		// With no solution name set, the sprite shown at load is taken as the answer.
		if(string.IsNullOrEmpty(SolutionSpriteName))
		{
			SolutionSpriteName = SelectionSprite.spriteName;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnClick()
	{
		// Every quad, this one included, is collapsed first; because isExpanded clears only when
		// the collapse finishes, clicking an open quad closes it instead of reopening it.
		vault.ClearPreviousSelections();
		if(!IsLocked && !isExpanded)
		{
			ExpandSelections();
		}
	
	}
	
	private void ExpandSelections()
	{
		for(int i = 0; i < selectionButtonArray.Length; i++)
		{
			GCTools.playTweens(selectionButtonArray[i].gameObject,0,true,false);
		}
		isExpanded = true;
	}
	
	public void CollapseSelections()
	{
		for(int i = 0; i < selectionButtonArray.Length; i++)
		{
			GCTools.playTweens(selectionButtonArray[i].gameObject,0,false,false,this.gameObject,"OnFinishCollapse");
		}
	}
	
	public void SetSelection(UISprite selectedSprite)
	{
		CollapseSelections();
		
		SelectionSprite.spriteName = selectedSprite.spriteName;
		// Full alpha is required for CheckSolution to count this quad.
		SelectionSprite.alpha = 1.0f;
			   
		vault.CheckSolution();
	}
	
	private void OnFinishCollapse()
	{
		if(isExpanded)
		{
			for(int i = 0; i < selectionButtonArray.Length; i++)
			{
				NGUITools.SetActive(selectionButtonArray[i].gameObject, false);
			}
			isExpanded = false;
		}
	}
}
