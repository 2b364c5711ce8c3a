/*
 * Plays the score tally at the end of a puzzle run: a scene-complete banner, the base score, then
 * time and skill bonuses rolling into the total, and for ranked puzzles a sequence of rank stars
 * filling up. The window opens when the congrats service activates and closes when it deactivates.
 * While open it holds exclusivity and pauses scripts until disable runs. Some steps advance
 * through the counter and star callbacks wired in LocalStart: counterFinished moves from the time
 * bonus to the skill bonus and then to the stars or dismiss, and each filled star starts the next
 * until dismiss opens the ranked or unranked complete window.
 */
using UnityEngine;
using System.Collections.Generic;

//Tally that runs at the end of RHOGs
public class Gui_HOBTallyScreen : GuiWindow {

	#region Members & variables
	
	//UI Elements
	public HOBRankStar[]	RankStars;
	/// <summary>
	/// Index of the star being filled; Open sets it to the rank reached before this run's score,
	/// and starFilled moves it forward.
	/// </summary>
	private int				currentStarIndex = 0;
	
	public GameObject	starTemplate;
	public UITable		starRankTable;
	
	public UIRollingCounter	scoreLabel;
	public UIRollingCounter	timeLabel;
	public UIRollingCounter	skillLabel;
	
	public ParticleSystem	backgroundParticle;
	public UITweener		containerTween;
	public GameObject		sceneCompleteObject;
	public GameObject		scoreObject;
	public GameObject		timeObject;
	public GameObject		skillObject;
	public GameObject		starsObject;
	public GameObject		darkenerObject;
	public GameObject		flourishDestinationObject;
	public GameObject		rankUpFlourishParticle;
	
	//Private variables
	private float			baseScore = 0.0f;
	private float			timeBonus = 0.0f;
	private float			skillBonus = 0.0f;
	
	private Puzzle			currentPuzzle;
	Service_CongratsBox		congratsSvc = Service.get<Service_CongratsBox>();
	
	#endregion
	
	#region Engine callbacks
	
	public override void LocalStart() 
	{
		base.LocalStart();
		// The score counter is subscribed as well, but counterFinished reacts only to the time and
		// skill counters.
		scoreLabel.onFinished += counterFinished;
		timeLabel.onFinished += counterFinished;
		skillLabel.onFinished += counterFinished;
		
		for (int i = 0; i < RankStars.Length; ++i)
		{
			HOBRankStar star = RankStars[i];
			star.onFinished += starFillComplete;
			star.onStarFilled += starFilled;
			star.tallyScreen = this;
		}
		
		//Open the tally when the congrats service activates and close it when it deactivates
		congratsSvc.activated += congratsSvc_activated;
		congratsSvc.deactivated += congratsSvc_deactivated;
	}
	
	#endregion
	
	#region Private methods
	
	private void congratsSvc_activated()
	{
		// The puzzle is captured before the push because Open does nothing while it is null.
		currentPuzzle = myProfileManager.currentProfile.puzzles.getByName(Service_RHog.lastPuzzleInstance);
		WindowQueue.Instance.Push(this);
	}
	
	private void congratsSvc_deactivated()
	{
		Close();
	}
	
	private void playSceneComplete()
	{
		NGUITools.SetActive(backgroundParticle.gameObject, true);
		backgroundParticle.Play(true);
		// Clears the darkener's finish callback so that playing it forward here does not call
		// disable; Close sets that callback for the backward play.
		UITweener tw = darkenerObject.GetComponent<UITweener>();
		if (null != tw)
		{
			tw.callWhenFinished = string.Empty;
			tw.eventReceiver = null;
		}
		GCTools.playTweens(darkenerObject, 0, true);
		GCTools.playTweens(sceneCompleteObject, 0, true);
	}
	
	private void dismissSceneComplete()
	{
		GCTools.playTweens(sceneCompleteObject, 1, true);
	}
	
	private void bringInScore()
	{
		NGUITools.SetActive(sceneCompleteObject, false);
		GCTools.playTweens(scoreObject, 0, true);
	}
	
	private void bringInTimeBonus()
	{
		GCTools.playTweens(timeObject, 0, true);
	}
	
	private void countTimeBonus()
	{
		// Over 0.5 seconds the time label rolls up to the bonus while the total rolls from the
		// base score to base plus time.
		timeLabel.SetLabel(timeBonus, "#,##0", "+", string.Empty, 0.5f, true);
		scoreLabel.SetLabel(baseScore + timeBonus, "#,##0", string.Empty, string.Empty, 0.5f, true);
	}
	
	private void bringInSkillBonus()
	{
		GCTools.playTweens(skillObject, 0, true);
	}
	
	private void countSkillBonus()
	{
		skillLabel.SetLabel(skillBonus, "#,##0", "+", string.Empty, 0.5f, true);
		scoreLabel.SetLabel(baseScore + timeBonus + skillBonus, "#,##0", string.Empty, string.Empty, 0.5f, true);
	}
	
	//New star bringin' code
	private void bringInRankStars()
	{
		GCTools.playTweens(starsObject, 0, true);
	}
	
	/// <summary>
	/// Stars below the current Ranking are filled completely, one at a time through starFilled; at
	/// the current rank the star fills to the progress toward the next rank. Example: the stars
	/// start at index 1 and Ranking is now 3, so stars 1 and 2 fill fully and star 3 fills partly.
	/// </summary>
	private void fillRankStars()
	{
		if (null != currentPuzzle)
		{
			int realRank = currentPuzzle.Ranking;
			if (currentStarIndex < realRank)
			{
				//Fill the current star up all the way and play an emphasis effect
				RankStars[currentStarIndex].SetFill(1f);
			}
			else
			{
				float currentPercentage = currentPuzzle.GetNextRankUpPercentage(currentPuzzle.Score);
				if (currentPercentage > 0f)
				{
					//Need to tween-fill up the next star
					RankStars[currentStarIndex].SetFill(currentPercentage);
				}
				else
				{
					// With no progress left, a newly maxed puzzle fills star 4 at once; clearing
					// the flag stops later tallies from doing it again.
					if (currentPuzzle.IsNewlyMaxRank)
					{
						//This puzzle needs to handle multiple ranks at once
						RankStars[4].SetFill(1f);
						//Done. Won't retrigger
						currentPuzzle.IsNewlyMaxRank = false;
					}
					else
					{
						starFillComplete(null);
					}
				}
			}
		}
	}
	
	private void starFilled(HOBRankStar star)
	{
		++currentStarIndex;
		// Reaching MAX_HOB_RANK ends the sequence; otherwise the next star is filled.
		if (currentStarIndex >= Constants.MAX_HOB_RANK) //Max rank reached
		{
			starFillComplete(star);
		}
		else //Rinse and repeat
		{
			fillRankStars();
		}
	}
	
	private void starFillComplete(HOBRankStar star)
	{
		dismiss();
	}
	
	private void dismiss()
	{
		// The container tween plays first, then RankedPuzzle decides which complete window opens.
		containerTween.Play(true);

		if (null != currentPuzzle)
		{
			if (currentPuzzle.RankedPuzzle)
			{
				Gui_HOBRankedCompleteWindow rankedComplete = GuiManager.current.getGui("hob_ranked_complete") as Gui_HOBRankedCompleteWindow;
				rankedComplete.Open();
			}
			else
			{
				Gui_HOBUnrankedCompleteWindow unRankedComplete = GuiManager.current.getGui("hob_unranked_complete") as Gui_HOBUnrankedCompleteWindow;
				unRankedComplete.Open();				
			}
		}
	}
	
	//When counter either finishes or becomes interrupted, start the next function
	private void counterFinished(UIRollingCounter counter)
	{
		if (counter == timeLabel)
		{
			bringInSkillBonus();
		}
		else if (counter == skillLabel)
		{
			// When the puzzle is null, the tally stops after the skill bonus and no complete
			// window opens.
			if (null != currentPuzzle)
			{
				if (currentPuzzle.RankedPuzzle)
				{
					bringInRankStars();
				}
				else
				{
					dismiss();
				}
			}
		}
	}	
	
	/// <summary>
	/// Runs as the darkener's finish message set in Close; the script unpause, exclusivity release
	/// and congrats reset happen only when a puzzle was captured.
	/// </summary>
	private void disable()
	{
		//Only deactive and release focus when done with all tallies
		if (null != currentPuzzle)
		{
			Game.current.PauseScripts = false;
			Service.get<Service_Exclusivity>().drop(this);
			congratsSvc.Reset();
		}
		NGUITools.SetActive(gameObject, false);
		if (OnClose != null)
		{
			OnClose(this);
		}
	}
	
	#endregion
	
	#region Public methods
	public override void Open()
	{
		//If this puzzle isn't null and we're actually in the scene
		if ((null != currentPuzzle) && (Game.current.currentScene.name.Contains("rhog")))
		{
			NGUITools.SetActive(gameObject, true);
			//Do a quick reset for replays
			containerTween.Reset();
			// The base score counts each found item at combo level 1's base score, the skill bonus
			// is whatever Service_RHog.BaseScore adds on top of that, and the time bonus is the
			// rest of InstanceScore. Example: 100 per item and 20 items give 2000, a BaseScore of
			// 2600 gives 600 skill, and an InstanceScore of 3500 gives 900 time.
			baseScore = Constants.COMBO_LEVELS[1].BaseScore * Service.get<Service_RHog>().NumFoundItems;
			skillBonus = Service_RHog.BaseScore - baseScore;
			timeBonus = currentPuzzle.InstanceScore - baseScore - skillBonus;
			
			//Error catching
			if (baseScore <= 0f)
			{
                Debug.LogError("Puzzle baseScore is 0!\nComboLevel[1].BaseScore = " + Constants.COMBO_LEVELS[1].BaseScore + "\nTotalNumItems = " + Service.get<Service_RHog>().TotalNumItems);
			}
			
			//Initialize rolling counters with correct numbers
			scoreLabel.Init(baseScore, "#,##0", string.Empty, string.Empty, true);
			timeLabel.Init(0, "#,##0", string.Empty, string.Empty, true);
			skillLabel.Init(0, "#,##0", string.Empty, string.Empty, true);
			
			//Do ranking stars if it's a ranked puzzle
			if (currentPuzzle.RankedPuzzle)
			{
				//Original score before bonuses is used to determine ranking stars
				float currentPercentage = currentPuzzle.GetNextRankUpPercentage(currentPuzzle.Score - currentPuzzle.InstanceScore);
				int rank = currentPuzzle.Ranking + Mathf.FloorToInt(currentPercentage);
				
				// Negative progress floors to minus one, which moves the start one star back, and
				// the fraction wraps into the range 0 to 1. Example: -0.25 gives Ranking - 1 and 1
				// + (-0.25 % 1) = 0.75.
				if (currentPercentage < 0f)
				{
					//Weird case where score is maxed out before awarding bonus
					currentPercentage = 1f + (currentPercentage % 1f);
				}
				
				currentStarIndex = rank;
				
				// Indices 0 to 4 are read, so RankStars needs at least five entries.
				for (int i = 0; i < 5; ++i)
				{
					HOBRankStar star = RankStars[i];
					if (i == rank)
					{
						//In progress
						star.Initialize(currentPercentage);
					}
					else if (i < rank)
					{
						//Filled
						star.Initialize(1f);
					}
					else if (i > rank)
					{
						//Empty
						star.Initialize(0f);
					}
				}
			}
			
			backgroundParticle.Stop();
			
			// Hides the container's children so that each element shows only when its own tween
			// brings it in.
			NGUITools.SetActiveChildren(containerTween.gameObject, false);
			// The exclusivity and the script pause are held until disable runs.
			Service.get<Service_Exclusivity>().request(this);
			Game.current.PauseScripts = true;
			
			playSceneComplete();
		}
	}
	
	public override void Close()
	{
		// The darkener plays backwards with disable as its finish message, so deactivation and
		// release wait for the fade to end.
		backgroundParticle.Stop();
		NGUITools.SetActive(backgroundParticle.gameObject, false);
		UITweener tw = darkenerObject.GetComponent<UITweener>();
		if (null != tw)
		{
			tw.callWhenFinished = "disable";
			tw.eventReceiver = gameObject;
		}
		GCTools.playTweens(darkenerObject, 0, false);
	}
	
	public override void Enqueue(Dictionary<string, string> parameters)
	{
	}
	
	#endregion
	
	#region Event stuff
	
	void OnDestroy()
	{
		// Unsubscribes so that the congrats service stops calling into this window once it is
		// destroyed.
		congratsSvc.activated -= congratsSvc_activated;
		congratsSvc.deactivated -= congratsSvc_deactivated;
	}
	
	#endregion
}
