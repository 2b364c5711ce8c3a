/*
 * An error overlay whose static instance is set in Awake. It starts hidden, and ShowError
 * activates it, tweens it in and sets the message.
 */
using UnityEngine;

public class ErrorScreen : MonoBehaviour
{
	// Singleton
	public static ErrorScreen instance;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		NGUITools.SetActive(gameObject, false);
	}
	
	public void ShowError(string message)
	{
		NGUITools.SetActive(gameObject, true);
		GCTools.playTweens(gameObject, 0, true);
		
		errorLabel.text = message;
	}
	
	public UILabel errorLabel;
}
