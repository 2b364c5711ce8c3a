using UnityEngine;
using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A quest definition read from XML, plus its progress flags and task list, and the steps that
/// start and complete it.
/// </summary>
public class QuestData
{

#region Members
	private string m_id;
	private string m_name;
	private string m_hintid;
	private string m_droptableid;
	private string m_description;
	private string m_startconversation;
	private bool m_convoviewed;
	private string m_endconversation;
	private string m_imageID;
	private bool m_completed;
	private bool m_active;
	private bool m_servernotifiedactive;
	/// <summary>
	/// OTHER applies when the XML has no type. The parameterless constructor uses PRIMARY.
	/// </summary>
	private QuestType m_state = QuestType.OTHER;
	/// <summary>
	/// Both flags stay true when the XML lacks the matching child.
	/// </summary>
	private bool m_available = true;
	private bool m_runonce = true;
	public List<string> prereqs = new List<string>();
	public List<Task> tasks = new List<Task>();

	/// <summary>
	/// The kind of quest.
	/// </summary>
	public enum QuestType { PRIMARY, SECONDARY, PREMIUM, EVENT, OTHER }
#endregion

#region Constructors
	/// <summary>
	/// Default constructor for QuestData.  Creates a placeholder quest.
	/// </summary>
	public QuestData()
	{
		// A placeholder with one default task whose skip cost is NONE.
		m_state = QuestType.PRIMARY;
		m_id = "quest_default";
		m_name = "quest_default";
		m_hintid = "quest_default_hint";
		m_droptableid = "quest_secondary_1";
		m_imageID = "lily_1_0";
		tasks.Add (new Task());
	}
	
	
	/// <summary>
	/// Constructs a quest by reading from the XmlNode.
	/// Expected components of initNode include:
	/// QuestState state
	/// string list of task id's
	/// string id
	/// string name
	/// string hint
	/// string droptableid
	/// </summary>
	/// <param name="initNode"> XmlNode representing a quest object to be created.</param>
	public QuestData(GCXmlNode initNode)
	{
		// A null node leaves every string null, the type OTHER, and available and run-once true,
		// with no tasks.
		if(initNode != null)
		{
			// type
			if(initNode.hasChild("type"))
			{
				string stype = initNode.getChild("type").getAttribute("value", string.Empty);
				switch(stype)
				{
					case "PRIMARY":		m_state = QuestType.PRIMARY;		break;
					case "SECONDARY":	m_state = QuestType.SECONDARY;		break;
					case "PREMIUM":		m_state = QuestType.PREMIUM;		break;
					case "EVENT":		m_state = QuestType.EVENT;			break;
					// Unknown type strings and a missing type child both give OTHER.
					default:			m_state = QuestType.OTHER;			break;
				}
			}			
			
			// id
			if(initNode.hasChild("id"))
			{
				m_id = initNode.getChild("id").getAttribute("value", "ERROR");
			}
			
			// name
			if(initNode.hasChild("quest_name"))
			{
				m_name = initNode.getChild("quest_name").getAttribute("value", "ERROR");
			}
			
			// hint button text
			if(initNode.hasChild("hint"))
			{
				m_hintid = initNode.getChild("hint").getAttribute("value", "ERROR");
			}
			
			// drop table id for the reward
			if(initNode.hasChild("droptable_link_id"))
			{
				m_droptableid = initNode.getChild("droptable_link_id").getAttribute("value", "ERROR");
			}
			
			// description
			if(initNode.hasChild("description"))
			{
				m_description = initNode.getChild("description").getAttribute("value", "ERROR");
			}
			
			// starting conversation
			if(initNode.hasChild("starting_conversation"))
			{
				m_startconversation = initNode.getChild("starting_conversation").getAttribute("value", "ERROR");
				// "none" is mapped to empty so BeginConversation and OfficiallyCompleteQuest skip
				// it.
				if(m_startconversation == "none")
				{
					m_startconversation = string.Empty;
				}
			}
			
			// ending conversation
			if(initNode.hasChild("ending_conversation"))
			{
				m_endconversation = initNode.getChild("ending_conversation").getAttribute("value", "ERROR");
				// Same "none" convention as the starting conversation.
				if(m_endconversation == "none")
				{
					m_endconversation = string.Empty;
				}
			}
			
			// availability
			if(initNode.hasChild("available"))
			{
				m_available = GCTools.stringToBool(initNode.getChild("available").getAttribute("value", "true"));
			}
			
			// run once
			if(initNode.hasChild("run_once"))
			{
				m_runonce = GCTools.stringToBool(initNode.getChild("run_once").getAttribute("value", "true"));
			}
			
			// image id
			if(initNode.hasChild("image"))
			{
				m_imageID = initNode.getChild("image").getAttribute("value", "black_pixel");
			}
			
			// loop through each children lists
			foreach(GCXmlNode list in initNode.getChildren("list"))
			{
				if(list.getAttribute("type") == "prereq")
				{
					foreach(GCXmlNode prereq in list.getChildren("prereq") )
					{
						if( prereq.hasAttribute("value") )
						{
							// Entries without a value attribute are dropped silently.
							prereqs.Add(prereq.getAttribute("value"));
						}
					}
				}
				
				if(list.getAttribute("type") == "task")
				{
					// loop through the tasks in this list
					foreach( GCXmlNode taskInfo in list.getChildren("task") )
					{
						// grab the task type for this task
						string taskType = string.Empty;
						if( taskInfo.hasChild("action_type") )
						{
							taskType = taskInfo.getChild("action_type").getAttribute("value", string.Empty);
						}

						// based on the task type, create a task.
						Task theTask = null;
						// Unknown or missing action types produce no task and are skipped, so the
						// task list can be shorter than the XML.
						switch( taskType )
						{
							case "episode_complete_task":		theTask = new EpisodeCompleteTask(taskInfo);	break;
							case "item_collection_task": 		theTask = new ItemCollectionTask(taskInfo);		break;
							case "item_possession_task":		theTask = new ItemPossessionTask(taskInfo);		break;
							case "hob_mastery_task":			theTask = new HobMasteryTask(taskInfo); 		break;
							case "find_num_of_hob_items_task":	theTask = new FindNumOfHobItemsTask(taskInfo);	break;
							case "challenge_hobs_task":			theTask = new ChallengeHobsTask(taskInfo);		break;
							case "leave_gifts_task":			theTask = new LeaveGiftsTask(taskInfo);		break;
							case "visit_friends_task":			theTask = new VisitFriendsTask(taskInfo);		break;
							case "variable_check_task":			theTask = new VariableCheckTask(taskInfo);		break;
							case "visit_hob_task":				theTask = new VisitHobTask(taskInfo);			break;
							case "upgrade_collection_task":		theTask = new UpgradeCollectionTask(taskInfo);	break;
						}
						if(theTask != null)
						{
							tasks.Add(theTask);
						}
					}
				}
			}
		}
	}
#endregion

#region Properties
	
	/// <summary>
	/// Indicates the state of the Quest (primary quest, secondary quest, premium quest, store item)
	/// </summary>
	public QuestType State
	{
		get { return m_state; }
	}
	
	
	/// <summary>
	/// Gets the Quest ID.
	/// </summary>
	/// <value>The quest ID.</value>
	public string ID
	{
		get { return m_id; }
	}

	
	/// <summary>
	/// Gets the "pretty" name of the quest.
	/// </summary>
	public string Name
	{
		get { return m_name; }
	}
	
	
	/// <summary>
	/// Gets the hint id to be displayed in the button tooltip.
	/// </summary>
	public string HintID
	{
		get { return m_hintid; }
	}
	
	
	/// <summary>
	/// Gets the drop table id.
	/// </summary>
	public string DropTableID
	{
		get { return m_droptableid; }
	}
	
	
	/// <summary>
	/// Gets the description of the quest.
	/// </summary>
	public string Description
	{
		get { return m_description; }
	}
	
	
	/// <summary>
	/// Gets the starting conversation.
	/// </summary>
	public string StartConversation
	{
		get { return m_startconversation; }
	}
	
	
	/// <summary>
	/// Gets the conversation viewed status (true if the player has seen the starting conversation of this quest)
	/// </summary>
	public bool ConvoViewed
	{
		get { return m_convoviewed; }
	}
	
	
	/// <summary>
	/// Gets the ending conversation.
	/// </summary>
	public string EndConversation
	{
		get { return m_endconversation; }
	}
	
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="QuestData"/> is available.
	/// </summary>
	public bool Available
	{
		get { return m_available; }
	}
	
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="QuestData"/> should run only once.
	/// </summary>
	public bool RunOnce
	{
		get { return m_runonce; }
	}
	
	
	/// <summary>
	/// Gets the image ID.
	/// </summary>
	public string Image
	{
		get { return m_imageID; }
	}
	

	/// <summary>
	/// Gets a value indicating whether this quest is complete.
	/// </summary>
	public bool IsComplete
	{
		get { return m_completed; }
	}

	/// <summary>
	/// Gets a value indicating whether this quest is active.
	/// </summary>
	public bool IsActive
	{
		get { return m_active; }
		// Settable from outside and independent of ServerNotifiedActive.
		set { m_active = value; }
	}
	
	/// <summary>
	/// Gets a value indicating whether the server has told us this is active.
	/// </summary>
	public bool ServerNotifiedActive
	{
		get { return m_servernotifiedactive; }
	}
#endregion

#region Initialization

	/// <summary>
	/// When we get the quest info from the server, we should see this quest active.
	/// </summary>
	public void InitializeBegunFromServer()
	{
		// Hey server, you told us this quest is active!
		m_servernotifiedactive = true;
	}


	/// <summary>
	/// When we get the quest info from the server, we should see the completed status of a quest.
	/// </summary>
	public void InitializeCompletedFromServer()
	{
		// Only sets the flag. It runs no stats, conversation or unlocks, and it blocks
		// OfficiallyCompleteQuest from running them later.
		m_completed = true;
	}


	/// <summary>
	/// Officially tell the client this quest has begun
	/// </summary>
	public void OfficiallyBeginQuest()
	{
		// only worry about this crap if the quest is actually 'available'
		if(Available)
		{
			// if the server says we already know, we're done!
			if(m_servernotifiedactive)
			{
				// Repeat calls stop here. InitializeBegunFromServer sets the same flag, so a quest
				// the server reports as active never replays its conversation or analytics event.
				return;
			}
			
			// tell the server we know this is active!
			m_servernotifiedactive = true;
			
			// update the icon bar the quest grid button couldn't readily access.
			if(GuiManager.current != null)
			{
				// The flag is set before this refresh, so the icon bar already sees the quest as
				// active.
				Gui_QuestIconBar icons = (Gui_QuestIconBar) GuiManager.current.getGui("quest_icons");
				icons.updateQuestIcons();
			}
			
			// if this quest is already completable, we don't want to show it.
			if(QuestManager.CanComplete(ID) == true)
			{
				// Returning here skips the conversation, the info window and the analytics start
				// event.
				return;
			}
			
			// try and start its conversation first
			if(BeginConversation() == false)
			{
				// failing that, immediately display this quest.
				if(GuiManager.current != null)
				{
					Gui_QuestInfoWindow questinfo = (Gui_QuestInfoWindow) GuiManager.current.getGui("quest_info");
					questinfo.openWindow(this);
				}
			}

			// time to binge by!			
			Analytics.QuestStartEvent(this);
		}
	}
	
	
	/// <summary>
	/// Officially end the quest.
	/// </summary>
	public void OfficiallyCompleteQuest()
	{
		// only complete it once
		if(m_completed)
		{
			// Guards against double counting. InitializeCompletedFromServer sets the same flag, so
			// a quest loaded as complete never replays its end conversation, stats or unlocks.
			return;
		}
		
		// set completed to true
		m_completed = true;
		
		// if we have an ending conversation, start it.
		if(string.IsNullOrEmpty(m_endconversation) == false)
		{
			Service.get<Service_Conversation>().startConversation(m_endconversation);
		}

		// update the quest icons to remove this.
		Gui_QuestIconBar icons = (Gui_QuestIconBar) GuiManager.current.getGui("quest_icons");
		icons.updateQuestIcons();
	
		// Increment tracking stats
		if(m_state == QuestType.PRIMARY)
		{
			myProfileManager.currentProfile.incrementVar("total_primary_quests_completed", 1);
		}
		else if(m_state == QuestType.SECONDARY)
		{
			// Secondary quests bump two counters. EVENT, PREMIUM and OTHER bump none.
			myProfileManager.currentProfile.incrementVar("total_secondary_quests_completed", 1);
			myProfileManager.currentProfile.incrementVar("tab_2ndquests_completed", 1);
		}
	
		// unlock new quests that have unlocked
		QuestManager.UnlockNewQuests();
		
		// save back out to the server, in case the checkvariables call failed.
		myProfileManager.currentProfile.SaveProfile();
	}
	
#endregion

#region Conversation Start/End Methods

	/// <summary>
	/// Starts the conversation for the beginning of the quest, and handles post-convo requirements.
	/// </summary>
	public bool BeginConversation()
	{
		// m_convoviewed is set once the conversation starts, so a later call returns false and the
		// caller falls back to opening the info window.
		if(!m_convoviewed && !string.IsNullOrEmpty(m_startconversation))
		{
			// establish a delegate for when the convo is done
			Service_Conversation conversation = Service.get<Service_Conversation>();
			// Paired with the removal in convo_ended, which keeps one subscription per started
			// conversation.
			conversation.onConversationEnded += new StringEvent(convo_ended);
			
			// start the conversation
			conversation.startConversation(m_startconversation);
			
			// mark the convo as played.
			m_convoviewed = true;
			
			return true;
		}
		return false;
	}


	/// <summary>
	/// Gets called when the starting convo of this quest ends.
	/// </summary>
	public void convo_ended(string id)
	{
		// reroute code to the open window, which will be at the active convo quest
		Service.get<Service_Conversation>().onConversationEnded -= new StringEvent(convo_ended);
		// Removing a fresh delegate works because delegates compare equal by target and method.
		// The id is not checked, so the first conversation to end after subscribing opens this
		// window.
		Gui_QuestInfoWindow questinfo = (Gui_QuestInfoWindow) GuiManager.current.getGui("quest_info");
		questinfo.openWindow(this);
	}
	
#endregion
	
#region Server methods for updating quest tasks
	/// <summary>
	/// Finds a task that matches the input criteria and marks it complete.
	/// Called when receiving a message from the server to update a task.
	/// </summary>
	/// <param name="target">the unique ID that identifies the task obstacle.</param>
	/// <param name="taskType">the type of the task obstacle.</param>
	/// <param name="quantity">the amount left on that task. ie- if you need 3 items, and have 2, this will be 1 to get to 3.</param>
	public void UpdateTaskFromServer(string target, string taskType, char quantity, bool purchased)
	{
		// loop through our tasks
		switch(taskType)
		{
			case "episode_complete_task":
			{
				foreach(Task currentTask in tasks)
				{
					if(currentTask is EpisodeCompleteTask)
					{
						if(((EpisodeCompleteTask)currentTask).TargetEpisode == target)
						{
							// purchased only ever sets IsPurchased. A false value never clears it,
							// in this case or any other.
							if(purchased)
							{
								currentTask.IsPurchased = true;
							}
						}
					}
				}
				break;
			}
			
			case "item_possession_task":
			{
				foreach(Task currentTask in tasks)
				{
					if(currentTask is ItemPossessionTask)
					{
						if(((ItemPossessionTask)currentTask).ItemID == target)
						{
							if(purchased)
							{								
								currentTask.IsPurchased = true;
							}
						}
					}
				}
				break;
			}
			
			case "variable_check_task":
			{
				foreach(Task currentTask in tasks)
				{
					if(currentTask is VariableCheckTask)
					{
						if(((VariableCheckTask)currentTask).Variable == target)
						{
							if(purchased)
							{
								currentTask.IsPurchased = true;
							}
						}
					}
				}
				break;
			}
						
			case "upgrade_collection_task":
			{
				foreach(Task currentTask in tasks)
				{					
					if(currentTask is UpgradeCollectionTask)
					{
						if(((UpgradeCollectionTask)currentTask).CollectionID == target)
						{
							if(purchased)
							{
								currentTask.IsPurchased = true;
							}
						}
					}
				}
				break;
			}
			
			case "item_collection_task":
			{
				foreach(Task currentTask in tasks)
				{					
					if(currentTask is ItemCollectionTask)
					{
						if(((ItemCollectionTask)currentTask).ItemID == target)
						{
							if(purchased)
							{
								currentTask.IsPurchased = true;
							}
							// Unlike the count tasks below, the value is assigned as is, not
							// subtracted from the target. The setter then ignores drops and caps
							// it at TargetLevel.
							try
							{
								((ItemCollectionTask)currentTask).CurrentLevel = quantity;
							}
							catch
							{
								Debug.Log("Can't turn "+quantity+" into an 'int' in hob_mastery_task!!");
							}
						}
					}
				}
				break;
			}
						
			// quantity is ignored here. The rank is read back from the profile for the matched
			// hob.
			case "hob_mastery_task":
			{
				foreach(Task currentTask in tasks)
				{					
					if(currentTask is HobMasteryTask)
					{
						if(((HobMasteryTask)currentTask).HobID == target)
						{
							if(purchased)
							{
								currentTask.IsPurchased = true;
							}
							((HobMasteryTask)currentTask).CurrentRank = myProfileManager.currentProfile.getPuzzleRanking(target);
						}
					}
				}
				break;
			}
			
			case "find_num_of_hob_items_task":
			{
				foreach(Task currentTask in tasks)
				{
					if(currentTask is FindNumOfHobItemsTask)
					{
						if(((FindNumOfHobItemsTask)currentTask).HobID == target)
						{
							if(purchased)
							{
								currentTask.IsPurchased = true;
							}
							// quantity is the amount still missing, so progress is target minus
							// remaining. For example, target 5 with 2 left sets CurrentLevel to 3.
							// The char converts to its numeric code, so 2 means (char)2, not '2'.
							try
							{
								((FindNumOfHobItemsTask)currentTask).CurrentLevel = currentTask.TargetQuantity - quantity;
							}
							catch
							{
								Debug.Log("Can't turn "+quantity+" into an 'int' in find_num_of_hob_items_task!!");
							}
						}
					}
				}
				break;
			}
			
			// No target is matched for this type, so every ChallengeHobsTask in the quest gets the
			// same purchase flag and count.
			case "challenge_hobs_task":
			{
				foreach(Task currentTask in tasks)
				{
					if(currentTask is ChallengeHobsTask)
					{
						if(purchased)
						{
							currentTask.IsPurchased = true;
						}
						try
						{
							((ChallengeHobsTask)currentTask).CurrentLevel = currentTask.TargetQuantity - quantity;
						}
						catch
						{
							Debug.Log("Can't turn "+quantity+" into an 'int' in challenge_hobs_task!!");
						}
					}
				}
				break;
			}
						
			// Every LeaveGiftsTask in the quest is updated, whatever target was sent.
			case "leave_gifts_task":
			{
				foreach(Task currentTask in tasks)
				{
					if(currentTask is LeaveGiftsTask)
					{
						if(purchased)
						{
							currentTask.IsPurchased = true;
						}
						try
						{
							((LeaveGiftsTask)currentTask).CurrentLevel = currentTask.TargetQuantity - quantity;
						}
						catch
						{
							Debug.Log("Can't turn "+quantity+" into an 'int' in leave_gifts_task!!");
						}
					}
				}
				break;
			}
			
			// Every VisitFriendsTask in the quest is updated, whatever target was sent.
			case "visit_friends_task":
			{
				foreach(Task currentTask in tasks)
				{
					if(currentTask is VisitFriendsTask)
					{
						if(purchased)
						{
							currentTask.IsPurchased = true;
						}
						try
						{
							((VisitFriendsTask)currentTask).CurrentLevel = currentTask.TargetQuantity - quantity;
						}
						catch
						{
							Debug.Log("Can't turn "+quantity+" into an 'int' in visit_friends_task!!");
						}
					}
				}
				break;
			}
			
			case "visit_hob_task":
			{
				foreach(Task currentTask in tasks)
				{					
					if(currentTask is VisitHobTask)
					{
						if(((VisitHobTask)currentTask).ActionTarget == target)
						{
							if(purchased)
							{
								currentTask.IsPurchased = true;
							}
							// Zero remaining means visited. Any other value clears Visited again.
							try
							{
								((VisitHobTask)currentTask).Visited = (quantity == 0);
							}
							catch
							{
								Debug.Log("Can't turn "+quantity+" into an 'int' in visit_hob_task!!");
							}
						}
					}
				}
				break;
			}
		}
	}
#endregion
	
#region Task Subclasses
	
	/// <summary>
	/// Base class representing the base event to complete for a quest.
	/// </summary>
	public class Task
	{
		// members
		public bool IsPurchased;
		public enum PayType { STATIC, SCALING, NONE }
		/// <summary>
		/// The XML constructor sets this only when a skip_cost child exists. Without one it keeps
		/// default(PayType), which is STATIC (the first member), and m_payAmount stays 0, so
		/// PayToSkipCost returns 0 rather than -1. Only the parameterless constructor sets NONE.
		/// </summary>
		protected PayType m_payType;
		protected int m_payAmount;
		protected string m_tasktype;
		protected string m_description;
		protected string m_actiontarget;
		protected string m_imageid;
		/// <summary>
		/// When the XML lacks these children, hint stays empty while description and image stay
		/// null.
		/// </summary>
		protected string m_hintstring = string.Empty;
		protected bool m_complete;
		protected TaskHelper m_helper;
		
		public Task ()
		{
			m_description = "quest_default_task_description";
			m_imageid = "lily_1_0";
			m_hintstring = "quest_default_task_hint";
			m_tasktype = string.Empty;
			m_actiontarget = string.Empty;
			m_helper = null;
			m_payType = PayType.NONE;
		}
		
		public Task(GCXmlNode initNode)
		{
			m_tasktype = string.Empty;
			m_actiontarget = string.Empty;
			
			// description
			if(initNode.hasChild("description"))
			{
				m_description = initNode.getChild("description").getAttribute("value", "ERROR");
			}
			
			// image id
			if(initNode.hasChild("image"))
			{
				m_imageid = initNode.getChild("image").getAttribute("value", "black_pixel");
			}

			// action target
			if(initNode.hasChild("action_target"))
			{
				m_actiontarget = initNode.getChild("action_target").getAttribute("value", "ERROR");
			}
			
			// hint
			if(initNode.hasChild("hint"))
			{
				m_hintstring = initNode.getChild("hint").getAttribute("value", "ERROR");
			}
			
			// skip cost
			if( initNode.hasChild("skip_cost") )
			{
				string payType = initNode.getChild("skip_cost").getAttribute("type", "ERROR");
				if(payType == "total")
				{
					m_payType = PayType.STATIC;
				}
				else if(payType == "cumulative")
				{
					m_payType = PayType.SCALING;
				}
				else
				{
					m_payType = PayType.NONE;
				}
				m_payAmount = GCTools.stringToInt(initNode.getChild("skip_cost").getAttribute("quantity", "1"));
			}
			
			// helper
			if( initNode.hasChild("helper") )
			{
				GCXmlNode helpernode = initNode.getChild("helper");
				// '+' is the runtime separator for nested type names, so helper_type must name a
				// class nested in QuestData, such as SceneHelper. That class needs a public
				// parameterless constructor for Activator.CreateInstance.
				m_helper = (TaskHelper)System.Activator.CreateInstance( Type.GetType("QuestData+"+helpernode.getChild("helper_type").getAttribute("value") ) );
	            if( m_helper == null )
				{
					Debug.LogWarning("Failed to create quest helper of class '" + helpernode.getChild("type").getAttribute("value") + "'.");
				}

				if(m_helper != null)
				{
					m_helper.initFromXmlNode(helpernode);
				}
			}
		}
		
		public int PayToSkipCost
		{
			get 
			{
				if(m_payType == PayType.NONE)
				{
					return -1;
				}
				else if(m_payType == PayType.STATIC)
				{
					return m_payAmount;
				}
				// SCALING charges per missing unit. For example, quantity 10, target 5 and current
				// 2 give a multiplier of 3 and a cost of 30. The base PayMultiplyer is 1, so here
				// SCALING costs the same as STATIC.
				return (m_payAmount * PayMultiplyer);
			}
		}
		
		public virtual int PayMultiplyer
		{
			get { return 1; }
		}
		
		public string TaskType
		{
			get { return m_tasktype; }
		}
		
		public string ActionTarget
		{
			get { return m_actiontarget; }
		}
		
		public string Description
		{
			get { return m_description; }
		}
		
		public string ImageID
		{
			get { return m_imageid; }
		}
		
		/// <summary>
		/// Every IsComplete override returns true once IsPurchased is set, so this completes any
		/// task type.
		/// </summary>
		public void SetTaskToComplete()
		{
			IsPurchased = true;
		}
		
		public TaskHelper Helper
		{
			get{ return m_helper; }
		}
		
		public string HintString
		{
			get{ return m_hintstring; }
		}
		
		public virtual bool IsComplete
		{
			get{ return IsPurchased; }
		}
		
		public virtual int TargetQuantity
		{
			get{ return 0; }
		}
		
		public virtual int CurrentQuantity
		{
			get{ return 0; }
		}
	}

	/// <summary>
	/// Item collection task specialized subclass.
	/// </summary>
	public class ItemCollectionTask : Task
	{
		// members
		private int m_targetLevel;
		private int m_currentLevel;
		private string m_itemID = string.Empty;
		
		public ItemCollectionTask(GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "item_collection_task";
			if(initNode.hasChild("action_target"))
			{
				m_itemID = initNode.getChild("action_target").getAttribute("value", "ERROR");
			}

			if(initNode.hasChild("action_quantity"))
			{
				m_targetLevel = GCTools.stringToInt(initNode.getChild("action_quantity").getAttribute("value", "0"));
			}
		}
		
		public string ItemID
		{
			get { return m_itemID; }
		}
		
		public int TargetLevel
		{
			get { return m_targetLevel; }
		}
		
		public int CurrentLevel
		{
			get { return m_currentLevel; }
			set
			{
				// Progress only moves up and is capped at the target. For example, with current 3
				// and target 5, setting 2 keeps 3 and setting 7 stores 5.
				if(value >= m_currentLevel)
				{
					m_currentLevel = value;
				}
				if(m_currentLevel > m_targetLevel)
				{
					m_currentLevel = m_targetLevel;
				}
			}
		}
		
		public override bool IsComplete
		{
			get 	
			{
				if( IsPurchased )
				{
					return true;
				}
				return (m_currentLevel >= m_targetLevel)? true : false;
			}
		}
		
		public override int TargetQuantity
		{
			get { return m_targetLevel; }
		}
		
		public override int CurrentQuantity
		{
			get{ return System.Math.Min(CurrentLevel, m_targetLevel); }
		}
		
		public override int PayMultiplyer
		{
			// For example, target 5 and current 2 give 3. Reaching or passing the target gives 0.
			get { return Math.Max(m_targetLevel - CurrentLevel, 0); }
		}
	}
	
	/// <summary>
	/// Item Possession task specialized subclass.
	/// </summary>
	public class ItemPossessionTask : Task
	{
		// members
		private int m_targetLevel;
		private string m_itemID = string.Empty;
		private InventoryItem inventoryItem;
		
		public ItemPossessionTask(GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "item_possession_task";
			if(initNode.hasChild("action_target"))
			{
				m_itemID = initNode.getChild("action_target").getAttribute("value", "ERROR");
			}

			if(initNode.hasChild("action_quantity"))
			{
				m_targetLevel = GCTools.stringToInt(initNode.getChild("action_quantity").getAttribute("value", "0"));
			}
		}
		
		public string ItemID
		{
			get { return m_itemID; }
		}
		
		public int TargetLevel
		{
			get { return m_targetLevel; }
		}
		
		public int CurrentLevel
		{
			get 
			{
				if(inventoryItem == null)
				{
					// The lookup is cached once found. While the profile has no such item it is
					// retried on every read.
					inventoryItem = myProfileManager.currentProfile.getItem(ItemID);
				}
				if(inventoryItem != null)
				{
					// An item with zero quantity still counts as 1 if it is in hand, a material or
					// purchaseable.
					if(inventoryItem.Quantity > 0)
					{
						return inventoryItem.Quantity;
					}
					else if(inventoryItem.Status == ItemStatus.IN_HAND || inventoryItem.IsMaterial || inventoryItem.IsPurchaseable)
					{
						return 1;
					}
				}
				return 0;
			}
		}
		
		public override bool IsComplete
		{
			get
			{
				if( IsPurchased )
				{
					return true;
				}
				return (CurrentLevel >= m_targetLevel)? true : false;
			}
		}
		
		public override int TargetQuantity
		{
			get { return m_targetLevel; }
		}
		
		public override int CurrentQuantity
		{
			get{ return System.Math.Min(CurrentLevel, m_targetLevel); }
		}
		
		public override int PayMultiplyer
		{
			get { return Math.Max(m_targetLevel - CurrentLevel, 0); }
		}
	}
	
	/// <summary>
	/// Hob mastery task specialized subclass.
	/// </summary>
	public class HobMasteryTask : Task
	{
		// members
		private int m_targetRank;
		private int m_currentRank;
		private string m_rhob = string.Empty;
		
		public HobMasteryTask (GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "hob_mastery_task";
			if(initNode.hasChild("action_target"))
			{
				m_rhob = initNode.getChild("action_target").getAttribute("value", "ERROR");
			}

			if(initNode.hasChild("action_quantity"))
			{
				m_targetRank = GCTools.stringToInt(initNode.getChild("action_quantity").getAttribute("value", "0"));
			}
		}
		
		public string HobID
		{
			get { return m_rhob; }
		}
		
		public int TargetRank
		{
			get { return m_targetRank; }
		}
		
		public int CurrentRank
		{
			get 
			{
				m_currentRank = myProfileManager.currentProfile.getPuzzleRanking(m_rhob);
				return m_currentRank;
			}
			// Only raises the cached rank. A lower value is ignored until the next profile read
			// overwrites it.
			set 
			{
				if(value >= m_currentRank)
				{
					m_currentRank = value;
				}
			}
		}
		
		public override bool IsComplete
		{
			get
			{
				if( IsPurchased )
				{
					return true;
				}
				m_currentRank = myProfileManager.currentProfile.getPuzzleRanking(m_rhob);
				return (m_currentRank >= m_targetRank)? true : false;
			}
		}
		
		public override int TargetQuantity
		{
			get { return m_targetRank; }
		}
		
		public override int CurrentQuantity
		{
			// These read the cached m_currentRank. It is refreshed only by the CurrentRank getter,
			// IsComplete or the setter, so read one of those first to get current values.
			get{ return System.Math.Min(m_currentRank, m_targetRank); }
		}
		
		public override int PayMultiplyer
		{
			get { return Math.Max(m_targetRank - m_currentRank, 0); }
		}
	}
	
	
	/// <summary>
	/// Find number of hob items task specialized subclass.
	/// </summary>
	public class FindNumOfHobItemsTask : Task
	{
		// members
		private int m_targetLevel;
		private int m_currentLevel;
		private string m_rhob = string.Empty;
		
		public FindNumOfHobItemsTask(GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "find_num_of_hob_items_task";
			if(initNode.hasChild("action_target"))
			{
				m_rhob = initNode.getChild("action_target").getAttribute("value", "ERROR");
			}

			if(initNode.hasChild("action_quantity"))
			{
				m_targetLevel = GCTools.stringToInt(initNode.getChild("action_quantity").getAttribute("value", "0"));
			}
		}
		
		public string HobID
		{
			get { return m_rhob; }
		}
		
		public int TargetLevel
		{
			get { return m_targetLevel; }
		}
		
		public int CurrentLevel
		{
			get { return m_currentLevel; }
			set 
			{
				// Unlike ItemCollectionTask, lower values are accepted here, so a server update
				// can reduce progress. Only the upper bound is clamped.
				m_currentLevel = value;
				
				if(m_currentLevel > m_targetLevel)
				{
					m_currentLevel = m_targetLevel;
				}
			}
		}
		
		public override bool IsComplete
		{
			get 	
			{
				if( IsPurchased )
				{
					return true;
				}
				return (m_currentLevel >= m_targetLevel)? true : false;
			}
		}
		
		public override int TargetQuantity
		{
			get { return m_targetLevel; }
		}
		
		public override int CurrentQuantity
		{
			get{ return System.Math.Min(m_currentLevel, m_targetLevel); }
		}
		
		public override int PayMultiplyer
		{
			get { return Math.Max(m_targetLevel - m_currentLevel, 0); }
		}
	}
	
	
	/// <summary>
	/// Challenge hobs task specialized subclass.
	/// </summary>
	public class ChallengeHobsTask : Task
	{
		// members
		private int m_targetLevel;
		private int m_currentLevel;
		
		public ChallengeHobsTask(GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "challenge_hobs_task";			

			if(initNode.hasChild("action_quantity"))
			{
				m_targetLevel = GCTools.stringToInt(initNode.getChild("action_quantity").getAttribute("value", "0"));
			}
		}
		
		public int TargetLevel
		{
			get { return m_targetLevel; }
		}
		
		public int CurrentLevel
		{
			get { return m_currentLevel; }
			set 
			{
				m_currentLevel = value;
				
				if(m_currentLevel > m_targetLevel)
				{
					m_currentLevel = m_targetLevel;
				}
			}
		}
		
		public override bool IsComplete
		{
			get 	
			{
				if( IsPurchased )
				{
					return true;
				}
				return (m_currentLevel >= m_targetLevel)? true : false;
			}
		}
		
		public override int TargetQuantity
		{
			get { return m_targetLevel; }
		}
		
		public override int CurrentQuantity
		{
			get{ return System.Math.Min(m_currentLevel, m_targetLevel); }
		}
		
		public override int PayMultiplyer
		{
			get { return Math.Max(m_targetLevel - m_currentLevel, 0); }
		}
	}
	
	
	/// <summary>
	/// Leave gifts task specialized subclass.
	/// </summary>
	public class LeaveGiftsTask : Task
	{
		// members
		private int m_targetLevel;
		private int m_currentLevel;
		
		public LeaveGiftsTask(GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "leave_gifts_task";
			
			if(initNode.hasChild("action_quantity"))
			{
				m_targetLevel = GCTools.stringToInt(initNode.getChild("action_quantity").getAttribute("value", "0"));
			}
		}
		
		public int TargetLevel
		{
			get { return m_targetLevel; }
		}
		
		public int CurrentLevel
		{
			get { return m_currentLevel; }
			set 
			{
				m_currentLevel = value;
				
				if(m_currentLevel > m_targetLevel)
				{
					m_currentLevel = m_targetLevel;
				}
			}
		}
		
		public override bool IsComplete
		{
			get 	
			{
				if( IsPurchased )
				{
					return true;
				}
				return (m_currentLevel >= m_targetLevel)? true : false;
			}
		}
		
		public override int TargetQuantity
		{
			get { return TargetLevel; }
		}
		
		public override int CurrentQuantity
		{
			get{ return Math.Min(CurrentLevel, TargetLevel); }
		}
		
		public override int PayMultiplyer
		{
			// Same as target minus current, since CurrentQuantity is capped at the target.
			get { return Math.Max(TargetQuantity - CurrentQuantity, 0); }
		}
	}
	
	
	/// <summary>
	/// Visit friends task specialized subclass.
	/// </summary>
	public class VisitFriendsTask : Task
	{
		// members
		private int m_targetLevel;
		private int m_currentLevel;
		
		public VisitFriendsTask(GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "visit_friends_task";
			
			if(initNode.hasChild("action_quantity"))
			{
				m_targetLevel = GCTools.stringToInt(initNode.getChild("action_quantity").getAttribute("value", "0"));
			}
		}
		
		public int TargetLevel
		{
			get { return m_targetLevel; }
		}
		
		public int CurrentLevel
		{
			get { return m_currentLevel; }
			set 
			{
				m_currentLevel = value;
				
				if(m_currentLevel > m_targetLevel)
				{
					m_currentLevel = m_targetLevel;
				}
			}
		}
		
		public override bool IsComplete
		{
			get	
			{
				if( IsPurchased )
				{
					return true;
				}
				return (m_currentLevel >= m_targetLevel)? true : false;
			}
		}
		
		public override int TargetQuantity
		{
			get { return TargetLevel; }
		}
		
		public override int CurrentQuantity
		{
			get{ return Math.Min(CurrentLevel, TargetLevel); }
		}
		
		public override int PayMultiplyer
		{
			get { return Math.Max(TargetQuantity - CurrentQuantity, 0); }
		}
	}
	
	/// <summary>
	/// Variable check task specialized subclass.
	/// </summary>
	public class VariableCheckTask : Task
	{
		// members
		private int m_value;
		private string m_variable = string.Empty;
		
		public VariableCheckTask (GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "variable_check_task";
			if(initNode.hasChild("action_target"))
			{
				m_variable = initNode.getChild("action_target").getAttribute("value", "ERROR");
			}

			if(initNode.hasChild("action_quantity"))
			{
				// A missing action_quantity leaves m_value at 0.
				m_value = GCTools.stringToInt(initNode.getChild("action_quantity").getAttribute("value", "ERROR"));
			}
		}
		
		public string Variable
		{
			get { return m_variable; }
		}
		
		public int Value
		{
			get { return m_value; }
		}
		
		public override bool IsComplete
		{
			get
			{
				if( IsPurchased )
				{
					return true;
				}
				return (CurrentQuantity == 1) ? true : false;
			}
		}
		
		public override int TargetQuantity
		{
			get { return 1; }
		}
		
		public override int CurrentQuantity
		{
			get 
			{
				// Completion needs exact equality with the profile variable. A larger value counts
				// as 0, not as done.
				return (myProfileManager.currentProfile.getVar(m_variable) != m_value) ? 0 : 1;
			}
		}
		
		public override int PayMultiplyer
		{
			get { return 1; }
		}
	}

	
	/// <summary>
	/// Visit a Hidden Object specialized Task Subclass.
	/// </summary>
	public class VisitHobTask : Task
	{
		// members
		public bool Visited;
		private string m_rhob = string.Empty;
			
		public VisitHobTask (GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "visit_hob_task";
			if(initNode.hasChild("action_target"))
			{
				m_rhob = initNode.getChild("action_target").getAttribute("value", "ERROR");
			}
		}
		
		public string HobID
		{
			get { return m_rhob; }
		}
		
		public override bool IsComplete
		{
			get
			{
				if( IsPurchased )
				{
					return true;
				}
				// Visited is set only by UpdateTaskFromServer.
				return Visited;
			}
		}
		
		public override int TargetQuantity
		{
			get { return 1; }
		}
		
		public override int CurrentQuantity
		{
			get
			{
				if(Visited)
				{
					return 1;
				}
				return 0;
			}
		}
		
		public override int PayMultiplyer
		{
			get { return 1; }
		}
	}
	
	
	/// <summary>
	/// Episode complete task specialized subclass.
	/// </summary>
	public class EpisodeCompleteTask : Task
	{
		// members
		private string m_targetEpisode = string.Empty;
		
		public EpisodeCompleteTask (GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "episode_complete_task";
			if(initNode.hasChild("action_target"))
			{
				m_targetEpisode = initNode.getChild("action_target").getAttribute("value", "ERROR");
			}
		}
		
		public string TargetEpisode
		{
			get { return m_targetEpisode; }
		}
		
		public override bool IsComplete
		{
			get
			{
				if( IsPurchased )
				{
					return true;
				}
				return EpisodeManager.IsComplete(m_targetEpisode);
			}
		}
		
		public override int TargetQuantity
		{
			get { return 1; }
		}
		
		public override int CurrentQuantity
		{
			// Built on IsComplete, so a purchased task also reports 1.
			get{ return (IsComplete == true) ? 1 : 0; }
		}
		
		public override int PayMultiplyer
		{
			get { return 1; }
		}
	}
	
	
	/// <summary>
	/// Upgrade collection task specialized subclass.
	/// </summary>
	public class UpgradeCollectionTask : Task
	{
		// members
		private int m_targetRank;
		private string m_collection = string.Empty;
		
		public UpgradeCollectionTask(GCXmlNode initNode) : base(initNode)
		{
			m_tasktype = "upgrade_collection_task";
			if(initNode.hasChild("action_target"))
			{
				m_collection = initNode.getChild("action_target").getAttribute("value", "ERROR");
			}

			if(initNode.hasChild("action_quantity"))
			{
				m_targetRank = GCTools.stringToInt(initNode.getChild("action_quantity").getAttribute("value", "0"));
			}
		}
		
		public string CollectionID
		{
			get { return m_collection; }
		}
		
		public int TargetRank
		{
			get { return m_targetRank; }
		}
		
		public override bool IsComplete
		{
			get	
			{
				if( IsPurchased )
				{
					return true;
				}
				// An unknown collection ID counts as not complete rather than failing.
				Collection temp = Collection.GetCollection(m_collection);
				if(temp == null)
				{
					return false;
				}
				return (temp.Level >= m_targetRank) ? true : false;
			}
		}
		
		/// <summary>
		/// Progress is reported as 0 or 1. The rank comparison happens only in IsComplete.
		/// </summary>
		public override int TargetQuantity
		{
			get { return 1; }
		}
		
		public override int CurrentQuantity
		{
			get{ return (IsComplete == true) ? 1: 0; }
		}
		
		public override int PayMultiplyer
		{
			get { return 1; }
		}
	}
	
#endregion
		
#region Task Helper Subclasses
	
	/// <summary>
	/// TaskHelper is a base class that is populated from reading XML.
	/// It stores the definition of a task helper, which determines what the button below
	/// the quest buttons will do, and where they will do it.  An example of a helper would be 
	/// a scene helper whose target is a scene name (scene_101_cliffs) that says change the scene
	/// to that scene, so that the player can complete objectives or further the quest.
	/// </summary>
	public class TaskHelper
	{
		public string Target = string.Empty;
		public string Tooltip = string.Empty;
		public List<string> Parameters = new List<string>();
		
	
		public TaskHelper()
		{
		}
		
		/// <summary>
		/// Requires tooltip, target and parameters children. A tooltip of "none" becomes empty.
		/// </summary>
		public virtual void initFromXmlNode(GCXmlNode node)
		{
			Tooltip = node.getChild("tooltip").getAttribute("value");
			Target = node.getChild("target").getAttribute("value");
			Parameters = GCTools.csvToStringList( node.getChild("parameters").getAttribute("value") );
			
			if( Tooltip == "none" )
			{
				Tooltip = string.Empty;
			}
		}
		
		/// <summary>
		/// Closes the quest info window. Subclasses call this last, after starting their action.
		/// </summary>
		public virtual void Activate(Gui sender)
		{
			Gui_QuestInfoWindow theWindow = (Gui_QuestInfoWindow) GuiManager.current.getGui("quest_info");
			theWindow.Close();
		}
		
		/// <summary>
		/// No helper may run while the current scene is an episode.
		/// </summary>
		public virtual bool CanActivate()
		{
			// can't activate missions if we're playing in a hidden object.
			if( EpisodeManager.IsEpisode(Game.current.currentScene.name) )
			{
				return false;
			}
			return true;
		}
	}
	
	
	/// <summary>
	/// Scene helper is a TaskHelper that moves you to a new scene in the hub.
	/// </summary>
	public class SceneHelper : TaskHelper
	{
		public SceneHelper() : base() {}
		
		/// <summary>
		/// Needs the variable "_hub_" plus the full Target to be above 0. For example, Target
		/// "cliffs" checks "_hub_cliffs".
		/// </summary>
		public override bool CanActivate()
		{
			if(base.CanActivate() == false)
			{
				return false;
			}
			
			// check for the scene being unlocked
			if(EpisodeManager.IsEpisode(Game.current.currentScene.name) == false && Service.get<Service_Variables>().get("_hub_"+Target) > 0)
			{
				return true;
			}
			return false;
		}
		
		public override void Activate(Gui sender)
		{
			if(CanActivate() == true)
			{
				// populate the scene var
				SceneTransitionData transitionData = new SceneTransitionData();
				// The last '/' splits instance from scene. For example, "a/b/c" gives instance
				// "a/b" and scene "a/b/scene_c", while "cliffs" gives "hub/scene_cliffs".
				if(Target.Contains("/"))
				{
					transitionData.instanceID = Target.Substring(0, Target.LastIndexOf("/"));
					transitionData.secondSceneID = transitionData.instanceID + "/scene_" + Target.Substring(Target.LastIndexOf("/") + 1);
				}
				else
				{
					transitionData.instanceID = "hub";
					transitionData.secondSceneID = transitionData.instanceID + "/scene_"+Target;
				}

				// set up the transition data
				transitionData.fadeToBlack = true;
				transitionData.fadeFromBlack = true;
				transitionData.fadeOutMusic = false;
				transitionData.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
				transitionData.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");
				
				// open the scene!
				Game.current.currentScene.requestSceneChange(transitionData);
				base.Activate(sender);
			}
		}
	}
	
	
	/// <summary>
	/// Rhog helper is a TaskHelper that loads a hidden object.
	/// </summary>
	public class RhogHelper : TaskHelper
	{
		public RhogHelper() : base() {}
		
		public override bool CanActivate()
		{
			if(base.CanActivate() == false)
			{
				return false;
			}
			
			// check for the scene being unlocked
			if(EpisodeManager.IsEpisode(Game.current.currentScene.name) == false && Service.get<Service_Variables>().get("_hub_"+Target) > 0)
			{
				return true;
			}
			return false;
		}
		
		public override void Activate(Gui sender)
		{
			if(CanActivate() == true)
			{
				// load the map to do proper unloading
				Gui_MapScreen map = GuiManager.current.getGui("map") as Gui_MapScreen;
				map.Close();

				// populate the scene var
				Puzzle rhog = myProfileManager.currentProfile.puzzles.getByName(Parameters[0]);
				// A puzzle that is not ranked goes through the confirmation window. base.Activate
				// is not called then, so the quest info window stays open.
				if(rhog.RankedPuzzle == false)
				{
					Gui_HobRankedConfirmationWindow rhogConfirm = (Gui_HobRankedConfirmationWindow) GuiManager.current.getGui("hob_ranked_confirm");
					rhogConfirm.Open(Parameters[0], Target);
				}
				else
				{
					SceneTransitionData transitionData = new SceneTransitionData();
					transitionData.instanceID = "hub";
					transitionData.secondSceneID = transitionData.instanceID + "/scene_"+rhog.EntryScene;

					// this bit is leftover from hacking actually using this window properly
					myProfileManager.currentProfile.setVar("_pan", rhog.PanSide);
					// "_pan" is written before the scene change is requested so the new scene can
					// read it.
					transitionData.fadeToBlack = true;
					transitionData.fadeFromBlack = true;
					transitionData.fadeOutMusic = false;
					transitionData.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
					transitionData.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");
					
					// open the scene!
					Game.current.currentScene.requestSceneChange(transitionData);
					base.Activate(sender);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Exhibit helper is a TaskHelper that moves you to the starting scene of an item collection.
	/// </summary>
	public class ExhibitHelper : TaskHelper
	{
		public ExhibitHelper() : base() {}
		
		public override bool CanActivate()
		{
			if(base.CanActivate() == false)
			{
				return false;
			}
			
			// make sure we're not inside an episode
			if(EpisodeManager.IsEpisode(Game.current.currentScene.name) == false)
			{
				return true;
			}
			return false;
		}
		
		public override void Activate(Gui sender)
		{
			if(CanActivate() == true)
			{
				// load the map to do proper unloading
				Gui_MapScreen map = GuiManager.current.getGui("map") as Gui_MapScreen;
				map.Close();

				// populate the scene var
				ItemCollection exhibitSet = myProfileManager.currentProfile.GetCollection(Target);
				SceneTransitionData transitionData = new SceneTransitionData();
				// Target must be a collection ID known to the profile. Unlike SceneHelper, no
				// unlock variable is checked.
				myProfileManager.currentProfile.setVar("_pan", exhibitSet.PanSide);
				transitionData.instanceID = "hub";
				transitionData.secondSceneID = transitionData.instanceID + "/scene_" + exhibitSet.StartingScene;
				transitionData.fadeToBlack = true;
				transitionData.fadeFromBlack = true;
				transitionData.fadeOutMusic = false;
				transitionData.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
				transitionData.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");
				
				// open the scene!
				Game.current.currentScene.requestSceneChange(transitionData);
				base.Activate(sender);
			}
		}
	}
	
	
	/// <summary>
	/// Shop helper is a TaskHelper that opens the shop to a particular item.
	/// </summary>
	public class ShopHelper : TaskHelper
	{
		public ShopHelper() : base() {}
		
		public override void Activate(Gui sender)
		{
			// Activate does not consult CanActivate, so the shop opens even inside an episode.
			Gui_ShopWindow shopWindow = (Gui_ShopWindow) GuiManager.current.getGui("shop");
			shopWindow.openToItem(Target);
			base.Activate(sender);
		}
	}
	
	
	/// <summary>
	/// Memory helper is a TaskHelper that starts an Episode.
	/// </summary>
	public class MemoryHelper : TaskHelper
	{
		public MemoryHelper() : base() {}
		
		public override bool CanActivate()
		{
			// Refuses targets that are not episodes or are already complete. It repeats the
			// in-episode check instead of calling the base.
			if(EpisodeManager.IsEpisode(Target) == false || EpisodeManager.IsComplete(Target) == true)
			{
				return false;
			}
			if(EpisodeManager.IsEpisode(Game.current.currentScene.name) == true)
			{
				return false;
			}
			return true;
		}
		
		public override void Activate(Gui sender)
		{
			if(CanActivate() == true)
			{
				Gui_EpisodeConfirmationWindow window = (Gui_EpisodeConfirmationWindow)GuiManager.current.getGui("ep_confirm");
				// Parameters[0] is passed through to the confirmation window, so the parameters
				// list must not be empty.
				window.Open(Target, Parameters[0]);
				
				base.Activate(sender);
			}
		}
	}
	
#endregion
}
