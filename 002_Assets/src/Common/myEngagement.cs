/*
 * Holds item and friend models built from XML and JSON, plus a service that tracks whether the
 * inventory panel is open. StoreData wraps an item's child nodes and answers store lookups and
 * price lists. InventoryItem reads its settings, gift levels and an optional Powerup instance from
 * one node, and uses StoreData for costs. NeighbourItem is filled from arguments or a JSON
 * dictionary; once it has an image URL, it starts a coroutine on myLevelManager.instance that
 * fetches the profile picture in two requests. Static timer dictionaries, keyed by publish ID or
 * friend ID, are shared by all instances and compared with Main.ServerTimestamp to limit repeat
 * wall posts, gifts and asks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Every lookup scans the node list in order; store lookups take the first node named "store" whose
/// id attribute equals the given id.
/// </summary>
public class StoreData {

    /// <summary>
    /// Matched by name against the type attribute of "list" nodes in getPurchaseCosts and against
    /// default_purchase_type in InventoryItem, with NONE or PURCHASE_PREMIUM passed as the
    /// fallback.
    /// </summary>
    public enum CurrencyType {
		PURCHASE_PREMIUM,   // This item is worth a certain "premium" amount - for an amount of money
		PURCHASE_RESOURCES, // This item is worth a certain "resource" amount - for an amount of resources.
        GIFT_LEVEL,
        NONE
    };
 
	private List<GCXmlNode> nodes;
	
	/// <summary>
	/// Stores the reference to the given list, so later changes to that list show up in every
	/// lookup.
	/// </summary>
	public StoreData( List<GCXmlNode> data ) {
		nodes = data;
	}
    
    public bool containsStore( string storeID )
    {
        foreach ( GCXmlNode n in nodes )
        {
            if ( n.name == "store" && n.getAttribute("id") == storeID )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the tab attribute of the first matching store node, or an empty string when no store
    /// has that id.
    /// </summary>
    public string getTabID( string storeID )
    {
        foreach ( GCXmlNode n in nodes )
        {
            if ( n.name == "store" && n.getAttribute("id") == storeID )
            {
                return n.getAttribute("tab");
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// A matching store without a template attribute is skipped rather than ending the search, so a
    /// later node with the same id can still supply one; the default name is used when none does.
    /// </summary>
    public string getStoreTemplate( string storeID )
    {
        foreach ( GCXmlNode n in nodes )
        {
            if ( n.name == "store" && n.getAttribute("id") == storeID && n.hasAttribute("template") )
            {
                return n.getAttribute("template");
            }
        }
        return "shop_item_template";
    }
    
	/// <summary>
	/// Collects value-to-quantity pairs from the children of every "list" node whose type resolves
	/// to the requested currency, merging several lists when more than one matches. Example: a
	/// PURCHASE_PREMIUM list with a child value="cash" quantity="50" yields {cash: 50}. A list
	/// without a type counts as NONE, and a child without a quantity counts as 0.
	/// </summary>
	public Dictionary<string, int> getPurchaseCosts( CurrencyType currency ) {
		Dictionary<string, int> purchaseList = new Dictionary<string, int>();

		foreach( GCXmlNode node in nodes ) {
            if ( node.name == "list" && GCTools.stringTo( node.getAttribute( "type", "NONE" ), CurrencyType.NONE ) == currency )
			{
				foreach( GCXmlNode child in node.getChildren() )
				{
					// Dictionary.Add throws if the same value name appears twice across the
					// matched lists.
					purchaseList.Add( child.getAttribute("value"), GCTools.stringToInt( child.getAttribute("quantity", "0") ) );
				}
			}
		}

		return purchaseList;
	}

    /// <summary>
    /// Returns the var attribute of the first store node with the given id, or an empty string when
    /// there is none.
    /// </summary>
    public string GetLockedVar(string storeID)
    {
        foreach (GCXmlNode n in nodes)
        {
            if (n.name == "store" && n.getAttribute("id") == storeID)
            {
                return n.getAttribute("var");
            }
        }
        return string.Empty;
    }

}

/// <summary>
/// One inventory entry built from an item definition node: display images, use counts, purchase and
/// gifting settings, and an optional Powerup instance that carries the use effects.
/// </summary>
public class InventoryItem  
{
    /// <summary>
    /// Shared by all items and keyed by PublishID; each value is the recorded ask time that
    /// CanAskToWall, AskToWallTimer and TimeToWallPost compare against the server time.
    /// </summary>
    public static Dictionary<string, System.DateTime> AskToWallTimers = new Dictionary<string, System.DateTime>();

    private static InventoryItem m_selectedGift = null;	

    public ItemStatus Status
    {
        get { return m_status; }
        set
        {
            if (m_status != value)
            {
                m_status = value;
            }
        }
    }
    private ItemStatus m_status;
    public string objectiveName;

    public string name = string.Empty;
    private string imageNormID = string.Empty;
    private string imageHideID = string.Empty;
    private string imageGlowID = string.Empty;
    private int m_quantity = 1;
    private int m_maxQuantity;
    public string cacheID;
    private string inventoryTab = string.Empty;
    public ItemUsage usage = ItemUsage.DRAG;
    private bool purchasable;
    private StoreData.CurrencyType default_purchase_type;
    private bool giftable;
    private bool askToWall;
    private string publishID;
    private string m_tooltip;

    private StoreData storeData;

    private ItemType itemType;
    private ItemType analyticsType;

    private Powerup itemClass;
	
	public int UnlockLevel = 0;

    /// <summary>
    /// Key is the level from the value attribute and value is the count from quantity; filled only
    /// from "gift_level" lists in the constructor.
    /// </summary>
    private Dictionary<int, int> giftlevels = new Dictionary<int, int>(); // how many levels need to be cleared to get this for sending.

    public void InitializeStatus(ItemStatus i)
    {
        m_status = i;
    }
	
	/// <summary>
	/// True when any gift level key is at or below the given level, so an item with no gift levels
	/// can never be sent.
	/// </summary>
	public bool CanSendGiftAtLevel( int level )
	{
		foreach( KeyValuePair<int, int> kvp in giftlevels )
		{
			if( kvp.Key <= level )
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the key of the first entry enumerated from giftlevels, or 0 when the item has no
	/// gift levels.
	/// </summary>
	public int GetGiftUnlockLevel()
	{
		foreach( KeyValuePair<int, int> kvp in giftlevels )
		{	
			return kvp.Key;
		}
		
		return 0;
	}
	
    /// <summary>
    /// Finds the highest key not above the given level. Example: keys 5, 10 and 20 with level 12
    /// give 10; with level 3 nothing qualifies and 0 is returned.
    /// </summary>
    public int CurrentGiftLevel(int level)
    {
        int levelFound = 0;
        
        foreach (KeyValuePair<int, int> kvp in giftlevels)
        {
            if( kvp.Key <= level && kvp.Key >= levelFound )
            {
                levelFound = kvp.Key;
            }
        }
        
        return levelFound;
    }
    
    /// <summary>
    /// Finds the lowest key strictly above the given level. Example: keys 5, 10 and 20 with level
    /// 10 give 20; with level 20 nothing qualifies and int.MaxValue is returned.
    /// </summary>
    public int NextGiftLevel(int level)
    {
        int levelFound = System.Int32.MaxValue;
		
        foreach (KeyValuePair<int, int> kvp in giftlevels)
        {
            if( kvp.Key > level && kvp.Key <= levelFound ) {
                levelFound = kvp.Key;
            }
        }
        
        return levelFound;
    }

    public InventoryItem(GCXmlNode node)
    {
        name = node.getAttribute("name");
        imageNormID = node.getAttribute("image");
        imageHideID = node.getAttribute("image_hide");
        imageGlowID = node.getAttribute("image_glow");
        objectiveName = node.getAttribute("objective", string.Empty);
        cacheID = node.getAttribute("itemcache");
        m_quantity = GCTools.stringToInt(node.getAttribute("num_uses", "1"));
        // A value of 0 turns off the cap in the Quantity setter.
        m_maxQuantity = GCTools.stringToInt(node.getAttribute("max_uses", "0"));
        usage = GCTools.stringToItemUsage(node.getAttribute("usage"), ItemUsage.DRAG);
        default_purchase_type = GCTools.stringTo<StoreData.CurrencyType>(node.getAttribute("default_purchase_type", "PURCHASE_PREMIUM"), StoreData.CurrencyType.PURCHASE_PREMIUM );
        purchasable = GCTools.stringToBool(node.getAttribute("purchasable"), false);
        // StoreData receives every child of the item node, so it sees the same "list" children
        // that are read below for gift levels.
        storeData = new StoreData(node.getChildren());
        itemType = GCTools.stringTo<ItemType>(node.getAttribute("type", "inventory"), ItemType.INVENTORY);
        // Falls back to the itemType parsed on the line above, so that assignment must come first.
        analyticsType = GCTools.stringTo<ItemType>(node.getAttribute("analytics_type", "inventory"), itemType);
        inventoryTab = node.getAttribute("tab", "main");
        m_tooltip = node.getAttribute("tooltip");
        UnlockLevel = GCTools.stringToInt(node.getAttribute("unlock_level", "0"));

        //  Gifting
        if( node.getChildSafe( "giftable" ) != null ) {
            giftable = GCTools.stringToBool(node.getChild("giftable").getAttribute("value"));
            if (node.getChild("giftable").hasAttribute("type"))
            {
                // Only the exact type "askwall" turns on ask-to-wall; any other type leaves it
                // false.
                askToWall = (node.getChild("giftable").getAttribute("type") == "askwall");
            }
        }
        
        //  Social Publish
        if (node.getChildSafe("publish_link_id") != null)
        {
            publishID = node.getChild("publish_link_id").getAttribute("value");
        }
        else
        {
            // An empty PublishID makes TimeToWallPost return an empty string.
            publishID = string.Empty;
        }

        //  Item Class to interpret effects
        string classInit = node.getAttribute("class");
        // The class attribute names a Powerup subtype, and the prefix is added when absent, so "X"
        // and "Powerup_X" resolve to the same type.
        if( !string.IsNullOrEmpty( classInit ) ) {
            if( !classInit.StartsWith( "Powerup_" ) )
                classInit = "Powerup_" + classInit;
            
            // If Type.GetType finds no such type it returns null, and Activator.CreateInstance
            // then throws; otherwise the new instance is initialised from this same node.
            itemClass = (Powerup) System.Activator.CreateInstance( System.Type.GetType( classInit ) );
            
            itemClass.Initialize( node );
        }
        
        //  Gifting levels
        foreach( GCXmlNode listNode in node.getChildren( "list" ) )
        {
            // Only lists typed gift_level feed giftlevels, and a level listed twice makes
            // Dictionary.Add throw.
            if (listNode.getAttribute("type") == "gift_level")
            {
                foreach ( GCXmlNode child in listNode.getChildren("gift_level") ) {
                    int level = GCTools.stringToInt(child.getAttribute("value"));
                    int count = GCTools.stringToInt(child.getAttribute("quantity"));
                    giftlevels.Add(level, count);
                }
            }
        }
    }

    /// <summary>
    /// True when no ask is recorded for this PublishID, or when TIMERINMINUTES_ASKTOWALL minutes
    /// have passed since the recorded time, measured against Main.ServerTimestamp.
    /// </summary>
    public bool CanAskToWall
    {
        get
        {
            if (AskToWallTimers.ContainsKey(PublishID))
            {
				return ( AskToWallTimers[ PublishID ].Add(new System.TimeSpan( 0, Constants.TIMERINMINUTES_ASKTOWALL, 0 ) ) < Main.ServerTimestamp );
            }
            return true;
        }
    }

    /// <summary>
    /// Reads DateTime.MinValue when nothing is recorded; setting it records the time for every item
    /// that shares this PublishID.
    /// </summary>
    public System.DateTime AskToWallTimer
    {
        get
        {
            if (AskToWallTimers.ContainsKey(PublishID))
            {
                return AskToWallTimers[PublishID];
            }
            return System.DateTime.MinValue;
        }
        set
        {
            AskToWallTimers[PublishID] = value;
        }
    }

    /// <summary>
    /// Gives the time left until another wall ask as m:ss, with an hour prefix when needed, or
    /// "0:00" when no timer exists or it has run out. Example: with 17 min 55 s left the result is
    /// "17:55", and with 1 h 30 min left it is "1:30:00".
    /// </summary>
    public string TimeToWallPost
    {
        get
        {
            if (string.IsNullOrEmpty(PublishID))
            {
                return string.Empty;
            }
            else if ( !AskToWallTimers.ContainsKey( PublishID ) )
            {
                return "0:00";
            }
            System.DateTime expireTimer = AskToWallTimers[ PublishID ];
            if( expireTimer.Add( new System.TimeSpan( 0, Constants.TIMERINMINUTES_ASKTOWALL, 0 ) ) < Main.ServerTimestamp )
            {
                return "0:00";
            }

            System.TimeSpan diff = AskToWallTimers[ PublishID ].Add(new System.TimeSpan( 0, Constants.TIMERINMINUTES_ASKTOWALL, 0 ) ) - Main.ServerTimestamp;
            string result = diff.Minutes.ToString("00") + ":" + diff.Seconds.ToString("00");
            if (diff.Hours > 0)
                result = diff.Hours.ToString() + ":" + result;
            return result;
        }
    }

    public static InventoryItem SelectedGift
    {
        get { return m_selectedGift; }
        set { m_selectedGift = value; }
    }

    public string TextureID
    {
        get {
            // The glow image takes precedence over the normal image whenever it is set.
            if (!string.IsNullOrEmpty(imageGlowID))
            {
                return imageGlowID;
            }
            return imageNormID;
        }
    }

    public string SpriteName
    {
        get {
            return GCTools.getSpriteNameFromTextureName(TextureID);
        }
    }

    public string HiddenSprite
    {
        get
        {
            // Keeps only the part after the last slash; a path without a slash is returned whole,
            // since LastIndexOf gives -1.
            return imageHideID.Substring(imageHideID.LastIndexOf("/") + 1);
        }
    }

    public int Quantity
    {
        get { return m_quantity; }
        // Values above a positive maximum are clamped to it; with max_uses 3, setting 5 stores 3.
        // Values below zero are stored as given.
        set { 
            m_quantity = value; 
            if (m_maxQuantity > 0 && m_quantity > m_maxQuantity)
            {
                m_quantity = m_maxQuantity;
            }
        }
    }

    public int MaxQuantity
    {
        get { return m_maxQuantity; }
    }

    public bool Purchasable
    {
        get { return purchasable; }
    }

    public StoreData.CurrencyType Default_purchase_type
    {
        get { return default_purchase_type; }
    }

    public bool Giftable
    {
        get { return giftable; }
    }

    public bool AskToWall
    {
        get { return askToWall; }
    }

    public string PublishID
    {
        get { return publishID; }
    }

    public string ToolTip
    {
        get { return m_tooltip; }
    }

    public StoreData StoreData
    {
        get { return storeData; }
    }

    public ItemType ItemType
    {
        get { return itemType; }
    }

    public ItemType AnalyticsType
    {
        get { return analyticsType; }
    }

    public Powerup ItemClass
    {
        get { return itemClass; }
    }

    /// <summary>
    /// IsPowerUp, IsEnergy and IsUpgrade test analyticsType rather than itemType, while IsMaterial
    /// tests the Powerup instance.
    /// </summary>
    public bool IsPowerUp
    {
        get { return analyticsType == ItemType.POWERUP; }
    }
	
	public bool IsMaterial
	{
		get { return itemClass != null && itemClass is Powerup_Material; }
	}

    public bool IsEnergy
    {
        get { return analyticsType == ItemType.ENERGY; }
    }

    public bool IsUpgrade
    {
        get { return analyticsType == ItemType.UPGRADE; }
    }

    public bool IsPurchaseable
    {
        // True whenever a Powerup instance was created, whatever the purchasable attribute says.
        get { return itemClass != null; }
    }

    public string InventoryTab
    {
        get { return inventoryTab; }
    }
	
	public bool IsPendulum
	{
		get { return name == "obj_pendulum"; }
	}

    public bool shouldBeInScene()
    {
        // Only AVAILABLE_IN_SCENE and TO_BE_FOUND count as belonging in the scene.
        if (Status == ItemStatus.AVAILABLE_IN_SCENE || Status == ItemStatus.TO_BE_FOUND)
        {
            return true;
        }
        return false;
    }

	public virtual void getRawData(ref Dictionary<string, int> dataList) {
		// Dictionary.Add throws if dataList already holds an entry for this name.
		dataList.Add(name, (int)Status);
	}
	
	/// <summary>
	/// Does nothing for items without a Powerup instance; otherwise adds one use, which is still
	/// subject to the max clamp, and notifies the instance.
	/// </summary>
	public void AddPowerup()
	{
        if (ItemClass != null)
        {
            Quantity++;
            ItemClass.PowerupAdded();
        }
	}

    /// <summary>
    /// Checks ItemType MATERIAL, unlike IsMaterial, which checks the Powerup class.
    /// </summary>
    public void AddMaterial()
    {
        if (ItemType == ItemType.MATERIAL)
        {
            Quantity++;
        }
    }

    public bool UsePowerup()
    {
        if (ItemClass != null && Quantity > 0)
        {
			// The count drops and the profile is saved only when Activate reports success; a
			// refused activation keeps the count and returns false.
			if ( ItemClass.Activate() ) {
				Quantity--;
				myProfileManager.currentProfile.SaveProfile();
				return true;
			}
        }
        return false;
    }

    public bool CanUsePowerup()
    {
        return ItemClass != null && Quantity > 0 && itemClass.CanBeUsed;
    }

    /// <summary>
    /// Stops at zero, and unlike UsePowerup it neither activates anything nor saves the profile.
    /// </summary>
    public void UseItem()
    {

        if( Quantity > 0 ) {
            Quantity--;
        }
    }

    /// <summary>
    /// Adds up only the "credits" entries of the resource price list and ignores other currency
    /// names. Example: {credits: 200, gems: 5} gives 200.
    /// </summary>
    public int GetNonPremiumCost()
    {
        int ret = 0;
        foreach (KeyValuePair<string, int> kvp in StoreData.getPurchaseCosts(StoreData.CurrencyType.PURCHASE_RESOURCES))
        {
            switch (kvp.Key) {
                case "credits":
                    ret += kvp.Value;
                    break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Counts only the "cash" entry of the premium price list.
    /// </summary>
    public int GetPremiumCost()
    {
        int ret = 0;
        foreach (KeyValuePair<string, int> kvp in StoreData.getPurchaseCosts(StoreData.CurrencyType.PURCHASE_PREMIUM))
        {
            switch (kvp.Key) {
                case "cash":
                    ret += kvp.Value;
                    break;
            }
        }
        return ret;
    }
}

/// <summary>
/// A friend entry for social features: profile fields, a type that follows neighbour and playing
/// status, per-game high scores, and a profile image loaded in the background.
/// </summary>
public class NeighbourItem
{
    public enum ENeighbourType
    {
        DEFAULT = 0,
        SELF,
        NEIGHBOUR,
        PLAYING,
        NOTPLAYING,
        INVITE
    }

    public enum ScoreType
    {
        DAILY = 0,
        WEEKLY,
        MONTHLY,
        ALLTIME
    }

    /// <summary>
    /// Self is the local player, and its ID decides which entries report SELF. The two timer
    /// dictionaries are shared by all entries and keyed by friend ID.
    /// </summary>
    public static NeighbourItem Self = new NeighbourItem();
    private static NeighbourItem m_selectedFriend = null;
    public static Dictionary<string, System.DateTime> AskToFriendTimers = new Dictionary<string, System.DateTime>();
    public static Dictionary<string, System.DateTime> FriendToFriendTimers = new Dictionary<string, System.DateTime>();

    private ENeighbourType m_neighbourtype = ENeighbourType.NOTPLAYING;

    private static string m_selfID
    {
        get { return Self.ID; }
    }

    /// <summary>
    /// Any entry whose ID equals Self's ID reports SELF whatever its stored type is.
    /// </summary>
    public ENeighbourType NeighbourType {
        get {
            if (m_selfID == ID)
            {
                return ENeighbourType.SELF;
            }
            return m_neighbourtype;
        }
    }

    public void MakeNeighbour()
    {
        m_neighbourtype = ENeighbourType.NEIGHBOUR;
    }

    /// <summary>
    /// Fills placeholder text and marks the entry as INVITE rather than the field default
    /// NOTPLAYING.
    /// </summary>
    public NeighbourItem()
    {
        m_id = "unknown";
        m_name = "unknown";
        m_first_name ="unknown";
        m_last_name= "unknown";
        m_link = "unknown";
        m_username = "unknown";
        m_birthday = System.DateTime.MinValue;
        m_gender = "unknown";
        m_locale = "unknown";
        m_imageurl = string.Empty;
        m_level = 0;
        m_neighbourtype = ENeighbourType.INVITE;
    }

    /// <summary>
    /// DEFAULT entries make GetRhogScore return DefaultScore instead of reading highScores.
    /// </summary>
    public NeighbourItem(string id, string name, Texture image, int score)
    {
        m_id = id;
        m_name = name;
        m_first_name = name;
        m_last_name = name;
        DefaultScore = score;
        m_neighbourtype = ENeighbourType.DEFAULT;
        profileImage = image;
    }

    /// <summary>
    /// With an empty image URL the image load is skipped; otherwise it starts only when a
    /// myLevelManager instance exists to run the coroutine.
    /// </summary>
    public NeighbourItem(string id, string name, string first_name, string last_name, string link, string username, string birthday, string gender, string locale, string updated_time, string image, int level, int gcid)
    {
        m_id = id;
        m_name = name;
        m_first_name = first_name;
        m_last_name = last_name;
        m_link = link;
        m_username = username;
        

        // An unparseable birthday leaves m_birthday at DateTime.MinValue, because TryParse writes
        // that value on failure.
        if (System.DateTime.TryParse(birthday, out m_birthday))
        {
            m_birthday = System.DateTime.Parse(birthday);
        }

        m_gender = gender;
        m_locale = locale;
        m_imageurl = image;
        m_level = level;

        if (m_imageurl == string.Empty)
        {
            Debug.Log("No m_imageurl in NeighbourItem()! :'(");
            return;
        }
        else if (myLevelManager.instance != null) {
            myLevelManager.instance.StartCoroutine(threadedProfileImageLoad());
        }
    }

    /// <summary>
    /// Fields missing from the JSON keep their declared defaults, such as empty strings and a
    /// birthday of the current time.
    /// </summary>
    public NeighbourItem(Dictionary<string,object> json)
    {
        UpdateNeighbour(json);
    }

    private string m_id = string.Empty;
    private string m_name = string.Empty;
    private string m_first_name = string.Empty;
    private string m_last_name = string.Empty;
    private string m_link = string.Empty;
    private string m_username = string.Empty;
    private System.DateTime m_birthday = System.DateTime.Now;
    private string m_gender = string.Empty;
    private string m_locale = string.Empty;
    private string m_imageurl = string.Empty;
	
	public string ID { get { return m_id; } }
	public string Name { get { return m_name; } }
    public string FirstName { get { return m_first_name; } }
    public string LastName { get { return m_last_name; } }
    public string Link { get { return m_link; } }
    public string Username { get { return m_username; } }
    public System.DateTime Birthday { get { return m_birthday; } }
    public string Gender { get { return m_gender; } }
    public string Locale { get { return m_locale; } }
    public string ImageURL { get { return m_imageurl; } }
    private int m_level;
    private bool m_isplayingapp;

    /// <summary>
    /// For SELF the level comes from the current profile's TotalStars, and writes are ignored.
    /// </summary>
    public int Level
    {
        get
        {
            if (NeighbourType == ENeighbourType.SELF)
            {
                return myProfileManager.currentProfile.TotalStars;
            }

            return m_level;
        }
        set
        {
            if (NeighbourType != ENeighbourType.SELF)
            {
                m_level = value;
            }
        }
    }

    public bool IsPlayingApp
    {
        get { return m_isplayingapp; }
        // Setting true promotes NOTPLAYING to PLAYING; setting false demotes PLAYING or NEIGHBOUR
        // to NOTPLAYING. INVITE and DEFAULT stay as they are.
        set {
            m_isplayingapp = value;

            if (m_isplayingapp && m_neighbourtype == ENeighbourType.NOTPLAYING)
            {
                m_neighbourtype = ENeighbourType.PLAYING;
            }
            if (!m_isplayingapp)
            {
                if (
                    m_neighbourtype == ENeighbourType.PLAYING
                    ||
                    m_neighbourtype == ENeighbourType.NEIGHBOUR)
                {
                    m_neighbourtype = ENeighbourType.NOTPLAYING;
                }
            }
        }
    }
    
    /// <summary>
    /// Each highScores entry is a dictionary keyed by the lowercased score type plus "Score", so
    /// WEEKLY reads "weeklyScore". Returns 0 for a null name, a missing entry or a non-dictionary
    /// entry; a missing score key throws KeyNotFoundException.
    /// </summary>
    public int GetRhogScore(string name, ScoreType type)
    {
        if (m_neighbourtype == ENeighbourType.DEFAULT)
            return DefaultScore;

        if (name == null)
            return 0;

        if ( highScores.ContainsKey(name)) {
            var ret = highScores[name] as Dictionary<string,object>;
            if (ret != null) {
                return GCTools.stringToInt(ret[type.ToString().ToLower() + "Score"].ToString());
            }
        }

        return 0;
    }

    public static NeighbourItem SelectedFriend
    {
        get { return m_selectedFriend; }
        set { m_selectedFriend = value; }
    }

    public bool CanGiftToFriend
    {
        get
        {
            if (FriendToFriendTimers.ContainsKey(ID))
            {
                // True unless a gift to this friend was recorded less than
                // TIMERINMINUTES_FRIENDTOFRIEND minutes before Main.ServerTimestamp; CanAskFriend
                // below does the same with the ask timer.
                bool result = FriendToFriendTimers[ID].Add(new System.TimeSpan( 0, Constants.TIMERINMINUTES_FRIENDTOFRIEND, 0)) < Main.ServerTimestamp;
                return result;
            }
            return true;
        }
    }

    public bool CanAskFriend
    {
        get
        {
            if (AskToFriendTimers.ContainsKey(ID))
            {
				return AskToFriendTimers[ID].Add(new System.TimeSpan( 0, Constants.TIMERINMINUTES_ASKTOFRIEND, 0 ) ) < Main.ServerTimestamp;
            }
            return true;
        }
    }

    private Texture profileImage;
    /// <summary>
    /// Set when either request or the parse of the first response fails, and never cleared in this
    /// class.
    /// </summary>
    public bool WWWfail = false;

    public int DefaultScore;
    public Dictionary<string, object> highScores = new Dictionary<string, object>();

    public Texture ProfileImage
    {
        get { return profileImage; }
    }

    /// <summary>
    /// Coroutine in two steps. It first requests the image URL with redirect=false and expects a
    /// JSON body whose data.url holds the picture address. It then downloads that address and
    /// decodes the bytes into a clamped, point-filtered texture. A failure at either step sets
    /// WWWfail and logs, leaving ProfileImage unchanged.
    /// </summary>
    virtual public IEnumerator threadedProfileImageLoad()
    {
        if (m_imageurl.Contains("type=square")) {
            // Rewrites m_imageurl itself, so later loads and ImageURL see the 128 by 128 form.
            m_imageurl = m_imageurl.Replace("type=square", "width=128&height=128");
        }

        WWW link = new WWW(m_imageurl + "&redirect=false");
        yield return link;

        if (!string.IsNullOrEmpty(link.error)) {
            WWWfail = true;
            Debug.LogError("DOWNLOAD ERROR IN \"" + m_imageurl + "&redirect=false\" : " + link.error);
        }
        else
        {
            bool successful = false;
            Dictionary<string, object> result = MiniJSON.Json.Deserialize(link.text) as Dictionary<string, object>;
            if (result != null && result.ContainsKey("data"))
            {
                Dictionary<string, object> data = result["data"] as Dictionary<string, object>;
                if (data != null && data.ContainsKey("url"))
                {
                    WWW download = new WWW(data["url"].ToString().Replace("https://", "http://"));
                    yield return download;

                    if (!string.IsNullOrEmpty(download.error))
                    {
                        WWWfail = true;
                        Debug.LogError("DOWNLOAD ERROR 2 IN \"" + data["url"].ToString() + "\" : " + download.error);
                    }
                    else
                    {
						Texture2D texture = new Texture2D( 1, 1, TextureFormat.ARGB32, false );
						texture.wrapMode = TextureWrapMode.Clamp;
						texture.filterMode = FilterMode.Point;
						// LoadImage replaces the initial 1 by 1 size with the decoded image's
						// dimensions.
						texture.LoadImage( download.bytes );
                        profileImage = texture;
                        if (profileImage == null)
                        {
                            profileImage = texture;
                        }
                        if (profileImage != null)
                        {
                            profileImage.wrapMode = TextureWrapMode.Clamp;
                            profileImage.filterMode = FilterMode.Point;
                        }
                        successful = true;
                    }
                    download.Dispose();
                }
            }
            if (!successful)
            {
                WWWfail = true;
                Debug.LogError("DOWNLOAD ERROR IN \"" + m_imageurl + "&redirect=false\" : " + link.error);
            }
        }
        // Each WWW object is disposed after its data has been used.
        link.Dispose();
    }

    /// <summary>
    /// Updates only the keys present, so partial JSON can be merged into an existing entry; "ID"
    /// wins over "id". Any "installed" key, whatever its value, runs IsPlayingApp first, which may
    /// move NOTPLAYING to PLAYING, and then MakeNeighbour, which leaves the type as NEIGHBOUR.
    /// </summary>
    public void UpdateNeighbour(Dictionary<string,object> json)
    {
        if (json.ContainsKey("ID"))
        {
            m_id = json["ID"].ToString();
        }
        else if (json.ContainsKey("id"))
        {
            m_id = json["id"].ToString();
        }
        if (json.ContainsKey("name"))
        {
            m_name = json["name"].ToString();
        }
        if (json.ContainsKey("first_name"))
        {
            m_first_name = json["first_name"].ToString();
        }
        if (json.ContainsKey("last_name"))
        {
            m_last_name = json["last_name"].ToString();
        }
        if (json.ContainsKey("link"))
        {
            m_link = json["link"].ToString();
        }
        if (json.ContainsKey("username"))
        {
            m_username = json["username"].ToString();
        }
        if (json.ContainsKey("birthday"))
        {
            System.DateTime.TryParse(json["birthday"].ToString(), out m_birthday);
        }
        if (json.ContainsKey("gender"))
        {
            m_gender = json["gender"].ToString();
        }
        if (json.ContainsKey("locale"))
        {
            m_locale = json["locale"].ToString();
        }
        if (json.ContainsKey("image"))
        {
            m_imageurl = json["image"].ToString();
        }
        if (json.ContainsKey("installed"))
        {
            IsPlayingApp = true;
            MakeNeighbour();
        }

        if (m_imageurl == string.Empty)
        {
            Debug.Log("No m_imageurl in UpdateNeighbour()! :'(");
            return;
        }
        else if (myLevelManager.instance != null) {
            // Each call with a non-empty image URL starts another image load.
            myLevelManager.instance.StartCoroutine(threadedProfileImageLoad());
        }
    }

    public static void SetSelfUserID(string newID)
    {
        // Changing Self's ID changes which entries report SELF, and so how their Level is read and
        // written.
        Self.m_id = newID;
    }
}

public class Service_Inventory : Service
{
    public enum ActivationCause 
    {
        MOUSE,
        SUBSCENE,
        SCENE_MANDATED,
        JOURNAL_MEM_OPEN,
    };

    /// <summary>
    /// The inventory counts as open while this list holds at least one cause, and each cause
    /// appears at most once.
    /// </summary>
    private List<ActivationCause> currentCauses = new List<ActivationCause>();
    public VoidEvent onInventoryOpen;
    public VoidEvent onInventoryClose;

    public Service_Inventory()
    {
    }

    /// <summary>
    /// onInventoryOpen fires only on the change from no causes to one. Example: opening for MOUSE
    /// and then SUBSCENE fires it once; closing MOUSE keeps the inventory open, and closing
    /// SUBSCENE then fires onInventoryClose.
    /// </summary>
    public void inventoryOpen( ActivationCause cause )
    {
        bool originalState = getOpenState();
        if ( !currentCauses.Contains(cause) ) {
            currentCauses.Add(cause);
        }
        if ( !originalState && onInventoryOpen != null) {
            onInventoryOpen();
        }
    }

    public void inventoryClose( ActivationCause cause )
    {
        // Closing a cause that was never opened does nothing, and since causes are not counted, a
        // single close undoes repeated opens for the same cause.
        if ( currentCauses.Contains(cause) ) {
            bool originalState = getOpenState();
            currentCauses.Remove(cause);
            if ( originalState && !getOpenState() && onInventoryClose != null) {
                onInventoryClose();
            }
        }
    }

    public bool getOpenState()
    {
        if ( currentCauses.Count > 0 ) {
            return true;
        }
        return false;
    }

    public List<InventoryItem> getItemsByStatus(ItemStatus itemStatus)
    {
        // Forwards to the inventory of the current profile.
        return myProfileManager.currentProfile.inventory.getItemsByStatus(itemStatus);
    }
}
