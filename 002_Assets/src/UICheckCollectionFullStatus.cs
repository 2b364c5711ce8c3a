using UnityEngine;
/// <summary>
/// Toggles game object based on whether any Collection is full.
/// </summary>
public class UICheckCollectionFullStatus : MonoBehaviour {

	public GameObject objectToSetActive;

	void Update () {

		// One full collection is enough to activate the object. With no collections it is
		// deactivated.
		foreach(Collection collection in Collection.collections) {
			if(collection.IsFull) {
				setActive(true);
				return;
			}
		}
		setActive(false);
	}
	
	private void setActive(bool status) {
		// SetActive is called only on a change, not every frame.
		if(NGUITools.GetActive(objectToSetActive) != status) {
			NGUITools.SetActive(objectToSetActive, status);
		}
	}
}
