/*
 * Shows a panel that fades in with a countdown. Show resets the timer to 4 and starts tickDown
 * every second after a one-second delay, and each tick decrements and displays the value. At zero
 * the repeats stop, the panel fades out over 0.25 seconds, and Hide deactivates it.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class OverclickEffect : MonoBehaviour
	{
	public UILabel CounterLabel;
	public AudioClip startSoundEffect;
	public AudioClip tickSoundEffect;
	private int timer;
	private UIPanel mPanel;
	
	// Use this for initialization
	void Start()
		{
		mPanel = GetComponent<UIPanel>();
		mPanel.alpha = 0;
		}
	
	public void Show()
		{
		timer = 4;
		mPanel.alpha = 0;
		NGUITools.SetActive(this.gameObject, true);
		TweenAlpha.Begin(this.gameObject, 0.25f, 1);
		CounterLabel.text = string.Empty;
		InvokeRepeating("tickDown", 1, 1);
		
		if(startSoundEffect != null)
			{
			NGUITools.PlaySound(startSoundEffect);
			}
		}
	
	void tickDown()
		{
		timer--;
		if(timer <= 0)
			{
			CancelInvoke("tickDown");
			TweenAlpha.Begin(this.gameObject, 0.25f, 0);
			Invoke("Hide", 0.25f);
			}
		
		CounterLabel.text = timer.ToString();
		
		if(tickSoundEffect != null)
			{
			NGUITools.PlaySound(tickSoundEffect);
			}
		}
	
	public void Hide()
		{
		NGUITools.SetActive(this.gameObject, false);
		}
	
	}
