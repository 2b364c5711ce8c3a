/*
 * Keeps the object active only while the PortalGrow animation's speed is exactly 1.
 */
using UnityEngine;

[System.Serializable]
public class SetGameobjectActive : MonoBehaviour {
	
	 public virtual void SetInactive () {
         if (gameObject.animation["PortalGrow"].speed == 1) gameObject.SetActive (true);
		 else gameObject.SetActive (false);
     }
}
