/*
 * Unity entry behaviour that creates and drives the game. Update waits until the current profile
 * is loaded, then builds a Game, records the camera's zoom and starts it. Every later frame
 * forwards time, key input and pointer movement, and LateUpdate forwards the late tick. Static
 * fields hold session state such as IDs, the server clock offset, save flags and pending store
 * orders. Static helpers record quest progress and request saves through ParseWrapper coroutines
 * run on myLevelManager.instance. A scene load tears the game down, and the next Update rebuilds
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Main : MonoBehaviour
{
	public static Main instance;

	public static string AppID = string.Empty;
	public static string AppURL = string.Empty;
	public static string UserID = string.Empty;
	public static string SessionID = string.Empty;
	public static string referrerUrl = string.Empty;
	public static int Version;
	/// <summary>
	/// Seconds added to the device clock. A value of 30 makes ServerTimestamp run 30 seconds ahead
	/// of DateTime.Now.
	/// </summary>
	public static long ServerTimeDiff;
	/// <summary>
	/// SetSaveData saves only when both CanSave and SavingEnabled are true.
	/// GCTools.InvalidateSessionWithMessage clears SavingEnabled.
	/// </summary>
	public static bool CanSave;
	public static bool SavingEnabled = true;
	public static bool IsMobile = true;
	public static int MessageCount;
	public static string UserCurrency = string.Empty;

	public string appID = "mobile";
	/// <summary>
	/// Seconds between order checks while any order is pending.
	/// </summary>
	public float orderCheckSeconds = 60f;
	public bool DragLocked;
	public bool Pinching;

	/// <summary>
	/// Static, and shared by ProcessOrdersPassThrough, CompleteOrder and Update's periodic check.
	/// </summary>
	private static List<string> pendingOrders = new List<string>();
	private Game game;
	private bool pointerOver;
	private bool pointerDown;
	private float orderTimer;
	/// <summary>
	/// Orthographic size captured when the game is built. OnPinch clamps zoom between half of it
	/// and all of it.
	/// </summary>
	private float defaultZoom;

	public static DateTime ServerTimestamp
	{
		get { return DateTime.Now.AddSeconds(ServerTimeDiff); }
	}

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		// The game is built lazily, and only once. Until the profile reports IsLoaded, game stays
		// null and the rest of Update returns early.
		if (game == null && myProfileManager.currentProfile != null && myProfileManager.currentProfile.IsLoaded)
		{
			game = new Game(gameObject);
			defaultZoom = game.gameCamera.cachedCamera.orthographicSize;
			game.start(false);
		}
		if (game == null)
		{
			return;
		}
		game.update(Time.deltaTime);
		if (Input.inputString.Length > 0)
		{
			game.keyDown(Input.inputString);
		}
		// Movement is forwarded only while the pointer hovers over this object or is held down.
		if (pointerOver || pointerDown)
		{
			game.mouseMove();
		}
		orderTimer -= Time.deltaTime;
		// The timer keeps counting down even with no orders. When an order is added,
		// ProcessOrdersPassThrough sets it to zero so the next frame checks at once. After a
		// check, the timer is reset to orderCheckSeconds.
		if (orderTimer <= 0f && pendingOrders.Count > 0)
		{
			ResetOrderTimer();
			// A copy is passed, so removals by CompleteOrder while the check runs do not change
			// the list the check works on.
			StartCoroutine(ParseWrapper.checkOrders(new List<string>(pendingOrders)));
		}
	}

	private void LateUpdate()
	{
		if (game != null)
		{
			game.lateUpdate(Time.deltaTime);
		}
	}

	private void OnLevelWasLoaded(int level)
	{
		// Services are told first. Then the old scene is cleaned and torn down, and game and
		// GuiManager.current are cleared so Update rebuilds both for the new level.
		Service.notifySceneChange();
		if (game != null)
		{
			game.currentScene.cleanup();
			game.currentScene.delTree();
		}
		game = null;
		GuiManager.current = null;
	}

	private void OnHover(bool isOver)
	{
		pointerOver = isOver;
	}

	private void OnPress(bool isPressed)
	{
		pointerDown = isPressed;
		if (game == null)
		{
			return;
		}
		if (isPressed)
		{
			game.mouseDown();
		}
		else
		{
			game.mouseUp();
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if (game != null && !DragLocked && !Pinching)
		{
			game.OnDrag(delta);
		}
	}

	private void PanLeft()
	{
		game.PanLeft();
	}

	private void PanRight()
	{
		game.PanRight();
	}

	/// <summary>
	/// Adapters with the GameObject-first signature; the GameObject is ignored.
	/// </summary>
	public void OnPressDelegate(GameObject go, bool isPressed)
	{
		OnPress(isPressed);
	}

	public void OnHoverDelegate(GameObject go, bool isOver)
	{
		OnHover(isOver);
	}

	public void OnPinch(float amount)
	{
		Camera zoomCamera = game.gameCamera.cachedCamera;
		// The pinch amount is scaled by screen height and subtracted, so a positive amount zooms
		// in. For example, with default 5, size 5, amount 540 and height 1080, the size becomes
		// 4.5, clamped to the range 2.5 to 5.
		zoomCamera.orthographicSize = Mathf.Clamp(zoomCamera.orthographicSize - amount / Screen.height, defaultZoom * 0.5f, defaultZoom);
	}

	public void ResetZoom()
	{
		// The defaultZoom > 0 test skips the reset before any zoom has been captured.
		if (game != null && defaultZoom > 0f)
		{
			game.gameCamera.cachedCamera.orthographicSize = defaultZoom;
		}
	}

	public void ResetOrderTimer()
	{
		orderTimer = orderCheckSeconds;
	}

	/// <summary>
	/// Fills only values that are still empty: AppID from the inspector field and UserID from the
	/// device identifier. Needs instance, which is set in Awake.
	/// </summary>
	public static void SetInitialArguments()
	{
		if (string.IsNullOrEmpty(AppID))
		{
			AppID = instance.appID;
		}
		if (string.IsNullOrEmpty(UserID))
		{
			UserID = SystemInfo.deviceUniqueIdentifier;
		}
	}

	public static void SetUserID(string id)
	{
		UserID = id;
	}

	/// <summary>
	/// Input that does not deserialize to a JSON object is ignored. Gender, locale and the self ID
	/// are applied only when present. Each friend in friends.data updates the existing neighbour
	/// with that ID or is added as a new one. Self and every friend ID are then sent to
	/// ParseWrapper.getUserInfo.
	/// </summary>
	public static void SetUserInfoJson(string json)
	{
		Dictionary<string, object> info = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		if (info == null)
		{
			return;
		}
		if (info.ContainsKey("gender"))
		{
			myProfileManager.currentProfile.gender = info["gender"].ToString();
		}
		if (info.ContainsKey("locale"))
		{
			myProfileManager.currentProfile.locale = info["locale"].ToString();
		}
		if (info.ContainsKey("id"))
		{
			NeighbourItem.SetSelfUserID(info["id"].ToString());
		}
		Dictionary<string, object> friends = info.ContainsKey("friends") ? info["friends"] as Dictionary<string, object> : null;
		if (friends != null && friends.ContainsKey("data"))
		{
			// The self ID is set above, before this list reads NeighbourItem.Self.ID.
			List<string> users = new List<string> { NeighbourItem.Self.ID };
			foreach (object friend in (List<object>)friends["data"])
			{
				Dictionary<string, object> data = (Dictionary<string, object>)friend;
				NeighbourItem neighbour = myProfileManager.currentProfile.GetNeighbour(data["id"].ToString());
				if (neighbour != null)
				{
					neighbour.UpdateNeighbour(data);
				}
				else
				{
					neighbour = new NeighbourItem(data);
					myProfileManager.currentProfile.neighbours[neighbour.ID] = neighbour;
				}
				users.Add(neighbour.ID);
			}
			myLevelManager.instance.StartCoroutine(ParseWrapper.getUserInfo(users));
		}
	}

	/// <summary>
	/// Updates UserCurrency only when currency.user_currency exists; otherwise the previous value
	/// is kept.
	/// </summary>
	public void setUserCurrency(string json)
	{
		Dictionary<string, object> info = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		if (info != null && info.ContainsKey("currency"))
		{
			Dictionary<string, object> currency = info["currency"] as Dictionary<string, object>;
			if (currency != null && currency.ContainsKey("user_currency"))
			{
				UserCurrency = currency["user_currency"].ToString();
			}
		}
	}

	public static void SetMessageCountFromServer(int count)
	{
		MessageCount = count;
	}

	public static void SetSaveData()
	{
		if (CanSave && SavingEnabled)
		{
			myLevelManager.instance.StartCoroutine(ParseWrapper.SaveUser());
		}
	}

	public static void SetItem(InventoryItem item)
	{
		QuestManager.CollectedItem(item.name);
		SetItemForQuestClientSide(item);
		SetSaveData();
	}

	public static void SetItemForQuestClientSide(InventoryItem item)
	{
		Service.get<Service_Quests>().CompleteQuests(QuestManager.GetItemCollectionCompleteQuests(item.name));
	}

	public static void SetHOB(string puzzleID)
	{
		QuestManager.VisitedHob(puzzleID);
		Service.get<Service_Quests>().CompleteQuests(QuestManager.GetVisitHobCompleteQuests(puzzleID));
		SetSaveData();
	}

	/// <summary>
	/// Records found items and rank progress and posts the score. Unlike the other helpers, it does
	/// not call SetSaveData.
	/// </summary>
	public static void FinishHOB(string puzzleID, long score, int foundItems)
	{
		QuestManager.AddHobCollectionItems(puzzleID, foundItems);
		QuestManager.RankedUpInHob(puzzleID);
		Service.get<Service_Quests>().CompleteQuests(QuestManager.GetHobCompleteQuests(puzzleID));
		ParseWrapper.postScore((int)score, puzzleID);
	}

	public static void SaveEpisodeBegin(string episodeID, Service_Loot.LootResult loot)
	{
		SetSaveData();
	}

	public static void SaveEpisodeFinish(string episodeID)
	{
		Service.get<Service_Quests>().CompleteQuests(QuestManager.GetEpisodeCompleteQuests(episodeID));
		SetSaveData();
	}

	public static void ProcessOrdersPassThrough(string orderID)
	{
		// The same ID can be queued more than once; each CompleteOrder removes one copy.
		pendingOrders.Add(orderID);
		instance.orderTimer = 0f;
	}

	public static void CompleteOrder(string orderID, Inventory.PremiumPurchase purchase)
	{
		// Currency is granted only if the order was still pending, so completing the same ID again
		// grants nothing. The "coins" link grants normal currency; any other link grants premium
		// currency.
		if (pendingOrders.Remove(orderID))
		{
			if (purchase.item_link_id == "coins")
			{
				myProfileManager.currentProfile.GrantNCurrency((ulong)purchase.totalQuantity, true);
			}
			else
			{
				myProfileManager.currentProfile.GrantPCurrency((ulong)purchase.totalQuantity);
			}
			SetSaveData();
		}
	}
}
