/*
 * Tracks story objectives loaded from data/xml/objectives and turns them into hints for the
 * player. Objective holds one entry's text, portrait and a state stored as an integer-backed enum.
 * Service_Objectives keeps the list ordered by ascending priority, changes states by id, saves and
 * restores them through a string-to-int dictionary, and accepts state from the server. attemptHint
 * gives one of three hints: a forced hint for nextHintForced, a hint from Service_RHog while it is
 * active, or a hint for the lowest-numbered active objective. It then either points a particle
 * trail at the target through createParticle or shows the hint text as a thought when the target
 * is in another scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Objective
{
    /// <summary>
    /// Only 0, 1 and 31 are named. The casts in setObjective and StateInitialize accept any int,
    /// and any other value reads as neither active nor complete.
    /// </summary>
    public enum ObjectiveState
    {
        INACTIVE = 0,
        ACTIVE = 1,
        COMPLETE = 31
    }

    private string id;
    private int priority = 1;
    private ObjectiveState _state;
    public ObjectiveState state { get { return _state; } }

    public string journalText;
    public string journalLink;
    public string hintLocation;
    public string hintText;
    public string portrait;
    public Alignment portraitSide;
    public String speaker;

    /// <summary>
    /// Reads attributes from one XML node; priority defaults to 1. portrait keeps only the file
    /// name after the last '/', or the whole path when there is no '/'. When no speaker is given,
    /// speaker becomes the portrait name up to its last '_': "images/hero_smile" gives portrait
    /// "hero_smile" and speaker "hero".
    /// </summary>
    public Objective(GCXmlNode initNode)
    {
        id = initNode.getAttribute("id");
        priority = GCTools.stringToInt(initNode.getAttribute("priority", "1"));
        journalText = initNode.getAttribute("journal_text");
        journalLink = initNode.getAttribute("journal_link");
        hintLocation = initNode.getAttribute("hint_location");
        hintText = initNode.getAttribute("hint_text");
        speaker = initNode.getAttribute("speaker", String.Empty);

        string portraitFile = initNode.getAttribute("portrait_image");
        if (!String.IsNullOrEmpty(portraitFile))
        {
            portrait = portraitFile.Substring(portraitFile.LastIndexOf("/") + 1);

            if (String.IsNullOrEmpty(speaker))
            {
                string characterName = portrait;
                if (characterName.Contains("_"))
                {
                    characterName = characterName.Substring(0, characterName.LastIndexOf("_"));
                }
                speaker = characterName;
            }
        }

        portraitSide = GCTools.stringToAlignment(initNode.getAttribute("portrait_side"), Alignment.LEFT);
    }

    public int getPriority()
    {
        return priority;
    }

    public string getId()
    {
        return id;
    }

    public bool isActive()
    {
        bool result = false;
        if (state == ObjectiveState.ACTIVE)
        {
            result = true;
        }
        return result;
    }

    public bool isComplete()
    {
        bool result = false;
        if (state == ObjectiveState.COMPLETE)
        {
            result = true;
        }
        return result;
    }

    public void disableObjective()
    {
        _state = ObjectiveState.INACTIVE;
    }

    public void activateObjective()
    {
        _state = ObjectiveState.ACTIVE;
    }

    public void completeObjective()
    {
        _state = ObjectiveState.COMPLETE;
    }

    /// <summary>
    /// A value of -1 is resolved relative to the current state: INACTIVE (0) becomes ACTIVE (1),
    /// and ACTIVE (1) becomes the unnamed value 2. Any other value is cast directly.
    /// </summary>
    public void setObjective(int value)
    {
        if (value == -1)
        {
            // if the objective is set to -1 then make it jump to the next condition
            value = (int)state + 1;
        }

        _state = (ObjectiveState)value;
    }
    /// <summary>
    /// Sets the objective to the correct state. 
    /// This should only be used when first setting it up during initialization.
    /// If after the initialization use activateObjective() or completeObjective()
    /// respectively in order to jump directly to that state.
    /// </summary>
    public void StateInitialize(ObjectiveState s)
    {
        _state = s;
    }

    /// <summary>
    /// Server values arrive as long and are narrowed to int before the enum cast.
    /// </summary>
    public void StateInitialize(long s)
    {
        _state = (ObjectiveState)(int)s;
    }
}
public class Service_Objectives
{
    /// <summary>
    /// Stays null until initalize reads the XML file successfully, and every other method here
    /// iterates it, so initalize must run first.
    /// </summary>
    public List<Objective> objs;
    /// <summary>
    /// Id of an objective whose hint the next attemptHint must give; it is cleared only after that
    /// hint is actually shown.
    /// </summary>
    public string nextHintForced = string.Empty;
    public List<String> usedObjectives = new List<String>();
    /// <summary>
    /// Cached on the first createParticle call; the particle trail starts from this transform's
    /// screen position.
    /// </summary>
    private Transform hintOrigin;

    public void initalize()
    {
        XmlFile file = new XmlFile("data/xml/objectives");
        if (file.status)
        {
            objs = new List<Objective>();

            GCXmlNode root = file.root;

            foreach (GCXmlNode node in root.children)
            {
                Objective currentObj = new Objective(node);

                // Priorities must be unique. A second objective with an existing priority is
                // logged and dropped, so the list holds at most one entry per priority.
                if (GetObjectiveByPriority(currentObj.getPriority()) == null)
                {
                    objs.Add(currentObj);
                }
                else
                {
                    Debug.LogWarning("Objectives> WARNING: The Objective " + currentObj.getId() + " cannot be added, as its priority already exists in the list!!");
                }
            }

            // Ascending order, so lower priority numbers come first.
            SortObjectives(objs);
        }
        else
        {
            Debug.LogWarning("Objectives not found!");
        }
    }

    public void SortObjectives(List<Objective> objectiveList)
    {
        objectiveList.Sort(objComparison);
    }


    private int objComparison(Objective o1, Objective o2)
    {
        if (o1.getPriority() > o2.getPriority()) return 1;
        else if (o1.getPriority() < o2.getPriority()) return -1;
        return 0;
    }


    /// <summary>
    /// Linear search returning the first match, or null.
    /// </summary>
    public Objective GetObjectiveByPriority(int priority)
    {
        foreach (Objective o in objs)
        {
            if (o.getPriority() == priority)
            {
                return o;
            }
        }
        return null;
    }

    static int compareObjectivePriorities(Objective a, Objective b)
    {
        if (a.getPriority() < b.getPriority()) return 1;
        if (a.getPriority() > b.getPriority()) return -1;
        return 0;
    }
    

    /// <summary>
    /// Returns a filtered copy sorted ascending, so index 0 is the active objective with the
    /// smallest priority number; doObjectiveHint relies on that.
    /// </summary>
    public List<Objective> getActive()
    {
        List<Objective> result = new List<Objective>();

        foreach (Objective o in objs)
        {
            if (o.isActive())
            {
                result.Add(o);
            }
        }

        SortObjectives(result);

        return result;
    }

    public List<Objective> getComplete()
    {
        List<Objective> result = new List<Objective>();

        foreach (Objective o in objs)
        {
            if (o.isComplete())
            {
                result.Add(o);
            }
        }

        SortObjectives(result);

        return result;
    }



    /// <summary>
    /// Dictionary.Add throws on an existing key, so the dictionary passed in must not already hold
    /// any of these ids. States are written as their integer values, so COMPLETE is written as 31.
    /// </summary>
    internal void getData(ref Dictionary<string, int> objectiveData)
    {
        if (objs.Count > 0)
        {
            foreach (Objective o in objs)
            {
                objectiveData.Add(o.getId(), (int)o.state);
            }
        }
    }

    /// <summary>
    /// Restores states through setObjective, so a stored -1 advances the current state rather than
    /// setting it. Objectives whose ids are missing from the dictionary keep their state, and
    /// entries without a matching objective are ignored.
    /// </summary>
    internal void addData(ref Dictionary<string, int> objectiveData)
    {
        if (objs.Count > 0)
        {
            foreach (Objective o in objs)
            {
                if (objectiveData.ContainsKey(o.getId()))
                {
                    o.setObjective(objectiveData[o.getId()]);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when a hint was given for an objective not yet listed in the
    /// used_objectives user property; a repeat hint can still be displayed and return false. The
    /// scene is told a hint was used before any check, so that happens even when nothing is shown.
    /// </summary>
    internal bool attemptHint(bool forceHint)
    {
        bool shouldUpdateObjectivesRunDna = true;
        //this notifies the current scene that a hint was used
        Game.current.currentScene.hintUsed();

        if (!String.IsNullOrEmpty(nextHintForced))
        {
            // The forced id is looked up through the profile's objectives. An unknown id returns
            // false and leaves nextHintForced set.
            Objective objectiveForced = myProfileManager.currentProfile.objectives.getObjective(nextHintForced);
            if (objectiveForced == null)
            {
                return false;
            }
            if (myProfileManager.currentProfile.getUserProperty("used_objectives").Contains(nextHintForced))
            {
                shouldUpdateObjectivesRunDna = false;
            }
            else
            {
                myProfileManager.currentProfile.setUserProperty("used_objectives", nextHintForced);
            }

            // hintLocation holds a scene suffix and a widget path: with CurrentInstance "ch1" and
            // hintLocation "kitchen,drawer", the target is widget path "drawer" in scene
            // "ch1/scene_kitchen".
            List<string> tokens = new List<string>(objectiveForced.hintLocation.Split(',')); 


            if (Game.current.currentScene.id == (Game.current.CurrentInstance + "/scene_" + tokens[0]))
            {
                // the widget is on the current screen

                Widget whatToFind = Game.current.currentScene.getWidgetByPathSafe(tokens[1]);

                if (whatToFind != null)
                {
                    // A widget inside an inactive SubScene is replaced by that SubScene as the
                    // target; in every other case the widget itself is targeted.
                    if (whatToFind.getParent() is SubScene && whatToFind.getParent().ActiveEnabled)
                    {
                        createParticle(whatToFind);
                    }
                    else if (whatToFind.getParent() is SubScene && !whatToFind.getParent().ActiveEnabled)
                    {
                        createParticle(whatToFind.getParent());
                    }
                    else
                    {
                        createParticle(whatToFind);
                    }
                    Analytics.lastHintUsed = nextHintForced;
                    // Cleared only on success, so a failed forced hint is tried again on the next
                    // call.
                    nextHintForced = string.Empty;
                    if (shouldUpdateObjectivesRunDna)
                    {
                        return true;
                    }
                    return false;

                }
                // the widget could not be found on the screen
                else
                {
                    return false;
                }
            }
            else
            {
                // When the target is in another scene, the hint text is shown as a thought
                // instead, with no speaker, unlike doObjectiveHint. With no hint text nothing is
                // shown and the forced id is kept.
                if (!String.IsNullOrEmpty(objectiveForced.hintText))
                {
                    Service_Sound.play(SoundsManager.requestAudioClip("ui_hint"), SoundType.EFFECT);

                    Game.current.thought(objectiveForced.hintText, objectiveForced.portrait, objectiveForced.portraitSide, string.Empty, new Point2D(), string.Empty);
                    Analytics.lastHintUsed = nextHintForced;
                    nextHintForced = string.Empty;
                    if (shouldUpdateObjectivesRunDna)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }
        else //normal hint, not forced
        {
            // Without a forced hint, whether Service_RHog is active decides between its item hint
            // and an objective hint.
            if (Service.get<Service_RHog>().isActive)
            {
                //normal hints for rub hog scenes
                if (doRhogHint()) return true;
            }
            else
            {
                //normal hints for objectives
                if (doObjectiveHint()) return true;
            }
        }

        //if non of the conditions above are met, the hintOrigin doesn't know where to point to
        return false;
    }

    /// <summary>
    /// Hints the first active objective. When it is in another scene, the thought and sound play
    /// and lastHintUsed is set before the used_objectives check, so a repeat hint is still shown
    /// but returns false. When it is in this scene and its widget cannot be found, the method
    /// returns false without showing or recording anything.
    /// </summary>
    private bool doObjectiveHint()
    {
        //if no hint was forced, find the first active objective that has a hint marker
        List<Objective> objectives = getActive();
        if (objectives.Count > 0)
        {
            List<string> tokens = new List<string>(objectives[0].hintLocation.Split(',')); 
            if (Game.current.currentScene.id != (Game.current.CurrentInstance + "/scene_" + tokens[0]))
            {
                Game.current.thought(objectives[0].hintText, objectives[0].portrait, objectives[0].portraitSide, string.Empty, new Point2D(), objectives[0].speaker);
                Service_Sound.play(SoundsManager.requestAudioClip("ui_hint"), SoundType.EFFECT);
                Analytics.lastHintUsed = objectives[0].getId();

                if (myProfileManager.currentProfile.getUserProperty("used_objectives").Contains(Analytics.lastHintUsed))
                    return false;
                
                myProfileManager.currentProfile.setUserProperty("used_objectives", Analytics.lastHintUsed);

                //need this to check to see if the hints should decrement
                return true;
            }
            else
            {
                Widget whatToFind = Game.current.currentScene.getWidgetByPathSafe(tokens[1]);
                if (whatToFind != null)
                {
                    if (whatToFind.getParent() is SubScene && whatToFind.getParent().ActiveEnabled)
                    {
                        createParticle(whatToFind);
                    }
                    else if (whatToFind.getParent() is SubScene && !whatToFind.getParent().ActiveEnabled)
                    {
                        createParticle(whatToFind.getParent());
                    }
                    else
                    {
                        createParticle(whatToFind);
                    }
                    Analytics.lastHintUsed = objectives[0].getId();

                    if (myProfileManager.currentProfile.getUserProperty("used_objectives").Contains(Analytics.lastHintUsed))
                        return false;

                    myProfileManager.currentProfile.setUserProperty("used_objectives", Analytics.lastHintUsed);
                    //need this to check to see if the hints should decrement
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Plays the hint sound, spawns a HintTrail particle if the prefab loads, and computes the
    /// target's screen position. The side effects on the target still happen when no particle is
    /// created: the current subscene closes for widgets not under a SubScene, and a
    /// FlourishableItem gets showWhereIAm.
    /// </summary>
    private void createParticle(Widget whatToFind)
    {
        //grab the origin of the hint if we haven't already
        if (hintOrigin == null)
        {
            hintOrigin = GuiManager.current.getGui("HintOrigin").transform;
        }

        Service_Sound.play(SoundsManager.requestAudioClip("ui_hint"), SoundType.EFFECT);
        GameObject poofPrefab = myBundleManager.loadPrefabFromAssetBundle("PreFabs/HintTrail");  
        HideHintParticle hintParticle = null;
        if (poofPrefab != null)
        {
            hintParticle = ((GameObject)UnityEngine.Object.Instantiate(poofPrefab)).GetComponent<HideHintParticle>();
            hintParticle.name = "(Particle) " + whatToFind.name;            
            hintParticle.gameObject.layer = LayerMask.NameToLayer("GUI Particles");
        }

        Vector3 toLocation = Vector3.zero;
        //if the widget is a subscene
        if (whatToFind is SubScene)
        {
            // For a SubScene target, its hintLocation is used with y negated, taken through the
            // scene transform to world space and then to screen space.
            toLocation.x = whatToFind.hintLocation.x;
            toLocation.y = -whatToFind.hintLocation.y;
            //get yerself a world point
            toLocation = Game.current.gameCamera.cachedCamera.WorldToScreenPoint(Game.current.currentScene.transform.TransformPoint(toLocation));
        }
        else
        {
            // Otherwise the point is the centre of the mouse area offset from the local position,
            // with the y offset subtracted: local position (100, 50) and area centre (20, 10) give
            // (120, 40).
            Rect r = whatToFind.getMouseArea();

            Vector3 itemPos = whatToFind.transform.localPosition;
            toLocation.x = itemPos.x + r.center.x;
            toLocation.y = whatToFind.transform.localPosition.y - r.center.y;

            if (whatToFind.getParent() is SubScene)
            {
                SubScene ss = whatToFind.getParent() as SubScene;
                // Under a SubScene the point is converted by the SubScene itself. Otherwise the
                // camera converts it, and the open subscene is closed only after the position has
                // been read.
                toLocation = ss.LocalToScreen(toLocation);
            }
            else
            {
                toLocation = Game.current.gameCamera.cachedCamera.WorldToScreenPoint(whatToFind.transform.parent.TransformPoint(toLocation));
                Game.current.currentScene.closeCurrentSubscene();
            }

            //If this is a flourishable item we should show it!
            if (whatToFind is FlourishableItem)
            {
                ((FlourishableItem)whatToFind).showWhereIAm();
            }
        }

        if (hintParticle != null)
        {
            Vector3 fromLocation = Vector3.zero;

            // Without a HintOrigin the trail starts from the zero vector.
            if (hintOrigin != null)
            {
                Camera cam = NGUITools.FindCameraForLayer(hintOrigin.gameObject.layer);
                fromLocation = cam.WorldToScreenPoint(hintOrigin.transform.position);
            }
            
            // Both ends get z = 10 before setupHintParticle receives them.
            fromLocation.z = 10;
            toLocation.z = 10;
            hintParticle.setupHintParticle(fromLocation, toLocation);
        }
    }


    /// <summary>
    /// Takes the item Service_RHog offers for a hint and resets its current hint before pointing a
    /// particle at it; returns false when no item is offered.
    /// </summary>
    private bool doRhogHint()
    {

        RHItem hintItem = Service.get<Service_RHog>().getHintableItem();
        Service.get<Service_RHog>().ResetCurrentHint();
        return doRhogHint(hintItem);
    }


    public bool doRhogBombHint()
    {

        RHItem hintItem = Service.get<Service_RHog>().getHintableItem(); //get items on screen
        return doRhogBombHint(hintItem);
    }

    /// <summary>
    /// Succeeds only when InstantCollect on the item returns true; in that case the obj_bomb_hint
    /// item is logged and HintWasUsed is set.
    /// </summary>
    public bool doRhogBombHint(RHItem item)
    {
        if (item != null)
        {
            if (item.InstantCollect())
            {
                Analytics.ItemUsedEvent(myProfileManager.currentProfile.inventory.getItemByName("obj_bomb_hint"), item.id);
                Service.get<Service_RHog>().HintWasUsed = true;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Any non-null item gets a particle and sets HintWasUsed, and the obj_spyglass_hint item is
    /// logged.
    /// </summary>
    public bool doRhogHint(RHItem hintable)
    {
        if (hintable != null)
        {
            createParticle(hintable);
            Service.get<Service_RHog>().HintWasUsed = true;
            Analytics.ItemUsedEvent(myProfileManager.currentProfile.inventory.getItemByName("obj_spyglass_hint"), hintable.id);
            return true;

        }
        return false;//fall back case, nothing left to hint!
    }


    internal void activate(string objectiveID)
    {
        activate(objectiveID, 1);
    }
    /// <summary>
    /// Applies to every objective with this id. An initialState of 1 activates only from INACTIVE,
    /// leaving ACTIVE and COMPLETE alone. Any other value goes through setObjective, so -1 advances
    /// one step, for example INACTIVE to ACTIVE, and other numbers are set directly.
    /// </summary>
    internal void activate(string objectiveID, int initialState)
    {
        foreach (Objective o in objs)
        {
            if (o.getId() == objectiveID)
            {
                if (initialState == 1)
                {
                    if (o.state == Objective.ObjectiveState.INACTIVE)
                    {
                        o.activateObjective();
                    }
                }
                else
                {
                    o.setObjective(initialState);
                }
            }
        }
    }

    /// <summary>
    /// Completes from INACTIVE or ACTIVE only; objectives already COMPLETE or in an unnamed numeric
    /// state are left unchanged.
    /// </summary>
    internal void complete(string objectiveID)
    {
        foreach (Objective o in objs)
        {
            if (o.getId() == objectiveID)
            {
                if(o.state == Objective.ObjectiveState.INACTIVE ||
                    o.state == Objective.ObjectiveState.ACTIVE)
                {
                    o.completeObjective();
                }
            }
        }
    }

    internal void disable(string objectiveID)
    {
        foreach (Objective o in objs)
        {
            if (o.getId() == objectiveID && o.state != Objective.ObjectiveState.INACTIVE)
            {
                o.disableObjective();
            }
        }
    }


    /// <summary>
    /// Maps the three state names to their members and otherwise parses the text as a number, so
    /// "31" gives COMPLETE. Text that neither names a state nor parses changes nothing, and so does
    /// an unknown id. Unlike setObjective, -1 is stored as it is.
    /// </summary>
    public void InitializeObjectiveFromServer(string id, string state)
    {
        Objective o = getObjective(id);
        if (o != null)
        {
            if (state == "INACTIVE")
            {
                o.StateInitialize(Objective.ObjectiveState.INACTIVE);
            }
            else if (state == "ACTIVE")
            {
                o.StateInitialize(Objective.ObjectiveState.ACTIVE);
            }
            else if (state == "COMPLETE")
            {
                o.StateInitialize(Objective.ObjectiveState.COMPLETE);
            }
            else
            {
                long val = 0;
                bool parsed = GCTools.TryParseInt64(state, out val);
                if (parsed)
                {
                    o.StateInitialize(val);
                }
            }
        }
    }
    public void InitializeObjectiveFromServer(string id, long s)
    {
        Objective o = getObjective(id);
        if (o != null)
        {
            o.StateInitialize(s);
        }
    }
    
    /// <summary>
    /// Returns the first objective with the id, or null.
    /// </summary>
    internal Objective getObjective(string objectiveID)
    {
        foreach (Objective o in objs)
        {
            if (o.getId() == objectiveID)
            {
                return o;
            }
        }
        return null;
    }
}
