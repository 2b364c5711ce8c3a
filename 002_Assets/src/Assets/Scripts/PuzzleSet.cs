/*
 * Loads puzzle definitions from XML and tracks each puzzle's status, score and rank. PuzzleSet
 * builds its list once in its constructor through Puzzle.instantiatePuzzle, then looks puzzles up
 * by id for status, score and ranking queries and for saving or restoring statuses as id-to-int
 * maps. Inside a Puzzle, points from AddToScore build toward the next rank's requirement and roll
 * over into it through CheckRankIncrease, which also reports analytics and resets a per-rank
 * profile counter. Status moves from UNSTARTED through STARTED to COMPLETED, and complete runs a
 * global script and onCompletion on that transition.
 */
using System.Collections.Generic;
using UnityEngine;


public class Puzzle
{
    /// <summary>
    /// Holds the score needed to enter this rank, counted from what is left after the previous
    /// rank-up, and the drop string read for that level.
    /// </summary>
    public class Rank
    {
        private long score_required;

        private string droptable = string.Empty;

        public Rank(long score, string drop)
        {
            score_required = score;
            droptable = drop;
        }

        public long Score
        {
            get { return score_required; }
        }

        public string Drop
        {
            get { return droptable; }
        }
    }

    public enum Status
    {
        INVALID,
        UNSTARTED,
        STARTED,
        COMPLETED
    }

    /// <summary>
    /// Keyed by rank number; initFromXml adds a rank 0 entry when the XML lists no levels.
    /// </summary>
    public Dictionary<short, Rank> RankLevels = new Dictionary<short, Rank>();

    /// <summary>
    /// Maps each reward tier's value attribute to the text of that tier element.
    /// </summary>
    public Dictionary<string, string> RewardItems = new Dictionary<string, string>();

    private bool m_rankedPuzzle;

    public string id = string.Empty;
    public string type = string.Empty;
    public string goalText = string.Empty;
    public Status status = Status.UNSTARTED;
    public string globalScriptID = string.Empty;
    /// <summary>
    /// Fetched from the service registry as each Puzzle is constructed.
    /// </summary>
    public Service_GlobalScripting globalScripting = Service.get<Service_GlobalScripting>();
    public int priority = 0;
    public int DiamondCost = 5;

    public ushort basecoincost = 5;
    /// <summary>
    /// Static, so the payment method is shared by all puzzles.
    /// </summary>
    public static EPaymentMethod PaymentMethod = EPaymentMethod.COINS;

    public string ImageID = string.Empty;
    public string Name = string.Empty;
    public string Description = string.Empty;
    public string EntryScene = string.Empty;
    public string PublishID = string.Empty;

    public int PanSide = 0;

    /// <summary>
    /// Was ranked in xml
    /// </summary>
    public bool RankedPuzzle
    {
        get { return m_rankedPuzzle; }
    }

    ushort numreplays;
    public ushort NumReplays { get { return numreplays; } }

    /// <summary>
    /// Counts replays in a ushort, which wraps back to 0 after 65535 increments in the default
    /// unchecked context.
    /// </summary>
    public ushort IncrementNumReplays()
    {
        numreplays++;
        return numreplays;
    }

    public void ResetNumReplays()
    {
        numreplays = 0;
    }

    public enum EPaymentMethod
    {
        ENERGY,
        COINS
    }
    /// <summary>
    /// Waives the coin cost only for the rhog_crate_2 puzzle at rank 0 when the current profile
    /// does not hold basecoincost of currency; otherwise returns basecoincost.
    /// </summary>
    public ushort currentcoincost
    {
        get
        {
            if (id == "rhog_crate_2" && Ranking == 0 && !myProfileManager.currentProfile.HasNCurrency(basecoincost))
            {
                return 0;
            }
            return basecoincost;
        }
    }

    /// <summary>
    /// May have been rolled over to next rank
    /// </summary>
    long m_score = 0;
    /// <summary>
    /// reset on Replay()
    /// </summary>
    long m_instanceScore = 0;
    /// <summary>
    /// Total over all plays and ranks; rank-ups never subtract from it.
    /// </summary>
    long m_cumulativeScore = 0;

    /// <summary>
    /// High score achieved while at this rank
    /// </summary>
    long m_hiScore = 0;

    short m_ranking = 0;
    short m_startRank = 0;

    /// <summary>
    /// Raised when SetRanking moves the puzzle up to MAX_HOB_RANK from below; callers can clear it
    /// through IsNewlyMaxRank.
    /// </summary>
    bool m_IsNewlyMaxRank = false;

    public long Score
    {
        get { return m_score; }
    }

    public long InstanceScore
    {
        get { return m_instanceScore; }
    }

    public long CumulativeScore
    {
        get { return m_cumulativeScore; }
    }

    public long HiScore
    {
        get { return m_hiScore; }
    }

    public short Ranking
    {
        get { return m_ranking; }
    }

    public short StartRanking
    {
        get { return m_startRank; }
    }

    string m_iTunesConnectID = string.Empty;
    public string iTunesConnectID
    {
        get { return m_iTunesConnectID; }
    }

    public bool IsNewlyMaxRank
    {
        get { return m_IsNewlyMaxRank; }
        set { m_IsNewlyMaxRank = value; }
    }

    /// <summary>
    /// Returns a fraction, not a percentage: score divided by the next rank's requirement, so at
    /// rank 0 with rank 1 needing 1000, a score of 250 gives 0.25. Unranked puzzles and those at
    /// their highest listed rank give 0. The loop body returns on its first pass, and a current
    /// rank missing from RankLevels yields long.MaxValue as a float.
    /// </summary>
    public float GetNextRankUpPercentage(float score)
    {
        if (!RankedPuzzle)
        {
            return 0.0f;
        }

        long s = (long)score;

        for (short i = m_ranking; RankLevels.ContainsKey(i); i++)
        {
            // We have another rank, so score goes to the NEXT score, not the above
            if (RankLevels.ContainsKey((short)(i + 1)))
            {
                return s / (float)RankLevels[(short)(i + 1)].Score;
            }

            // We're at max rank
            return 0.0f;
        }

        // Shouldn't happen
        return long.MaxValue;
    }

    /// <summary>
    /// Values above MAX_HOB_RANK are ignored. Reaching MAX_HOB_RANK from below raises the newly-max
    /// flag, and any other accepted value, including MAX_HOB_RANK again, clears it.
    /// </summary>
    public void SetRanking(short r)
    {
        if (r == Constants.MAX_HOB_RANK && m_ranking < Constants.MAX_HOB_RANK)
        {
            m_IsNewlyMaxRank = true;
            m_ranking = Constants.MAX_HOB_RANK;
        }
        else if (r <= Constants.MAX_HOB_RANK)
        {
            m_IsNewlyMaxRank = false;
            m_ranking = r;
        }
    }

    /// <summary>
    /// All three scores grow together, but only m_score is reduced when a rank-up consumes points.
    /// </summary>
    public void AddToScore(long s)
    {
        m_score += s;
        m_instanceScore += s;
        m_cumulativeScore += s;

        CheckRankIncrease();
    }

    /// <summary>        
    /// Increases ranking if enough points.
    /// </summary>
    public bool CheckRankIncrease()
    {
        // Subtracts the next rank's requirement and recurses, so one large addition can pass
        // several ranks. For example, at rank 0 with rank 1 needing 100 and rank 2 needing 300, an
        // m_score of 450 becomes 350 at rank 1, then 50 at rank 2. Returns true if at least one
        // rank was gained.
        long tmpScore = m_score;
        if (RankLevels.ContainsKey((short)(Ranking + 1)) && tmpScore >= RankLevels[(short)(Ranking + 1)].Score)
        {
            tmpScore -= RankLevels[(short)(Ranking + 1)].Score;
            m_score = tmpScore;
            SetRanking((short)(m_ranking + 1));
            Analytics.AddDesignEvent(Analytics.BuildEventString("hobreward", Name, Ranking.ToString()));
            // Reads the plays counted at the rank just left, reports them with the rank-up, and
            // resets the count to 0 before the recursive check.
            int val = myProfileManager.currentProfile.getVar("hob_" + Name + "_thisRank");

            Analytics.AddDesignEvent(Analytics.BuildEventString("hobplays", Name, Ranking.ToString()), val);

            Service_Loot.LootResult result = new Service_Loot.LootResult();
            result.Currencies.Add("stars", new Service_Loot.LootResult.Currency(Service_Loot.LootResult.Currency.eCurrencyType.GRIND, 1));

            Analytics.HobRankUpEvent(this, result, val);

            myProfileManager.currentProfile.setVar("hob_" + Name + "_thisRank", 0);
            CheckRankIncrease();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Loading a saved score also runs the rank check, so rank-up analytics can fire here.
    /// </summary>
    public void InitializeScore(long s) { m_score = s; CheckRankIncrease(); }
    public void InitializeCumulativeScore(long s) { m_cumulativeScore = s; }

    /// <summary>
    /// Records the rank at the start of a play so StartRanking can be compared with Ranking
    /// afterwards, and restarts the per-play score at 0.
    /// </summary>
    public void Replay()
    {
        m_startRank = m_ranking;
        m_instanceScore = 0;
    }

    /// <summary>
    /// Numeric attributes go through GCTools.stringToInt, and pan_side defaults to "0" when it is
    /// missing.
    /// </summary>
    public virtual void initFromXml(GCXmlNode node)
    {
        id = node.getAttribute("id");
        type = node.getAttribute("type");
        goalText = Localization.Localize(node.getAttribute("task_text"));
        globalScriptID = node.getAttribute("global_script");
        priority = GCTools.stringToInt(node.getAttribute("priority"));
        basecoincost = (ushort)GCTools.stringToInt(node.getAttribute("coincost"));
        DiamondCost = GCTools.stringToInt(node.getAttribute("diamondcost"));
        m_rankedPuzzle = GCTools.stringToBool(node.getAttribute("rankedpuzzle"), false);

        ImageID = node.getAttribute("image");
        Name = node.getAttribute("name");
        Description = node.getAttribute("desc");
        EntryScene = node.getAttribute("entry_scene");
        PanSide = GCTools.stringToInt(node.getAttribute("pan_side", "0"));

        foreach (GCXmlNode list in node.getChildren("list"))
        {
            if (list.getAttribute("type") == "rank_levels")
            {
                foreach (GCXmlNode level in list.getChildren("level"))
                {
                    // Each level needs id and drop children. The score comes from
                    // total_score_required when present, otherwise from Constants.RANK_LEVELS for
                    // that level, otherwise it stays 0. A repeated level id makes RankLevels.Add
                    // throw.
                    short lvl = (short)GCTools.stringToInt(level.getChild("id").getAttribute("value"));
                    long score = 0;
                    if (level.hasChild("total_score_required"))
                    {
                        score = GCTools.stringToInt(level.getChild("total_score_required").getAttribute("value"));
                    }
                    else if (Constants.RANK_LEVELS.ContainsKey(lvl))
                    {
                        score = Constants.RANK_LEVELS[lvl];
                    }

                    string dropstring = level.getChild("drop").getAttribute("value");

                    RankLevels.Add(lvl, new Rank(score, dropstring));
                }
            }

            if (list.getAttribute("type") == "rewards")
            {
                foreach (GCXmlNode reward in list.getChildren("tier"))
                {
                    RewardItems.Add(reward.getAttribute("value"), reward.text);
                }
            }
        }

        // Guarantees rank 0 exists, so lookups that start at the initial rank of 0 find an entry.
        if (RankLevels.Count == 0)
        {
            RankLevels.Add(0, new Rank(0, node.getAttribute("drop")));
        }
        if (node.getChildSafe("publish_link_id") != null)
        {
            PublishID = node.getChild("publish_link_id").getAttribute("value", string.Empty);
        }

        // Only ranked puzzles read iTunesConnectID; the rest keep an empty string.
        if (m_rankedPuzzle)
        {
            m_iTunesConnectID = node.getAttribute("iTunesConnectID");
        }
    }

    /// <summary>
    /// Resets only the status; scores, rank and replay count stay as they are.
    /// </summary>
    public void Reset()
    {
        status = Status.UNSTARTED;

    }

    public virtual void begin()
    {
        beginWithoutSave();
    }


    public virtual void beginWithoutSave()
    {
        status = Status.STARTED;
    }

    /// <summary>
    /// Because of the status check, repeated calls run the global script and raise onCompletion
    /// only on the first transition to COMPLETED.
    /// </summary>
    public virtual void complete()
    {
        if (status != Status.COMPLETED)
        {
            status = Status.COMPLETED;

            if (globalScriptID != string.Empty)
            {
                globalScripting.runScript(globalScriptID);
            }

            if (null != onCompletion)
                onCompletion();
        }
    }
    //completed is used by the end sinario it is raised when a puzzle is completed
    public VoidEvent onCompletion;

    /// <summary>
    /// Builds a base Puzzle whatever the type attribute holds.
    /// </summary>
    public static Puzzle instantiatePuzzle(GCXmlNode node)
    {
        Puzzle p = new Puzzle();
        p.initFromXml(node);
        return p;
    }

    public virtual void getRawData(ref WidgetData dataList)
    {
        dataList.Enqueue((int)status);
    }

    /// <summary>
    /// Adds this puzzle's id with its status as an int; an id already in the map makes Add throw.
    /// </summary>
    public virtual void getRawData(ref Dictionary<string, int> dataList)
    {
        dataList.Add(id, (int)status);
    }

    public virtual void applyRawData(ref WidgetData dataList)
    {
        status = (Status)dataList.Dequeue();
    }

    public virtual void applyStatus(Status s)
    {
        status = s;
    }

    /// <summary>
    /// Requires id to be a key in the map; PuzzleSet checks ContainsKey before calling.
    /// </summary>
    public virtual void applyRawData(ref Dictionary<string, int> dataList)
    {
        status = (Status)dataList[id];
    }

    protected bool hasRewardScreen = false;
}

public class PuzzleSet
{
    public List<Puzzle> puzzles = new List<Puzzle>();

    /// <summary>
    /// Loads every puzzle element from data/xml/puzzles in file order; if the file fails to open,
    /// the error is logged and the set stays empty.
    /// </summary>
    public PuzzleSet()
    {
        XmlFile xmlDoc = new XmlFile("data/xml/puzzles");
        if (xmlDoc.status)
        {
            foreach (GCXmlNode puzzle in xmlDoc.root.getChildren("puzzle"))
            {
                Puzzle p = Puzzle.instantiatePuzzle(puzzle);
                puzzles.Add(p);
            }
        }
        else
        {
            Debug.Log("Error opening puzzles.xml");
        }
    }

    public List<Puzzle> getAllActive()
    {
        // Sorts the shared list in place by descending priority, which also changes the order that
        // getActivePuzzle and the raw-data methods walk afterwards.
        puzzles.Sort(new PuzzlePriorityComparer()); // sort collection

        List<Puzzle> actives = new List<Puzzle>();
        foreach (Puzzle p in puzzles)
        {
            if (p.status == Puzzle.Status.STARTED)
            {
                actives.Add(p);
            }
        }
        return actives;
    }

    public Puzzle getByName(string id)
    {
        // This can get called with the full ugly URL path, so we'll clean that off
        id = id.Substring(id.LastIndexOf("/") + 1);
        if (id.Contains("scene_"))
            id = id.Substring(6);

        foreach (Puzzle puzzle in puzzles)
        {
            if (puzzle.id == id)
            {
                return puzzle;
            }
        }
        // No puzzle matched: logs the cleaned id and returns null, which the callers below turn
        // into INVALID, 0 or -1.
        Debug.Log("Couldn't find puzzle \"" + id + "\".");
        return null;
    }

    public Puzzle.Status getStatus(string id)
    {
        Puzzle p = getByName(id);
        Puzzle.Status stat = Puzzle.Status.INVALID;
        if (p != null)
        {
            stat = p.status;
        }
        return stat;
    }

    public long getInstanceScore(string id)
    {
        Puzzle curPuzzle = getByName(id);
        if (curPuzzle == null)
        {
            return 0;
        }
        return curPuzzle.InstanceScore;
    }

    public void addToScore(string id, long s)
    {
        Puzzle curPuzzle = getByName(id);
        if (curPuzzle != null)
            curPuzzle.AddToScore(s);
    }

    /// <summary>
    /// Returns -1 when the id matches no puzzle, otherwise the rank clamped to 0..6.
    /// </summary>
    public short getRanking(string id)
    {
        Puzzle curPuzzle = getByName(id);
        if (curPuzzle == null)
        {
            return -1;
        }
        short s = curPuzzle.Ranking;
        if (s < 0)
        {
            return 0;
        }
        if (s > 6)
        {
            return 6;
        }
        return s;
    }

    /// <summary>
    /// Uses the first STARTED puzzle in list order, treats no active puzzle as rank 0, and clamps
    /// the result to 0..6.
    /// </summary>
    public short getRanking()
    {
        Puzzle curPuzzle = getActivePuzzle();

        short s = (curPuzzle == null ? (short)0 : curPuzzle.Ranking);
        if (s < 0)
        {
            return 0;
        }
        if (s > 6)
        {
            return 6;
        }
        return s;
    }


    internal Puzzle getActivePuzzle()
    {
        foreach (Puzzle nextPuzzle in puzzles)
        {
            if (nextPuzzle.status == Puzzle.Status.STARTED)
            {
                return nextPuzzle;
            }
        }
        return null;
    }

    public void getRawData(ref WidgetData dataList)
    {
        for (int i = 0; i < puzzles.Count; i++)
        {
            puzzles[i].getRawData(ref dataList);
        }
    }

    public void getRawData(ref Dictionary<string, int> dataList)
    {
        foreach(Puzzle p in puzzles)
        {
            p.getRawData(ref dataList);
        }
    }

    public void applyRawData(ref WidgetData dataList)
    {
        for (int i = 0; i < puzzles.Count; i++)
        {
            puzzles[i].applyRawData(ref dataList);
        }
    }

    /// <summary>
    /// Puzzles whose id is missing from the map keep their current status.
    /// </summary>
    public void applyRawData(ref Dictionary<string, int> dataList)
    {
        if (puzzles.Count > 0)
        {
            foreach (Puzzle p in puzzles)
            {
                if (dataList.ContainsKey(p.id))
                {
                    p.applyRawData(ref dataList);
                }
            }
        }
    }
}

/// <summary>
/// Orders higher priority first and treats equal priorities as 0; List.Sort is unstable, so equal
/// puzzles may swap places.
/// </summary>
public class PuzzlePriorityComparer : IComparer<Puzzle>
{
    public PuzzlePriorityComparer() { }
    public int Compare(Puzzle a, Puzzle b)
    {
        if (a.priority < b.priority)
            return 1;
        if (a.priority > b.priority)
            return -1;

        return 0;
    }
}
