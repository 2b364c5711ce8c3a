/*
 * Component that provides restorePurchases_clicked as a handler for a button message.
 */
using UnityEngine;

public class UIRestorePurchases : MonoBehaviour {

	void restorePurchases_clicked()
	{
	}
}
