/*
 * Option under a quad; clicking it passes its sprite to that quad.
 */
using UnityEngine;

public class VaultSelectionButton : MonoBehaviour
{
	public UISprite selectionSprite;
	public VaultQuadButton mainButton;
	
	void OnClick()
	{
		mainButton.SetSelection(selectionSprite);
	}
}
