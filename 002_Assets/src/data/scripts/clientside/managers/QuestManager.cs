/*
 * Loads quest definitions from an XML file into one static list shared by every instance, then
 * offers static methods keyed by quest ID that answer status questions, apply progress sent by the
 * server, and route game events (items collected, hobs visited, rank changes) into the matching
 * task progress. The first constructor call does the load, and every static method after that
 * assumes the list is filled. Many methods start by calling InitializeActiveQuests, which rewrites
 * IsActive on every quest, so only active quests receive event progress or are returned by the
 * selection helpers. Completed quests are handed to Service_Quests.AddCompletedQuest once all
 * their tasks report complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestManager
{
    /// <summary>
    /// Shared by all instances and static callers. It stays null until the first constructor call
    /// or Reset. Its order follows the XML file, and every ID lookup returns the first match.
    /// </summary>
    private static List<QuestData> quests;

    /// <summary>
    /// Loads only while the shared list is still null, so creating more instances neither reloads
    /// nor duplicates quest definitions.
    /// </summary>
    public QuestManager()
    {
        if (quests == null)
        {
            Initialize();
        }
    }

    private static void Initialize()
    {
        // When status is false the file did not load: the list keeps its earlier value (null on a
        // first load) and only a warning is logged.
        XmlFile quest_file = new XmlFile("data/xml/quests");
        if (quest_file.status)
        {
            // A new list is assigned before parsing, so a reload replaces the quest objects
            // instead of appending to the old ones.
            quests = new List<QuestData>();

            GCXmlNode rootNode = quest_file.root;
            GCXmlNode questNode = null;

            // Every <list> child is scanned without a break, so if several have type "quests" the
            // last one is the one used.
            foreach (GCXmlNode listNode in rootNode.getChildren("list"))
            {
                if (listNode.getAttribute("type") == "quests")
                {
                    questNode = listNode;
                }
            }

            if (questNode != null)
            {
                // Each <quest> child becomes one QuestData. Its ID, tasks, prereqs and flags come
                // from that node through the QuestData constructor.
                foreach (GCXmlNode individual_quest in questNode.getChildren("quest"))
                {
                    quests.Add(new QuestData(individual_quest));
                }
            }
            else
            {
                Debug.LogWarning("Quest root node not found!");
            }
        }
        else
        {
            Debug.LogWarning("Quests not found!");
        }
    }

    /// <summary>
    /// Clears and reloads from XML, which builds new QuestData objects, so progress held in the old
    /// ones is gone. It then recomputes IsActive for each quest and discards the returned list.
    /// </summary>
    public static void Reset()
    {
        quests.Clear();
        Initialize();
        InitializeActiveQuests();
    }

    /// <summary>
    /// The server sends completed IDs as plain objects, and ToString turns each into the ID string.
    /// IDs that match no loaded quest are skipped silently.
    /// </summary>
    public static void InitializeCompleteFromServer(List<object> completedQuests)
    {
        foreach(object quest_id in completedQuests) 
        {
            QuestData qd = GetQuestData(quest_id.ToString());
            if(qd != null) 
            {
                qd.InitializeCompletedFromServer();
            }
        }
    }

    /// <summary>
    /// Single-ID form of the overload above, with the same lookup and the same silent skip for
    /// unknown IDs.
    /// </summary>
    public static void InitializeCompleteFromServer(string quest)
    {
        QuestData qd = GetQuestData(quest);
        if (qd != null)
        {
            qd.InitializeCompletedFromServer();
        }
    }

    /// <summary>
    /// Each entry should be a dictionary holding "questId" and an optional "requirements" list.
    /// Entries that are not dictionaries, lack questId, or name an unknown quest are skipped. A
    /// quest is only marked begun when the "requirements" key is present.
    /// </summary>
    public static void InitializeActiveFromServer(List<object> activeQuests)
    {
        foreach (object quest in activeQuests)
        {
            System.Collections.Generic.Dictionary<string, object> quest_obj = quest as System.Collections.Generic.Dictionary<string, object>;

            if (quest_obj != null)
            {
                if (quest_obj.ContainsKey("questId"))
                {
                    QuestData qd = GetQuestData(quest_obj["questId"].ToString());
                    if (qd != null)
                    {
                        if (quest_obj.ContainsKey("requirements"))
                        {
                            // The quest is marked begun before any task progress is restored, so
                            // the task updates below apply to a quest that is already begun.
                            qd.InitializeBegunFromServer();

                            // Each requirement is a dictionary with "type" and optional "target"
                            // and "quantity". A missing target or quantity becomes an empty
                            // string, and int.Parse on that throws, which lands in the catch of
                            // the case being handled.
                            List<object> taskList = quest_obj["requirements"] as List<object>;
                            if (taskList != null)
                            {
                                foreach (object task in taskList)
                                {
                                    System.Collections.Generic.Dictionary<string, object> task_obj = task as System.Collections.Generic.Dictionary<string, object>;

                                    if (task_obj.ContainsKey("type"))
                                    {
                                        
                                        string target = task_obj.ContainsKey("target") ? task_obj["target"].ToString() : string.Empty;
                                        string quantity = task_obj.ContainsKey("quantity") ? task_obj["quantity"].ToString() : string.Empty;

                                        // This first switch restores counters. The server quantity
                                        // is subtracted from the task's TargetQuantity, so it acts
                                        // as the amount still needed. Example: TargetQuantity 10
                                        // and quantity "3" give CurrentLevel 7. The types that
                                        // only break here restore no counter in this step.
                                        switch (task_obj["type"].ToString().ToLower())
                                        {
                                            case "episode_complete_task":
                                                break;
                                            case "item_possession_task":
                                                break;
                                            case "level_up_task":
                                                break;
                                            case "variable_check_task":
                                                break;
                                            case "upgrade_collection_task":
                                                break;
                                            case "item_collection_task":

                                                // Only item collection tasks whose ItemID equals the
                                                // requirement's target receive the value.
                                                foreach (QuestData.Task qtask in qd.tasks)
                                                {
                                                    if (qtask is QuestData.ItemCollectionTask &&
                                                        (qtask as QuestData.ItemCollectionTask).ItemID == target)
                                                    {
                                                        // If the parse fails, CurrentLevel keeps its earlier
                                                        // value and a message is logged.
                                                        try
                                                        {
                                                            (qtask as QuestData.ItemCollectionTask).CurrentLevel = qtask.TargetQuantity - int.Parse(quantity);
                                                        }
                                                        catch
                                                        {
                                                            Debug.Log("Can't turn " + quantity + " into an 'int' in hob_mastery_task!!");
                                                        }
                                                    }

                                                }

                                                break;
                                            // For mastery, the rank comes from the current
                                            // profile's puzzle ranking for the target hob, not
                                            // from the server quantity.
                                            case "hob_mastery_task":
                                                foreach (QuestData.Task qtask in qd.tasks)
                                                {
                                                    if (qtask is QuestData.HobMasteryTask &&
                                                        (qtask as QuestData.HobMasteryTask).HobID == target)
                                                    {
                                                        (qtask as QuestData.HobMasteryTask).CurrentRank = myProfileManager.currentProfile.getPuzzleRanking(target);
                                                    }

                                                }
                                                break;
                                            case "find_num_of_hob_items_task":
                                                // Matched by HobID against the target and computed
                                                // the same way as the item collection case:
                                                // TargetQuantity minus the parsed quantity.
                                                foreach (QuestData.Task qtask in qd.tasks)
                                                {
                                                    if (qtask is QuestData.FindNumOfHobItemsTask &&
                                                        (qtask as QuestData.FindNumOfHobItemsTask).HobID == target)
                                                    {
                                                        try
                                                        {
                                                            (qtask as QuestData.FindNumOfHobItemsTask).CurrentLevel = qtask.TargetQuantity - int.Parse(quantity);
                                                        }
                                                        catch
                                                        {
                                                            Debug.Log("Can't turn " + quantity + " into an 'int' in find_num_of_hob_items_task!!");
                                                        }
                                                    }

                                                }
                                                break;
                                            // The target is not checked here, so every
                                            // ChallengeHobsTask in the quest gets the same
                                            // computed level. The same holds for the gift and
                                            // friend-visit cases below.
                                            case "challenge_hobs_task":
                                                foreach (QuestData.Task qtask in qd.tasks)
                                                {
                                                    if (qtask is QuestData.ChallengeHobsTask)
                                                    {
                                                        try
                                                        {
                                                            (qtask as QuestData.ChallengeHobsTask).CurrentLevel = qtask.TargetQuantity - int.Parse(quantity);
                                                        }
                                                        catch
                                                        {
                                                            Debug.Log("Can't turn " + quantity + " into an 'int' in challenge_hobs_task!!");
                                                        }
                                                    }
                                                }
                                                break;
                                            case "leave_gifts_task":
                                                foreach (QuestData.Task qtask in qd.tasks)
                                                {
                                                    if ( qtask is QuestData.LeaveGiftsTask)
                                                    {
                                                        try
                                                        {
                                                            (qtask as QuestData.LeaveGiftsTask).CurrentLevel = qtask.TargetQuantity - int.Parse(quantity);
                                                        }
                                                        catch
                                                        {
                                                            Debug.Log("Can't turn " + quantity + " into an 'int' in leave_gifts_task!!");
                                                        }
                                                    }
                                                }
                                                break;
                                            case "visit_friends_task":
                                                foreach (QuestData.Task qtask in qd.tasks)
                                                {
                                                    if (qtask is QuestData.VisitFriendsTask)
                                                    {
                                                        try
                                                        {
                                                            (qtask as QuestData.VisitFriendsTask).CurrentLevel = qtask.TargetQuantity - int.Parse(quantity);
                                                        }
                                                        catch
                                                        {
                                                            Debug.Log("Can't turn " + quantity + " into an 'int' in visit_friends_task!!");
                                                        }
                                                    }
                                                }
                                                break;
                                            // Matched by ActionTarget here, while VisitedHob
                                            // matches by HobID. Visited becomes true only when the
                                            // difference is exactly 1. Example: TargetQuantity 1
                                            // with quantity "0" gives 1, so visited. Quantity "1"
                                            // gives 0, so not visited.
                                            case "visit_hob_task":
                                                foreach (QuestData.Task qtask in qd.tasks)
                                                {
                                                    if (qtask is QuestData.VisitHobTask &&
                                                        qtask.ActionTarget == target)
                                                    {
                                                        try
                                                        {
                                                            (qtask as QuestData.VisitHobTask).Visited = (qtask.TargetQuantity - int.Parse(quantity)) == 1;
                                                        }
                                                        catch
                                                        {
                                                            Debug.Log("Can't turn " + quantity + " into an 'int' in visit_hob_task!!");
                                                        }
                                                    }
                                                }
                                                break;                                                                                                            
                                        }
                                    
                                        // Only the presence of "purchased" is checked, not its
                                        // value. This second switch runs after the counters are
                                        // restored and marks the matching tasks complete whatever
                                        // their counts are. level_up_task has no case here.
                                        if (task_obj.ContainsKey("purchased"))
                                        {
                                            switch (task_obj["type"].ToString().ToLower())
                                            {
                                                case "episode_complete_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.EpisodeCompleteTask && 
                                                            (qtask as QuestData.EpisodeCompleteTask).TargetEpisode == target)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "item_possession_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.ItemPossessionTask && 
                                                            (qtask as QuestData.ItemPossessionTask).ItemID == target)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "variable_check_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.VariableCheckTask && 
                                                            (qtask as QuestData.VariableCheckTask).Variable == target)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "upgrade_collection_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.UpgradeCollectionTask && 
                                                            (qtask as QuestData.UpgradeCollectionTask).CollectionID == target)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "item_collection_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.ItemCollectionTask && 
                                                            (qtask as QuestData.ItemCollectionTask).ItemID == target)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "hob_mastery_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.HobMasteryTask && 
                                                            (qtask as QuestData.HobMasteryTask).HobID == target)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "find_num_of_hob_items_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.FindNumOfHobItemsTask && 
                                                            (qtask as QuestData.FindNumOfHobItemsTask).HobID == target)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "challenge_hobs_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        // As in the counter switch, the challenge, gift,
                                                        // friend-visit and hob-visit types here ignore the
                                                        // target, so every task of that type in the quest is
                                                        // completed.
                                                        if (qtask is QuestData.ChallengeHobsTask)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "leave_gifts_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.LeaveGiftsTask)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "visit_friends_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.VisitFriendsTask)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                                case "visit_hob_task":
                                                    foreach (QuestData.Task qtask in qd.tasks)
                                                    {
                                                        if (qtask is QuestData.VisitHobTask)
                                                        {
                                                            qtask.SetTaskToComplete();
                                                        }
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }

                            }
                        }                        
                    }

                    // After each entry whose quest was found, a quest whose tasks now all report
                    // complete and that is not yet complete goes to the quest service. CanComplete
                    // looks the quest up again by its ID.
                    if (qd != null && CanComplete(qd.ID) && !qd.IsComplete)
                    {
                        Service.get<Service_Quests>().AddCompletedQuest(qd);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Everything from the last "/" on is dropped before comparing: "q1/step2" becomes "q1" and
    /// "a/b/c" becomes "a/b". Names with no slash are used as they are. The lookup is a linear scan
    /// that returns on the first matching ID.
    /// </summary>
    public static bool IsQuest(string name)
    {
        if (name.Contains("/"))
        {
            name = name.Substring(0, name.LastIndexOf("/"));
        }

        foreach (QuestData qd in quests)
        {
            if (qd.ID == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Performs the same trimming and ID comparison as IsQuest. It matches on ID, not on any
    /// display name.
    /// </summary>
    public static bool IsQuestByName(string name)
    {
        if (name.Contains("/"))
        {
            name = name.Substring(0, name.LastIndexOf("/"));
        }

        foreach (QuestData qd in quests)
        {
            if (qd.ID == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same completion call as the server load path, on the first quest with that ID.
    /// Unknown names do nothing.
    /// </summary>
    public static void SetCompleteInClientOnly(string name)
    {
        if (name.Contains("/"))
        {
            name = name.Substring(0, name.LastIndexOf("/"));
        }

        foreach (QuestData qd in quests)
        {
            if (qd.ID == name)
            {
                qd.InitializeCompletedFromServer();
                return;
            }
        }
    }

    /// <summary>
    /// Calls OfficiallyCompleteQuest on the first quest whose ID matches after trimming. Unknown
    /// names are ignored without any warning.
    /// </summary>
    public static void SetCompleteAndNotifyServer(string name)
    {
        if (name.Contains("/"))
        {
            name = name.Substring(0, name.LastIndexOf("/"));
        }

        foreach (QuestData qd in quests)
        {
            if (qd.ID == name)
            {
                qd.OfficiallyCompleteQuest();
                return;
            }
        }
    }

    /// <summary>
    /// Returns false for unknown names, so a prerequisite naming a missing quest always counts as
    /// incomplete in CanBegin and InitializeActiveQuests.
    /// </summary>
    public static bool IsComplete(string name)
    {
        if (name.Contains("/"))
        {
            name = name.Substring(0, name.LastIndexOf("/"));
        }

        foreach (QuestData qd in quests)
        {
            if (qd.ID == name)
            {
                return qd.IsComplete;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a new list on each call, in definition order. Changing that list does not change the
    /// shared quest list.
    /// </summary>
    public static List<QuestData> GetCompletedQuests()
    {
        List<QuestData> ql = new List<QuestData>();
        foreach (QuestData qd in quests)
        {
            if (qd.IsComplete)
            {
                ql.Add(qd);
            }
        }
        return ql;
    }

    /// <summary>
    /// True only when the quest exists, is not already complete, and every task reports complete.
    /// An incomplete quest with no tasks returns true. Unknown names return false.
    /// </summary>
    public static bool CanComplete(string name)
    {
        if (name.Contains("/"))
        {
            name = name.Substring(0, name.LastIndexOf("/"));
        }

        foreach (QuestData qd in quests)
        {
            if (qd.ID == name)
            {
                if (qd.IsComplete)
                {
                    return false;
                }

                foreach (QuestData.Task task in qd.tasks)
                {
                    if (!task.IsComplete)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Has three results: -1 for an unknown name, 0 when the quest is not Available or a
    /// prerequisite is incomplete, and 1 otherwise. Unlike InitializeActiveQuests, it does not look
    /// at IsComplete or RunOnce.
    /// </summary>
    public static int CanBegin(string name)
    {
        if (name.Contains("/"))
        {
            name = name.Substring(0, name.LastIndexOf("/"));
        }

        foreach (QuestData qd in quests)
        {
            if (qd.ID == name)
            {
                if (!qd.Available)
                {
                    return 0;
                }

                foreach (string prereq_name in qd.prereqs)
                {
                    if (!IsComplete(prereq_name))
                    {
                        return 0;
                    }
                }
                return 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns null for unknown names, so callers must null-check, as the server init methods above
    /// do.
    /// </summary>
    public static QuestData GetQuestData(string name)
    {
        if (name.Contains("/"))
        {
            name = name.Substring(0, name.LastIndexOf("/"));
        }

        foreach (QuestData qd in quests)
        {
            if (qd.ID == name)
            {
                return qd;
            }
        }
        return null;
    }

    /// <summary>
    /// Recomputes on every call, and as a side effect rewrites IsActive on every loaded quest.
    /// </summary>
    public static List<QuestData> GetActiveQuests()
    {
        return InitializeActiveQuests();
    }

    /// <summary>
    /// A quest is active when it is Available, all its prerequisites are complete, and it is not
    /// both complete and RunOnce. Example: an available, completed quest with RunOnce false and
    /// prereqs done stays active. IsActive is written on each quest, including false values.
    /// </summary>
    private static List<QuestData> InitializeActiveQuests()
    {
        List<QuestData> ql = new List<QuestData>();
        foreach (QuestData qd in quests)
        {
            bool is_available = qd.Available;
            foreach (string prereq_name in qd.prereqs)
            {
                if (!IsComplete(prereq_name))
                {
                    is_available = false;
                }
            }

            if (qd.IsComplete && qd.RunOnce)
            {
                is_available = false;
            }

            qd.IsActive = is_available;
            if (qd.IsActive)
            {
                ql.Add(qd);
            }
        }

        return ql;
    }

    /// <summary>
    /// OfficiallyBeginQuest runs on every active quest each time, including quests begun on earlier
    /// calls. Any active quest that can now complete is then passed to the quest service.
    /// </summary>
    public static void UnlockNewQuests()
    {
        List<QuestData> ql = InitializeActiveQuests();
        foreach (QuestData q in ql)
        {
            q.OfficiallyBeginQuest();
            if (CanComplete(q.ID))
            {
                Service.get<Service_Quests>().AddCompletedQuest(q);
            }
        }
    }

    /// <summary>
    /// Adds i to each FindNumOfHobItemsTask for that hob, but only in currently active quests, so
    /// inactive quests do not build up progress. No upper limit is applied here.
    /// </summary>
    public static void AddHobCollectionItems(string hobID, int i)
    {
        List<QuestData> ql = InitializeActiveQuests();
        foreach (QuestData q in ql)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.FindNumOfHobItemsTask && (t as QuestData.FindNumOfHobItemsTask).HobID == hobID)
                {
                    (t as QuestData.FindNumOfHobItemsTask).CurrentLevel += i;
                }
            }
        }
    }

    /// <summary>
    /// Matches tasks by HobID and only ever sets Visited to true. It never clears it.
    /// </summary>
    public static void VisitedHob(string hobID)
    {
        List<QuestData> ql = InitializeActiveQuests();
        foreach (QuestData q in ql)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.VisitHobTask && (t as QuestData.VisitHobTask).HobID == hobID)
                {
                    (t as QuestData.VisitHobTask).Visited = true;
                }
            }
        }
    }

    /// <summary>
    /// The rank is read once from the current profile and assigned, not added, to every matching
    /// mastery task in the active quests.
    /// </summary>
    public static void RankedUpInHob(string hobID)
    {
        List<QuestData> ql = InitializeActiveQuests();
        short newRank = myProfileManager.currentProfile.getPuzzleRanking(hobID);

        foreach (QuestData q in ql)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.HobMasteryTask && (t as QuestData.HobMasteryTask).HobID == hobID)
                {
                    (t as QuestData.HobMasteryTask).CurrentRank = newRank;
                }
            }
        }
    }

    /// <summary>
    /// Counts one unit of the item through the overload below.
    /// </summary>
    public static void CollectedItem(string itemID)
    {
        CollectedItem(itemID, 1);
    }

    /// <summary>
    /// The profile item is fetched once before the loop and is only read when a matching task
    /// exists. Progress counts only if that item is in hand, is a material, or can be purchased.
    /// </summary>
    public static void CollectedItem(string itemID, int quantity)
    {
        List<QuestData> ql = InitializeActiveQuests();
        InventoryItem ii = myProfileManager.currentProfile.getItem(itemID);

        string log = string.Empty;
        foreach (QuestData q in ql)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.ItemCollectionTask && (t as QuestData.ItemCollectionTask).ItemID == itemID)
                {                    
                    if (ii.Status == ItemStatus.IN_HAND || ii.IsMaterial || ii.IsPurchaseable)
                    {
                        (t as QuestData.ItemCollectionTask).CurrentLevel += quantity;
                    }
                }
            }
        }

        if (log != string.Empty)
        {
            Debug.Log(log);
        }
    }

    /// <summary>
    /// Joins quest IDs with "~|~": ["a","b","c"] gives "a~|~b~|~c". An empty list gives an empty
    /// string.
    /// </summary>
    public static string GetServerStringFromQuests(List<QuestData> questList)
    {
        string str = string.Empty;

        foreach (QuestData qd in questList)
        {
            if (str != string.Empty)
                str += "~|~";

            str += qd.ID;
        }

        return str;
    }

    /// <summary>
    /// Picks active quests with an EpisodeCompleteTask for this episode, and also any active quest
    /// that has an ItemCollectionTask, whatever episode is passed. The Contains checks keep each
    /// quest once, in quest-list order.
    /// </summary>
    public static List<QuestData> GetEpisodeCompleteQuests(string episodeID)
    {
        List<QuestData> qds = InitializeActiveQuests();
        List<QuestData> qds_chosen = new List<QuestData>();
        foreach (QuestData q in qds)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.EpisodeCompleteTask && (t as QuestData.EpisodeCompleteTask).TargetEpisode == episodeID && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
                if(t is QuestData.ItemCollectionTask && !qds_chosen.Contains(q)){
                    qds_chosen.Add(q);
                }
            }
        }
        return qds_chosen;
    }

    /// <summary>
    /// Picks active quests that have an item collection or item possession task for this exact item
    /// ID, each quest at most once.
    /// </summary>
    public static List<QuestData> GetItemCollectionCompleteQuests(string itemID)
    {
        List<QuestData> qds = InitializeActiveQuests();
        List<QuestData> qds_chosen = new List<QuestData>();
        foreach (QuestData q in qds)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.ItemCollectionTask && (t as QuestData.ItemCollectionTask).ItemID == itemID && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
                if (t is QuestData.ItemPossessionTask && (t as QuestData.ItemPossessionTask).ItemID == itemID && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
            }
        }
        return qds_chosen;
    }

    /// <summary>
    /// Same as the overload above without the item filter: any active quest with an item collection
    /// or possession task, each added once.
    /// </summary>
    public static List<QuestData> GetItemCollectionCompleteQuests()
    {
        List<QuestData> qds = InitializeActiveQuests();
        List<QuestData> qds_chosen = new List<QuestData>();
        foreach (QuestData q in qds)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.ItemCollectionTask && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
                if (t is QuestData.ItemPossessionTask && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
            }
        }
        return qds_chosen;
    }

    /// <summary>
    /// Picks active quests with a mastery task for the given hob ID. No other task type is
    /// considered.
    /// </summary>
    public static List<QuestData> GetHobMasteryCompleteQuests(string rhogID)
    {
        List<QuestData> qds = InitializeActiveQuests();
        List<QuestData> qds_chosen = new List<QuestData>();
        foreach (QuestData q in qds)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.HobMasteryTask && (t as QuestData.HobMasteryTask).HobID == rhogID && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
            }
        }
        return qds_chosen;
    }

    /// <summary>
    /// Picks active quests with a mastery or find-items task for the hob, plus any active quest
    /// that has an ItemCollectionTask, whatever hob is passed.
    /// </summary>
    public static List<QuestData> GetHobCompleteQuests(string rhogID)
    {
        List<QuestData> qds = InitializeActiveQuests();
        List<QuestData> qds_chosen = new List<QuestData>();
        foreach (QuestData q in qds)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.HobMasteryTask && (t as QuestData.HobMasteryTask).HobID == rhogID && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
                 if (t is QuestData.FindNumOfHobItemsTask && (t as QuestData.FindNumOfHobItemsTask).HobID == rhogID && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
                 if (t is QuestData.ItemCollectionTask && !qds_chosen.Contains(q))
                 {
                     qds_chosen.Add(q);
                 }
            }
        }
        return qds_chosen;
    }

    /// <summary>
    /// Picks active quests whose VariableCheckTask names this variable ID, each quest at most once.
    /// </summary>
    public static List<QuestData> GetSetVariableCompleteQuests(string variableID)
    {
        List<QuestData> qds = InitializeActiveQuests();
        List<QuestData> qds_chosen = new List<QuestData>();
        foreach (QuestData q in qds)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.VariableCheckTask && (t as QuestData.VariableCheckTask).Variable == variableID && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
            }
        }
        return qds_chosen;
    }

    /// <summary>
    /// Matched by HobID, in the same way as VisitedHob. The server restore path matches by
    /// ActionTarget instead.
    /// </summary>
    public static List<QuestData> GetVisitHobCompleteQuests(string hobID)
    {
        List<QuestData> qds = InitializeActiveQuests();
        List<QuestData> qds_chosen = new List<QuestData>();
        foreach (QuestData q in qds)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.VisitHobTask && (t as QuestData.VisitHobTask).HobID == hobID && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q);
                }
            }
        }
        return qds_chosen;
    }

    /// <summary>
    /// Picks active quests with an UpgradeCollectionTask for this collection, plus any active quest
    /// that has an ItemCollectionTask, whatever collection is passed.
    /// </summary>
    public static List<QuestData> GetCollectionCompleteQuests(string collectionID)
    {
        List<QuestData> qds = InitializeActiveQuests();
        List<QuestData> qds_chosen = new List<QuestData>();
        foreach (QuestData q in qds)
        {
            foreach (QuestData.Task t in q.tasks)
            {
                if (t is QuestData.UpgradeCollectionTask && (t as QuestData.UpgradeCollectionTask).CollectionID == collectionID && !qds_chosen.Contains(q))
                {
                    qds_chosen.Add(q); 
                }
                if( t is QuestData.ItemCollectionTask && !qds_chosen.Contains(q)){
                    qds_chosen.Add(q);
                }
            }
        }
        return qds_chosen;
    }

}
