/*
 * Animates one rank star on the tally screen through empty, partly filled and full states.
 * Initialize sets a fixed state from a fill value. SetFill grows the star, then Update moves the
 * fill toward the target and either calls onFinished or, on reaching full, plays a flourish. The
 * flourish swaps in the full star and sends a particle toward the tally screen's destination
 * object. tallyScreen must be assigned before a fill reaches 1, since playFlourish reads its
 * fields.
 */
using UnityEngine;

/// <summary>
/// This is the star that displays inside HOBStarTally
/// </summary>
public class HOBRankStar : MonoBehaviour
{
	public GameObject emptyStar;
	public GameObject fullStar;
	public GameObject progressStar;
	public UISprite fillStar;
	public OnFinished onFinished;
	public OnFinished onStarFilled;
	public ParticleSystem starburstEffect;
	public AudioClip FillSound;
	public AudioClip FlourishSound;
	public Gui_HOBTallyScreen tallyScreen;

	private float targetFill;
	private bool isFilling;
	private float delta;

	void Awake()
	{
		NGUITools.SetActiveChildren(gameObject, false);
	}

	/// <summary>
	/// Values at or below 0 show the empty star, values at or above 1 the full star, and anything
	/// between shows the progress star at that fill.
	/// </summary>
	public void Initialize(float fill)
	{
		gameObject.transform.localScale = Vector3.one;
		NGUITools.SetActiveChildren(gameObject, false);
		if (fill <= 0f)
		{
			fillStar.fillAmount = 0f;
			NGUITools.SetActive(emptyStar, true);
		}
		else if (fill >= 1f)
		{
			fillStar.fillAmount = 1f;
			NGUITools.SetActive(fullStar, true);
		}
		else
		{
			NGUITools.SetActive(progressStar, true);
			fillStar.fillAmount = fill;
		}
	}

	public void SetFill(float fill)
	{
		NGUITools.SetActiveChildren(gameObject, false);
		NGUITools.SetActive(progressStar, true);
		targetFill = fill;
		transform.localScale = Vector3.one;
		TweenScale tween = TweenScale.Begin(gameObject, 0.25f, new Vector3(1.2f, 1.2f, 1f));
		tween.onFinished += growComplete;
		// Update passes delta times the frame time as the step to approachValue, so the rate
		// scales with the distance, e.g. going from 0.2 to 0.8 uses a rate of 0.6 per second.
		delta = fill - fillStar.fillAmount;
	}

	private void growComplete(UITweener tween)
	{
		// Filling starts only after the 0.25-second grow tween ends; until then Update does
		// nothing.
		isFilling = true;
	}

	void Update()
	{
		if (isFilling)
		{
			if (targetFill != fillStar.fillAmount)
			{
				if (FillSound != null && !Service_Sound.isPlaying(FillSound))
				{
					Service_Sound.play(FillSound, SoundType.EFFECT);
				}
				fillStar.fillAmount = GCTools.approachValue(fillStar.fillAmount, targetFill, Time.deltaTime * delta);
				// Reaching full is checked before reaching the target, so a star filled to 1 plays
				// the flourish and does not call onFinished here.
				if (fillStar.fillAmount >= 1f)
				{
					isFilling = false;
					playFlourish();
				}
				else if (targetFill == fillStar.fillAmount)
				{
					isFilling = false;
					if (onFinished != null)
					{
						onFinished(this);
					}
				}
			}
			else
			{
				// When the target is already met as filling starts, a full star still flourishes;
				// otherwise onFinished fires at once.
				if (fillStar.fillAmount >= 1f)
				{
					playFlourish();
				}
				else if (onFinished != null)
				{
					onFinished(this);
				}
				isFilling = false;
			}
		}
	}

	private void playFlourish()
	{
		if (FlourishSound != null)
		{
			Service_Sound.play(FlourishSound, SoundType.EFFECT);
		}
		NGUITools.SetActive(fullStar, true);
		TweenScale.Begin(progressStar, 0.3f, Vector3.zero);
		TweenScale tween = fullStar.GetComponent<TweenScale>();
		tween.Reset();
		tween.Play(true);
		NGUITools.SetActive(starburstEffect.gameObject, true);
		starburstEffect.Play();
		
		Vector3 destination = tallyScreen.flourishDestinationObject.transform.position;
		GameObject spawn = (GameObject)GameObject.Instantiate(tallyScreen.rankUpFlourishParticle, transform.position, Quaternion.identity);
		spawn.transform.parent = tallyScreen.transform;
		// The destination is converted into the parent's local space so it matches
		// spawn.transform.localPosition, which is also passed to Initialize.
		destination = spawn.transform.parent.InverseTransformPoint(destination);
		spawn.GetComponentInChildren<RankStarFlourishParticle>().Initialize(spawn.transform.localPosition, destination);
	}

	private void flourishComplete(UITweener tween)
	{
		// Restores the progress star's scale, which playFlourish tweens to zero, then calls
		// delayComplete by name after 1.5 seconds, which raises onStarFilled.
		progressStar.transform.localScale = Vector3.one;
		NGUITools.SetActive(progressStar, false);
		Invoke("delayComplete", 1.5f);
	}

	private void delayComplete()
	{
		if (onStarFilled != null)
		{
			onStarFilled(this);
		}
	}

	public delegate void OnFinished(HOBRankStar star);
}
