/*
 * Tracks one hidden-object round. setRHogItems loads the targets, filling the "rhog_bar" GUI
 * labels in order and queuing the rest as a backlog; setItemFound and addFoundItem record finds,
 * move backlog entries onto freed labels and fire the list and item events. A time-decaying combo
 * level from Constants.COMBO_LEVELS, computed by getCurrentComboMeter, drives scoring in
 * updateRHogScore and is lowered by processMisclick, all sharing lastClick, comboMeter and the
 * static basescore. currentItems starts null, so setRHogItems must run before validate,
 * setItemFound or the hint methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class Service_RHog : Service
{
	/// <summary>
	/// onListUpdated fires after each find changes the lists; onListUpdatedFast fires only from
	/// setFoundItems.
	/// </summary>
	public VoidEvent onListUpdated;
	public VoidEvent onListUpdatedFast;
	public delegate void ItemHandler(object item);
	public ItemHandler  onItemFound;
	/// <summary>
	/// One entry per scored find or counted misclick: counter is its index, ticks the time since
	/// the previous click, and hit is false for a miss.
	/// </summary>
	private class ClickRecord
        {
            public long ticks;
            public int counter;
            public bool hit = true;
            public ClickRecord(int c, long t, bool h)
                {
                    counter = c;
                    ticks = t;
                    hit = h;
                }
        }
	
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();
	
	public static string lastPuzzleInstance = string.Empty; // Used in multispot to give points for last hob
	/// <summary>
	/// Ids are appended by setRHogItems and cleared only by forgetAll, so otherwise they accumulate
	/// across rounds.
	/// </summary>
	public List<string> items= new List<string>();
	public List<object> foundItems=new List<object>();
	public int NumFoundItems { get { return foundItems.Count; } }
	/// <summary>
	/// Holds the items currently shown on labels, plus backlog entries promoted into them. Found
	/// entries are not removed; getCurrentUnfoundItems filters them out.
	/// </summary>
	public List<object> currentItems = null;
	private string currentPuzzleInstance = string.Empty;
	public List<object> backlogItems = null;
	private List<ClickRecord> newclickRecords = new List<ClickRecord>();
	private int comboMeter;
	private DateTime lastClick = DateTime.Now;
	private RHItem lastHintUsed;
	private RHItem currentHint;
	public int NumItemsToFind { get { return totalnumitems; } }

	public void ResetCurrentHint()
	{
		currentHint = null;
		lastTimeFound = Time.time;
	}



	/// <summary>
	/// Static running total of each find's combo-level BaseScore, reset to zero by setRHogItems.
	/// </summary>
	private static int basescore = 0;

	private bool _comboBoostActive = false;
	/// <summary>
	/// Turning the boost on resets lastClick, so the combo timer restarts from the moment of
	/// activation.
	/// </summary>
	public bool ComboBoostActive {  get { return _comboBoostActive; } set { 
		if(value) lastClick = DateTime.Now; 
		_comboBoostActive=value; 
	} }

	private TimeSpan PauseTime = new TimeSpan();
	private bool m_paused = false;
	/// <summary>
	/// Pausing stores the time elapsed since lastClick. While paused, getCurrentComboMeter pins
	/// lastClick to now minus this value, so the combo stops decaying; unpausing leaves lastClick
	/// as it was last pinned.
	/// </summary>
	public bool Paused { get {return m_paused;} 
		set {	if(value)
			   {
				PauseTime = DateTime.Now.Subtract(lastClick);
			   }
			  m_paused = value;
			}
	}
	private float lastTimeFound = 0;
	/// <summary>
	/// Stage one shows after 15 s without a find or reset, stage two after 30 s; both stay false
	/// while an exclusivity holder is current.
	/// </summary>
	public bool ShowHintStageOne { get {
		return (Time.time - lastTimeFound) > 15.0f && (exclusivity.getCurrent() == null ); }
	}
	public bool ShowHintStageTwo { get {
		return (Time.time - lastTimeFound) > 30.0f && (exclusivity.getCurrent() == null); }
	}

	private bool hint_tutorial_shown = false;
	private bool showedhintthishob = false;
	private int totalnumitems = 0;
	
	public bool HintWasUsed = false;

	/// <summary>
	/// Returns true at most once until setItemFound or setRHogItems clears the shown flag, and
	/// returns false when nothing is left to find.
	/// </summary>
	public bool ShowHintTutorial()
	{
		if(hint_tutorial_shown) return false; // Already shown
		if(NumItemsToFind==0)return false; // Bail if Hob done
		showedhintthishob=true;
		hint_tutorial_shown=true;
		// Gather the targeted Items
		string string_of_items = string.Empty;
		foreach(var o in currentItems)
		{
			if( o is RHItem )
			{
				if(foundItems.Contains(o)) continue;
				if(string_of_items != string.Empty) string_of_items +=",";
				string_of_items += (o as RHItem).name;
			}
		}
		return true;
	}

	public bool ShowedHintThisHob { get { return showedhintthishob; } }

   	public int NumClicks { get { return newclickRecords.Count; } }
    /// <summary>
    /// Sum of the intervals in all click records, in 100-nanosecond ticks.
    /// </summary>
    public long TimeInTicks
    {
        get
        {
            long time = 0;
            foreach (ClickRecord clickRecord in newclickRecords)
            {
                time += clickRecord.ticks;
            }
            return time;
        }
    }

    public static int BaseScore
    {
        get { return basescore; }
    }

    public int TotalNumItems { get { return totalnumitems; } }

    internal void setFoundItems(List<object> foundItems) {
        // Copies the list so later changes to the caller's list don't alter it, then fires only
        // the fast event.
        this.foundItems = new List<object>(foundItems);
        if (onListUpdatedFast != null) onListUpdatedFast();
    }
    /// <summary>
    /// Resets per-round state but keeps foundItems and appends to items. totalnumitems counts a
    /// loose item as one and a stack as its item count, so two items and a three-item stack give 5.
    /// The first registeredLabels.Count entries go into currentItems and onto labels; with four
    /// labels and six entries, two go to the backlog.
    /// </summary>
    internal void setRHogItems(List<object> currentItems, string id) {
        lastPuzzleInstance = currentPuzzleInstance = id;
        this.currentItems = new List<object>();
        backlogItems = new List<object>();
        newclickRecords.Clear();
        lastTimeFound = Time.time;
        hint_tutorial_shown = false;
        showedhintthishob = false;
   
        comboMeter = 0;
        basescore = 0;
        lastClick = DateTime.Now;
        int i = 0;
        totalnumitems = 0;
		string string_of_items = string.Empty;
        foreach (object rHogItem in currentItems)
        {
            if(string_of_items != string.Empty) string_of_items +=",";
            if (rHogItem is RHItem)
            {
                items.Add(((RHItem)rHogItem).id);
                totalnumitems++;
				string_of_items+=(rHogItem as RHItem).id;
            }
            else if (rHogItem is RHStack)
            {
                items.Add(((RHStack)rHogItem).id);
                totalnumitems += ((RHStack)rHogItem).items.Count;
            }
            
            Gui_RHogBar gui = (GuiManager.current.getGui("rhog_bar") as Gui_RHogBar);
            if (i < gui.registeredLabels.Count)
            {
                this.currentItems.Add(rHogItem);
                gui.registeredLabels[i].setItem(rHogItem);
                i++;
            }
            else
            {
                backlogItems.Add(rHogItem);
            }
        }
    }

    /// <summary>
    /// True for a current entry itself or for an RHItem inside a current stack; backlog entries
    /// stay invalid until promoted.
    /// </summary>
    public bool validate(object item) {
        if (item == null) {
            Debug.Log("Service_RHog unable to validate a null item!");
            return false;
        }
        if (currentItems == null) {
            Debug.Log("Service_RHog currentItems is null!");
            return false;
        }
        if (currentItems.Contains(item)) return true;
        if (item is RHItem) {
            foreach (object stack in currentItems) {
                if (stack is RHStack && ((RHStack) stack).items.Contains((RHItem) item)) {
                    return true;
                }
            }
        }
        return false;
    }

	public void SetComplete()
	{
		// Backlog entries are marked found and announced first. The backlog is then cleared, so
		// addFoundItem, called in the loop below, cannot append to currentItems while it is being
		// enumerated.
		if (backlogItems != null && backlogItems.Count > 0)
        {
            foreach (object rHogItem in backlogItems)
            {
                foundItems.Add(rHogItem);
                if(onItemFound!=null) onItemFound(rHogItem);
            }
            backlogItems.Clear();
        }
        totalnumitems=0;
		if (currentItems != null && currentItems.Count > 0) 
        {
            foreach (object rHogItem in currentItems) 
            {
                // Every item of a stack is marked found without scoring, and the stack is recorded
                // once getToFindCount reaches zero. Loose items go through setItemFound, which
                // scores each one, plays its sound and decrements totalnumitems from the zero set
                // above.
                if( rHogItem is RHStack )
                {
                	RHStack rhs = (RHStack)rHogItem;
                   	foreach(RHItem i in rhs.items)
                   	{
                   		if (!rhs.foundItems.Contains(i)) rhs.foundItems.Add(i);
                   	}
                    if (rhs.getToFindCount() == 0) 
                    {
                        addFoundItem(rhs);
                    }
                    if(onListUpdated!=null) onListUpdated();
                } 
                else if( rHogItem is RHItem ) 
                {
                    setItemFound((RHItem)rHogItem);
                }
            }
            Debug.Log("RHOG Skipped!");
        }
        else
        {
            UnityEngine.Debug.Log("No RHOG currently active.");
        }
	}

    /// <summary>
    /// Reads the decayed combo level and records a hit with the time since lastClick. It stores the
    /// next level up, adds the decayed level's BaseScore to basescore and the time-inclusive bonus
    /// to the puzzle score, then restarts the timer.
    /// </summary>
    private void updateRHogScore(RHItem rHogItem)
    {
        float percentage = 0f;
        int combo = 0;
        int bonus = 0;
        getCurrentComboMeter(ref percentage, ref combo, ref bonus);
        DateTime now = DateTime.Now;
        long ticks = now.Ticks - lastClick.Ticks;
        newclickRecords.Add(new ClickRecord(newclickRecords.Count, ticks, true));

        comboMeter = combo + 1;

        basescore += Constants.COMBO_LEVELS[combo].BaseScore;

        // this score is the comboScore that you acquire on Finding an item
        myProfileManager.currentProfile.puzzles.addToScore(currentPuzzleInstance, bonus);
        lastClick = now;
    }

    /// <summary>
    /// Gets the score.... the actual score!, this is the score with bonuses!
    /// </summary>
    public long getRHogScore() 
    {
    	return myProfileManager.currentProfile.puzzles.getInstanceScore(currentPuzzleInstance);
    }

    /// <summary>
    /// generates the combometer based on the current timer from lastclick until the base time for each click, multiplied by a multiplier
    /// </summary>
    /// <param name="percentage"></param>
    /// <param name="combo"></param>
    /// <param name="bonus"></param>
    public void getCurrentComboMeter(ref float percentage, ref int combo, ref int bonus) 
	{	
		combo = comboMeter;
		bonus = 0;
		percentage = 1;
		DateTime now = DateTime.Now;	
		// While paused, lastClick is pinned so the elapsed time stays at PauseTime on every call.
		if (Paused)
		{
			lastClick = now.Subtract(PauseTime);

		}
		// DateTime ticks are 100 ns, so dividing by ten million gives seconds.
		float timePassedInSeconds = (now.Ticks - lastClick.Ticks) / 10000000.0f;
		// The stored level is clamped to at least 1 and at most COMBO_LEVELS.Count before
		// indexing.
		if (combo > Constants.COMBO_LEVELS.Count) combo = Constants.COMBO_LEVELS.Count;
		if (combo < 1) combo = 1;
		float tm = 1;
		// Lighting boost!!
        if (ComboBoostActive)
        {
            // The boost multiplies every level's timer by 2.5, so the combo decays more slowly.
            tm = 2.5f;
        }
        float curTime = Constants.COMBO_LEVELS[combo].Timer * tm;

		// Each full timer of the current level that has elapsed drops one level, stopping at 1. If
		// level 3 had a 2 s timer and level 2 a 4 s timer, 5 s elapsed leaves level 2 with 1 s
		// left, giving its BaseScore plus 1000 and a percentage of 0.25.
		while (timePassedInSeconds > curTime)
        {
            timePassedInSeconds -= curTime;
            combo = combo - 1;
            if (combo <= 1)
            {
                combo = 1; 
                break;
            }
            curTime = Constants.COMBO_LEVELS[combo].Timer * tm;
        }

		bonus = Constants.COMBO_LEVELS[combo].BaseScore;

			if (combo > 1)
			{
				float timeLeft = curTime-timePassedInSeconds;
				bonus += (int)Mathf.Ceil(timeLeft * 1000f);
				percentage =timeLeft/ curTime;
			} else {
				percentage = 0;
			}
    }



    /// <summary>
    /// Ignored while a hint was just used or the boost is on. Otherwise the decayed level drops one
    /// more (never below 1), a miss is recorded and the combo timer restarts.
    /// </summary>
    public void processMisclick()
    {
		if (!HintWasUsed && ! ComboBoostActive)
		{
			float percentage = 0f;
			int combo = 0;
			int bonus = 0;
			getCurrentComboMeter(ref percentage, ref combo, ref bonus);
			comboMeter = combo;
			if (comboMeter > 1) {
				comboMeter--;
			}
			DateTime now = DateTime.Now;
			long ticks = now.Ticks - lastClick.Ticks;
			
			newclickRecords.Add(new ClickRecord(newclickRecords.Count, ticks, false));
			
			lastClick = now;
		}
	}

	internal void setItemFound(RHItem rHogItem)
	{
		// Clearing the sticky hint lets getHintableItem pick a new item next time.
		if (currentHint == rHogItem) currentHint = null;
		// Audio
		AudioClip comboClp = SoundsManager.requestAudioClip("ui_combo_collect");
		AudioClip itemclp = SoundsManager.requestAudioClip("ui_item_found");
		if (ComboBoostActive) Service_Sound.play(comboClp, SoundType.EFFECT);
		else Service_Sound.play(itemclp, SoundType.EFFECT);

		updateRHogScore (rHogItem);
		totalnumitems--;
		// Hint handling
		lastTimeFound = Time.time;
		hint_tutorial_shown=false;
        // A found item on a label is recorded directly. Otherwise, the first current stack holding
        // it adds it to its own foundItems, and the stack itself counts as found only when none of
        // its items are left.
        if (currentItems.Contains(rHogItem))
        {
            addFoundItem(rHogItem);
			if(onListUpdated!=null) onListUpdated();
		} else 
        {
			foreach (object o in currentItems) 
			{
				if (o is RHStack && ((RHStack) o).items.Contains(rHogItem)) 
				{
					RHStack rHogStack = (RHStack)o;
					rHogStack.foundItems.Add(rHogItem);
                    if (rHogStack.getToFindCount() == 0)
                    {
                        addFoundItem(rHogStack);
                    }
					if(onListUpdated!=null) onListUpdated();
					break;
				}
			}
		}
        // Reset after each find so the next misclick counts against the combo again.
        HintWasUsed = false;
	}

    /// <summary>
    /// Records the object and notifies listeners. For each label showing it as item or next item,
    /// the front backlog entry moves into currentItems and onto that label; with an empty backlog,
    /// the label is left as is.
    /// </summary>
    private void addFoundItem(object rHogItem)
    {
        foundItems.Add(rHogItem);
        if (onItemFound != null) {
            onItemFound(rHogItem);
        }
        Gui_RHogBar gui = (GuiManager.current.getGui("rhog_bar") as Gui_RHogBar);
        foreach (UIRHogLabel label in gui.registeredLabels) {
            if (label.item == rHogItem || label.nextItem == rHogItem) {
                if (backlogItems.Count > 0) {
                    label.setNextItem(backlogItems[0]);
                    currentItems.Add(backlogItems[0]);
                    backlogItems.Remove(backlogItems[0]);
                }
            }
        }
    }

    internal bool checkItemFound(object item)
    {
        if (foundItems.Contains(item))
        {
            return true;
        }
        return false;
    }
    internal bool checkPuzzleActive(string puzzleID)
    {
        Puzzle.Status ps = myProfileManager.currentProfile.getPuzzleStatus(puzzleID);
        if(ps == Puzzle.Status.STARTED) 
            {
                return true;
            }
        return false;
    }

    internal string getNamePuzzleActive()
    {
        Puzzle puzz = myProfileManager.currentProfile.puzzles.getActivePuzzle();
        return puzz == null ? String.Empty: puzz.id;
    }

    /// <summary>
    /// Copies currentItems and removes one occurrence per found entry, leaving the items and stacks
    /// still to do.
    /// </summary>
    public List<object> getCurrentUnfoundItems() {
        List<object> unfound = new List<object>(currentItems);
        foreach (object item in foundItems) {
            unfound.Remove(item);
        }
        return unfound;
    }

    /// <summary>
    /// Picks a random unfound current entry, descending into a random unfound item for a stack, and
    /// returns its location plus half its size. Logs and returns null when nothing is left.
    /// </summary>
    internal Point2D getHintable()
    {
        List<object> unfound = getCurrentUnfoundItems();
        if (unfound.Count > 0)
        {
            object item;
            int randIndex = GCTools.getRandomInt(0, unfound.Count - 1);
            item = unfound[randIndex];
            if (item is RHItem) {
                RHItem itemToFind = (RHItem) item;
                return itemToFind.location + itemToFind.size / 2;
            } else if (item is RHStack) {
                RHStack stack = (RHStack) item;
                List<RHItem> subItemsToFind = stack.getNonFoundItems();
                randIndex = GCTools.getRandomInt(0, subItemsToFind.Count - 1);
                RHItem itemToFind = subItemsToFind[randIndex];
                return itemToFind.location + itemToFind.size / 2;
            }
            
        }
        Debug.LogError("Failed to find hint for RHog");
        return null;
    }

    /// <summary>
    /// Returns currentHint while it is set. Otherwise, candidates are unfound entries shown as a
    /// label's item; up to 16 random draws try to avoid lastHintUsed, and if every draw hits it,
    /// lastHintUsed is returned without becoming currentHint.
    /// </summary>
    internal RHItem getHintableItem() {
        if (currentHint != null) return currentHint;
        List<object> pseudo_current = new List<object>();
        List<object> unfound = getCurrentUnfoundItems();
        Gui_RHogBar gui = (GuiManager.current.getGui("rhog_bar") as Gui_RHogBar);
        foreach(UIRHogLabel label in gui.registeredLabels)
        {
            foreach(object o in unfound)
            {
                if(label.item == o) {
                    pseudo_current.Add(o);
                    break;
                }
            }
        }

        unfound.Clear();
        if (pseudo_current.Count > 0)
        {
            object item;
            
            for(int i = 0 ; i < 16 ; i++) // 16 Tries
            {
                int randIndex = GCTools.getRandomInt(0, pseudo_current.Count - 1);
                item = pseudo_current[randIndex];
                if (item is RHItem) {
                    if((RHItem)item != lastHintUsed) {
                        currentHint = lastHintUsed = (RHItem)item;
                        return (RHItem)item;
                    }
                } else if (item is RHStack) {
                    RHStack stack = (RHStack) item;
                    List<RHItem> subItemsToFind = stack.getNonFoundItems();
                    randIndex = GCTools.getRandomInt(0, subItemsToFind.Count - 1);
                    if(subItemsToFind[randIndex] != lastHintUsed)
                    {
                        currentHint = lastHintUsed = subItemsToFind[randIndex];
                        return subItemsToFind[randIndex];
                    }
                }
            }
            return lastHintUsed;
        }

        Debug.LogError("Failed to find hint for RHog");
        return null;
    }
    /// <summary>
    /// Clears the found, current and id lists; the backlog and score state are left untouched.
    /// </summary>
    internal void forgetAll() {
        foundItems.Clear();
        currentItems.Clear();
        items.Clear();
    }
}
