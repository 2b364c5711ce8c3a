/*
 * Manages Unity asset bundles that are downloaded or read from the cache through WWW, keyed in
 * m_bundleObjects by lowercase folder path. Each Bundle runs its own state machine (Unloaded,
 * Loading, BackgroundLoading, Loaded). Its patch bundles load and unload with it and are searched
 * before it. The service holds slots for the current episode, scene and instance bundles, plus
 * per-scene additional bundles and startup bundles. It answers resource requests by searching
 * these in a fixed order, and it feeds a priority queue of background loads built from XML
 * triggers and groups. Update must run every frame: it advances each bundle's download and starts
 * at most one queued background load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

/// <summary>
/// Call StartNewLoad before TransitionToSceneBundles, because the transition appends to
/// m_inProgressBundles and that list is only created in StartNewLoad. Call ParseXML before queuing
/// by trigger or changing scenes, because triggers and the per-scene extra bundles only exist after
/// it has run.
/// </summary>
public class Service_BundleLoader : Service
{
    private const ThreadPriority LOADING_THREAD_PRIORITY = ThreadPriority.High;
    private const ThreadPriority BACKGROUND_THREAD_PRIORITY = ThreadPriority.BelowNormal;
    /// <summary>
    /// Update starts a queued background request only when no bundle is loading in the foreground
    /// and fewer than this many are background loading.
    /// </summary>
    private const int MAX_SIMULTANEOUS_BACKGROUND_LOADS = 2;

    /// <summary>
    /// Unloaded is 0, so a new Bundle starts Unloaded without any explicit assignment.
    /// </summary>
    private enum BundleState
    {
        Unloaded = 0,
        Loading,
        BackgroundLoading,
        Loaded,
    }

    /// <summary>
    /// Wraps one bundle and its WWW download. Every transition goes through ChangeState, which
    /// picks a handler by the current state. A target that handler does not list is silently
    /// ignored. For example, asking a BackgroundLoading bundle to unload does nothing, so its
    /// download keeps running.
    /// </summary>
    private class Bundle
    {
        /// <summary>
        /// Created when the bundle leaves Unloaded. It is disposed and set to null when the bundle
        /// returns to Unloaded, whether by an unload or by a failed download in Update.
        /// </summary>
        protected WWW m_www;
        protected BundleState m_bundleState;
        protected string m_path = string.Empty;
        protected string m_parent = string.Empty;
        protected string m_id = string.Empty;
        protected int m_bundleversion = 1;
        /// <summary>
        /// Kept sorted by path through AddPatch. Load, BackgroundLoad, Unload, the Is* checks and
        /// Progress all visit these before or alongside this bundle.
        /// </summary>
        protected List<Bundle> m_patchBundles = new List<Bundle>();
        /// <summary>
        /// -1 means unset. The start time is written only on the first download this bundle ever
        /// begins, and the end time on its first arrival at Loaded. LoadDurationInSeconds therefore
        /// reports only that first load.
        /// </summary>
        protected float m_loadStartTime = -1;
        protected float m_loadEndTime = -1;

        public Bundle(string p, string id, int v)
        {
            m_path = p;
            m_bundleversion = v;
            m_id = id;
        }

        /// <summary>
        /// Same as the other constructor, but it also records a parent name, which is only stored
        /// and exposed through Parent.
        /// </summary>
        public Bundle(string pt, string id, string p, int v)
        {
            m_parent = pt;
            m_path = p;
            m_bundleversion = v;
            m_id = id;
        }

        //----------------------------------------------------------
        //Private Accessors
        //---------------------------------------------------------
        protected AssetBundle Assets
        {
            // Returns null until the WWW exists, has finished and has no error. LoadResource
            // therefore finds nothing in a bundle that is in flight, failed or unloaded.
            get
            { 
                if (m_www == null)
                    return null;
                if (!m_www.isDone)
                    return null;
                if (m_www.error != null)
                    return null;
                return m_www.assetBundle;
            }
        }

        //-----------------------------------------------------------
        //Public Methods
        //
        // Bundle: load the bundle.  do not call load if it's already loaded!
        // Bundle: unloading the bundle.  do not call unload if it's not loaded.
        // Bundle: update  - Checks to see if an asset bundle was loaded on a background thread.
        // Bundle: IsLoaded - returns true if it's loaded. 
        // Bundle: LoadResource - returns a resource object of a bundle. 
        // Bundle: Version - returns the version number of the bundle.
        // Bundle: Path - returns the path of the asset bundle.
        //-----------------------------------------------------------
        public void Load()
        {
            // Patches are started before this bundle. Calling Load on a bundle that is already
            // Loading or Loaded changes nothing.
            foreach (Bundle b in m_patchBundles)
            {
                b.Load();
            }
            // From BackgroundLoading this promotes the running download to foreground priority
            // instead of starting a new one.
            ChangeState(BundleState.Loading);
        }
        public void Unload()
        {
            foreach (Bundle b in m_patchBundles)
            {
                b.Unload();
            }
            // The effect depends on the state. A Loaded bundle is freed. A Loading bundle is freed
            // only if it is already cached; otherwise it is demoted to a background load. A
            // BackgroundLoading bundle keeps downloading.
            ChangeState(BundleState.Unloaded);
        }

        public void BackgroundLoad()
        {
            foreach (Bundle b in m_patchBundles)
            {
                b.BackgroundLoad();
            }
            // From Loading this lowers the priority of the running download. From Unloaded it
            // starts nothing if this version is already cached.
            ChangeState(BundleState.BackgroundLoading);
        }

        /// <summary>
        /// The caller's requested state is checked against the current state, so the same target
        /// can be accepted from one state and ignored from another.
        /// </summary>
        private void ChangeState(BundleState newState)
        {
            if (m_bundleState == newState)
            {
                return;
            }

            switch (m_bundleState)
            {
                case BundleState.Unloaded:
                    ChangeStateFromUnloadedTo(newState);
                    break;
                case BundleState.Loading:
                    ChangeStateFromLoadingTo(newState);
                    break;
                case BundleState.BackgroundLoading:
                    ChangeStateFromBackgroundLoadingTo(newState);
                    break;
                case BundleState.Loaded:
                    ChangeStateFromLoadedTo(newState);
                    break;
            }
        }

        private void ChangeStateFromUnloadedTo(BundleState newState)
        {
            if (m_bundleState == newState)
            {
                return;
            }

            if (newState != BundleState.Loading && newState != BundleState.BackgroundLoading)
            {
                return;
            }

            // The data is already cached, so there is nothing to prefetch and the bundle stays
            // Unloaded.
            if (newState == BundleState.BackgroundLoading && this.IsCached)
            {
                return;
            }

            // This is only logged. Execution continues and the old WWW reference is overwritten by
            // the new download.
            if (m_www != null)
            {
                Debug.LogError("Logic error! - WWW object should be null");
            }

            try
            {
                String path = m_path;
                // The query string carries Main.Version, so a path p is requested as p?version=
                // followed by that value. The cache entry, however, is keyed by m_bundleversion,
                // passed below.
                path += "?version=" + Main.Version.ToString();

                // LoadFromCacheOrDownload serves the bundle from the cache when that version is
                // present. Otherwise it downloads the bundle and stores it under that version.
                m_www = WWW.LoadFromCacheOrDownload(path, m_bundleversion);

                if( m_www != null)
                {
                    // The state changes only once a WWW exists. On a null result or an exception
                    // the bundle stays Unloaded, so a later Load can try again.
                    m_bundleState = newState;
                    if (m_bundleState == BundleState.Loading)
                    {
                        m_www.threadPriority = LOADING_THREAD_PRIORITY;
                    }
                    else
                    {
                        m_www.threadPriority = BACKGROUND_THREAD_PRIORITY;
                    }
                    if (m_loadStartTime == -1)
                    {
                        m_loadStartTime = Time.realtimeSinceStartup;
                        m_loadEndTime = -1;
                    }
                }
                else
                {
                    Debug.Log("Failed to load asset bundle: " + m_path);
                }
            }
            catch (System.Exception e)
            {
                // Only the exception message is logged. The exception is not rethrown and the
                // state is unchanged.
                Debug.LogError("There was an exception while loading an Asset Bundle.\n" +
                        "Exception Text:\n" + e.Message);
            }
        }

        private void ChangeStateFromLoadingTo(BundleState newState)
        {
            if (m_bundleState == newState)
            {
                return;
            }

            // Loading may go to BackgroundLoading, Loaded or Unloaded. Any other target is
            // dropped.
            if (newState != BundleState.BackgroundLoading && newState != BundleState.Loaded && newState != BundleState.Unloaded)
            {
                return;
            }

            if (m_www == null)
            {
                Debug.LogError("Logic error! - WWW object should not be null");
            }

            if (newState == BundleState.BackgroundLoading)
            {
                m_bundleState = newState;
                // The same download continues at the lower background priority.
                m_www.threadPriority = BACKGROUND_THREAD_PRIORITY;
            }
            else if (newState == BundleState.Loaded)
            {
                // This is only logged. The state still becomes Loaded.
                if (!m_www.isDone)
                {
                    Debug.LogError("Logic error! - Changing from loading to loaded but load isn't actually finished!");
                }

                m_bundleState = newState;
                if (m_loadEndTime == -1)
                {
                    m_loadEndTime = Time.realtimeSinceStartup;
                }
            }
            else if (newState == BundleState.Unloaded)
            {
                // A foreground load is cancelled outright only when its data is already cached.
                // Otherwise it is demoted and keeps downloading at background priority. Update
                // later moves it to Loaded, and that path unloads it again, leaving the data in
                // the cache.
                if (this.IsCached)
                {
                    m_bundleState = newState;

                    if (m_www != null)
                    {
                        if (m_www.assetBundle != null)
                        {
                            // Unload(false) releases the bundle's own data but leaves alive any
                            // objects already loaded from it.
                            m_www.assetBundle.Unload(false);
                        }
                        m_www.Dispose();
                        m_www = null;
                    }
                }
                else
                {
                    // The request to unload becomes a demotion, so IsBackgroundLoading now reports
                    // true for this bundle.
                    newState = BundleState.BackgroundLoading;
                    m_bundleState = newState;
                    m_www.threadPriority = BACKGROUND_THREAD_PRIORITY;
                }
            }
        }

        /// <summary>
        /// Only Loading and Loaded are handled. A request for Unloaded falls through the switch and
        /// the download continues.
        /// </summary>
        private void ChangeStateFromBackgroundLoadingTo(BundleState newState)
        {
            if (m_bundleState == newState)
            {
                return;
            }

            switch (newState)
            {
                case BundleState.Loading:
                case BundleState.Loaded:
                    if (m_www == null)
                    {
                        Debug.LogError("Logic error! - WWW object should not be null");
                    }
                    if (newState == BundleState.Loading)
                    {
                        m_bundleState = newState;
                        // The same download is promoted to foreground priority.
                        m_www.threadPriority = LOADING_THREAD_PRIORITY;
                    }
                    else if (newState == BundleState.Loaded)
                    {
                        if (!m_www.isDone)
                        {
                            Debug.LogError("Logic error! - Changing from background loading to loaded but load isn't actually finished!");
                        }

                        // We go through the unload function here to clean up our www object so that it doesn't hold a reference to the asset bundle.
                        // This will prevent us being able to in-place activate the asset bundle that this object currently represents.
                        //
                        m_bundleState = newState;
                        if (m_loadEndTime == -1)
                        {
                            m_loadEndTime = Time.realtimeSinceStartup;
                        }

                        // The state is already Loaded here, so Unload takes the Loaded to Unloaded
                        // path and also unloads the patches. A finished background load therefore
                        // ends Unloaded with its data in the cache, and a later Load reads it from
                        // the cache.
                        Unload();
                    }
                    break;
            }
        }

        private void ChangeStateFromLoadedTo(BundleState newState)
        {
            if (m_bundleState == newState)
            {
                return;
            }

            // A loaded bundle can only be unloaded. Load and BackgroundLoad on it do nothing.
            if (newState != BundleState.Unloaded)
            {
                return;
            }

            if (m_www == null)
            {
                Debug.LogError("Logic error! - WWW object should not be null");
            }

            if (newState != BundleState.Unloaded)
            {
                Debug.LogError("Logic error! - Invalid state");
            }

            // This is basically the functionality of doing the Unloaded case above but without the 
            // stuff that would keep us from going from loaded->unloaded (ie. we can't go from loading/background loading to unloaded)
            //
            if (newState == BundleState.Unloaded)
            {
                // The state changes first, then the asset bundle and WWW are released, as in the
                // cached branch of ChangeStateFromLoadingTo.
                m_bundleState = newState;

                if (m_www != null)
                {
                    if (m_www.assetBundle != null)
                    {
                        m_www.assetBundle.Unload(false);
                    }
                    m_www.Dispose();
                    m_www = null;
                }
            }
        }

        /// <summary>
        /// Polls only this bundle's own WWW, not its patches. A failed download is reset to
        /// Unloaded directly, bypassing ChangeState, so a later Load starts fresh. A successful one
        /// goes through ChangeState(Loaded), whose handler depends on whether it was a foreground
        /// or a background load.
        /// </summary>
        public void Update()
        {
            if (m_bundleState == BundleState.Loading || m_bundleState == BundleState.BackgroundLoading)
            {
                if (m_www != null && m_www.isDone)
                {
                    if (m_www.error != null)
                    {
                        Debug.LogError("Bundle finished loading but there was an error!!!!:" + m_www.error + " Path:" + m_path);
                        m_bundleState = BundleState.Unloaded;
                        m_www.Dispose();
                        m_www = null;
                    }
                    else
                    {
                        ChangeState(BundleState.Loaded);
                    }
                }
            }
        }

        /// <summary>
        /// Patches are searched in path order and the first hit wins. The bundle itself then tries
        /// three names in turn. For example, with m_id "ep1/" and str "hero" it tries "ep1/hero",
        /// then "hero", then "resources/hero".
        /// </summary>
        public UnityEngine.Object LoadResource(string str, Type type)
        {
            foreach (Bundle b in m_patchBundles)
            {
                UnityEngine.Object obj = b.LoadResource(str, type);
                if (obj != null)
                    return obj;
            }

            // Assets is null unless this bundle holds a finished, error-free WWW, which in
            // practice means a bundle that reached Loaded through a foreground load.
            if (Assets != null)
            {
                if (Assets.Contains(m_id + str))
                {
                    return Assets.Load(m_id + str, type);
                }
                else if (Assets.Contains(str))
                {
                    return Assets.Load(str, type);
                }
                else if (Assets.Contains("resources/" + str))
                {
                    return Assets.Load("resources/" + str, type);
                }
            }

            return null;
        }

        /// <summary>
        /// A patch whose Path equals one already present is ignored. The list is re-sorted with the
        /// culture-sensitive string.Compare, which fixes the order LoadResource searches it in.
        /// </summary>
        public void AddPatch(Bundle b)
        {
            if (m_patchBundles.Find(delegate(Bundle bundle) { return bundle.Path == b.Path; }) == null)
            {
                m_patchBundles.Add(b);
                m_patchBundles.Sort(SortPatches);
            }
        }

        private int SortPatches(Bundle b1, Bundle b2)
        {
            return string.Compare(b1.Path, b2.Path);
        }

        //------------------------------------------------------------
        //accessor
        //-----------------------------------------------------------
        public int Version
        {
            get
            {
                return m_bundleversion;
            }
        }

        public string Path
        {
            get
            {
                return m_path;
            }
            set
            {
                m_path = value;
            }
        }

        public string Parent
        {
            get
            {
                return m_parent;
            }
            set
            {
                m_parent = value;
            }
        }

        /// <summary>
        /// True only when every patch and this bundle are Loaded. IsLoading and IsBackgroundLoading
        /// below are true when any of them is in that state.
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                foreach (Bundle b in m_patchBundles)
                {
                    if (!b.IsLoaded)
                        return false;
                }
                return (m_bundleState == BundleState.Loaded);
            }
        }

        public bool IsLoading
        {
            get
            {
                foreach (Bundle b in m_patchBundles)
                {
                    if (b.IsLoading)
                        return true;
                }
                return (m_bundleState == BundleState.Loading);
            }
        }

        public bool IsBackgroundLoading
        {
            get
            {
                foreach (Bundle b in m_patchBundles)
                {
                    if (b.IsBackgroundLoading)
                        return true;
                }
                return (m_bundleState == BundleState.BackgroundLoading);
            }
        }

        /// <summary>
        /// Averages this bundle and its patches, counting a finished WWW as 1 and a missing WWW as
        /// 0. For example, patches at 1.0 and 0.5 with this bundle at 0.0 give 1.5 / 3 = 0.5.
        /// </summary>
        public float Progress
        {
            get
            {
                float progress = 0f;
                foreach (Bundle b in m_patchBundles)
                {
                    progress += b.Progress;
                }
                if (m_www != null)
                {
                    if (m_www.isDone)
                        progress += 1f;
                    else
                        progress += m_www.progress;
                }
                return progress / (m_patchBundles.Count + 1);
            }
        }

        /// <summary>
        /// Checks the cache by Path and Version without the version query string added when
        /// downloading.
        /// </summary>
        public bool IsCached
        {
            get
            {
                return Caching.IsVersionCached(Path, Version);
            }
        }

        public List<Bundle> PatchBundles
        {
            get
            {
                return m_patchBundles;
            }
        }

        /// <summary>
        /// Returns 0 until both timestamps exist. Otherwise it returns seconds of real time,
        /// unaffected by time scaling.
        /// </summary>
        public float LoadDurationInSeconds
        {
            get
            { 
                if (m_loadStartTime != -1 && m_loadEndTime != -1)
                {
                    return ( m_loadEndTime - m_loadStartTime );
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// A queued background load. m_priority is public because the queue's sort reads it directly,
    /// and lower numbers are served first.
    /// </summary>
    private class BackgroundLoadRequest
    {
        private string m_path;
        public int m_priority;

        public BackgroundLoadRequest(string path, int priority)
        {
            m_path = path;
            m_priority = priority;
        }

        public string Path
        {
            get
            {
                return m_path;
            }
        }

        public int Priority
        {
            get
            {
                return m_priority;
            }
            set
            {
                m_priority = value;
            }
        }
    }

    /// <summary>
    /// A named set of bundles to background-load, given directly and through shared groups. The
    /// service queues them all at once through QueueBackgroundLoadAssetBundlesForTrigger.
    /// </summary>
    private class BackgroundLoadTrigger
    {
        private string m_triggerName;
        private Dictionary<string, BackgroundLoadGroup> m_groupsToLoad;
        private Dictionary<string, BackgroundLoadRequest> m_bundlesToLoad;

        public BackgroundLoadTrigger(string triggerName)
        {
            m_triggerName = triggerName;
            m_groupsToLoad = new Dictionary<string, BackgroundLoadGroup>();
            m_bundlesToLoad = new Dictionary<string, BackgroundLoadRequest>();
        }

        /// <summary>
        /// The first group added under a name is kept, and later groups with the same name are
        /// ignored.
        /// </summary>
        public void AddGroup(BackgroundLoadGroup group)
        {
            if (!m_groupsToLoad.ContainsKey(group.Name))
            {
                m_groupsToLoad.Add(group.Name, group);
            }
        }

        /// <summary>
        /// The first request for a path is kept, including its priority. A missing trailing slash
        /// only produces a warning; the path is still stored exactly as given.
        /// </summary>
        public void AddBundle(string bundlePath, int priority)
        {
            if (!m_bundlesToLoad.ContainsKey(bundlePath))
            {
                // Making sure the path ends in a '/' like the paths in the manifests
                if (!bundlePath.EndsWith("/"))
                {
                    Debug.LogWarning("BackgroundLoadTrigger.AddBundle() bundle name doesn't end with a forward slash!  Should be [" + bundlePath + "/] for trigger [" + m_triggerName + "]");
                }

                m_bundlesToLoad.Add(bundlePath, new BackgroundLoadRequest(bundlePath, priority));
            }
        }

        /// <summary>
        /// Builds a new list on each call. Group requests are added before the trigger's own, and
        /// only the first request for each path is kept. On a clash, the group's priority therefore
        /// wins. The list holds the stored request objects themselves.
        /// </summary>
        public List<BackgroundLoadRequest> BundlesToLoad
        {
            get
            {
                Dictionary<string, BackgroundLoadRequest> uniqueBundles = new Dictionary<string, BackgroundLoadRequest>();
                List<BackgroundLoadRequest> distinctBundles = new List<BackgroundLoadRequest>();

                foreach (BackgroundLoadGroup group in m_groupsToLoad.Values)
                {
                    foreach (BackgroundLoadRequest req in group.BundlesToLoad.Values)
                    {
                        if (!uniqueBundles.ContainsKey(req.Path))
                        {
                            uniqueBundles.Add(req.Path, req);
                            distinctBundles.Add(req);
                        }
                    }
                }

                foreach (BackgroundLoadRequest req in m_bundlesToLoad.Values)
                {
                    if (!uniqueBundles.ContainsKey(req.Path))
                    {
                        uniqueBundles.Add(req.Path, req);
                        distinctBundles.Add(req);
                    }
                }

                return distinctBundles;
            }
        }
    }

    /// <summary>
    /// One group can be referenced by several triggers. Each trigger keeps a reference to the same
    /// instance built in ParseXML.
    /// </summary>
    private class BackgroundLoadGroup
    {
        private string m_groupName;
        private Dictionary<string, BackgroundLoadRequest> m_bundlesToLoad;

        public BackgroundLoadGroup(string groupName)
        {
            m_groupName = groupName;
            m_bundlesToLoad = new Dictionary<string, BackgroundLoadRequest>();
        }

        public string Name
        {
            get
            {
                return m_groupName;
            }
        }

        public Dictionary<string, BackgroundLoadRequest> BundlesToLoad
        {
            get
            {
                return m_bundlesToLoad;
            }
        }

        public void AddBundle(string bundlePath, int priority)
        {
            if (!m_bundlesToLoad.ContainsKey(bundlePath))
            {
                // Making sure the path ends in a '/' like the paths in the manifests
                if (!bundlePath.EndsWith("/"))
                {
                    Debug.LogWarning("BackgroundLoadGroup.AddBundle() bundle name doesn't end with a forward slash!  Should be [" + bundlePath + "/] for group [" + m_groupName + "]");
                }

                m_bundlesToLoad.Add(bundlePath, new BackgroundLoadRequest(bundlePath, priority));
            }
        }
    }

    //------------------------------------------------------------
    //members variables.
    //------------------------------------------------------------
    private Dictionary<string, Bundle> m_bundleObjects = new Dictionary<string, Bundle>();
    /// <summary>
    /// The three scene slots are replaced in TransitionToSceneBundles, searched first by
    /// LoadSharedResource, and cleared by ClearBundles.
    /// </summary>
    private Bundle m_episodeBundle = null;
    private Bundle m_sceneBundle = null;
    private Bundle m_instanceBundle = null;
    /// <summary>
    /// Null when the current scene needs no extra bundles. It is rebuilt whenever the instance ID
    /// used in TransitionToSceneBundles changes.
    /// </summary>
    private List<Bundle> m_additionalRequiredBundles = null;
    /// <summary>
    /// Created on the first call to InitStartupBundles and only ever appended to.
    /// </summary>
    private List<Bundle> m_startupBundles = null;
    /// <summary>
    /// Kept sorted by ascending priority. Update removes and starts entries from the front.
    /// </summary>
    private List<BackgroundLoadRequest> m_backgroundLoadRequestQueue = new List<BackgroundLoadRequest>();
    private Dictionary<string, BackgroundLoadGroup> m_triggerGroups = new Dictionary<string, BackgroundLoadGroup>();
    private Dictionary<string, BackgroundLoadTrigger> m_triggers = new Dictionary<string, BackgroundLoadTrigger>();
    /// <summary>
    /// Scene key mapped to extra bundle keys, filled by ParseXML. The entry "skip" suppresses
    /// loading of extras for that scene.
    /// </summary>
    private Dictionary<string, List<string>> m_sceneNameToAdditionalBundlesToLoadDictionary = new Dictionary<string, List<string>>();
    /// <summary>
    /// Keys of the slot bundles started since the last StartNewLoad. It is null until StartNewLoad
    /// first runs, and CurrentBundlesProgress averages over it.
    /// </summary>
    private List<string> m_inProgressBundles = null;
    private string m_episodeName = string.Empty;
    private string m_sceneName = string.Empty;
    private string m_instanceName = string.Empty;
    /// <summary>
    /// Holds the last instanceID passed to TransitionToSceneBundles. The extra-bundle set is
    /// rebuilt only when a different one arrives.
    /// </summary>
    private string m_combinedEpisodeAndSceneID = string.Empty;
    private bool m_isInitialized = false;
    /// <summary>
    /// Set at the start of ParseXML, so the XML is read at most once even if parsing throws.
    /// </summary>
    private bool m_parsedXML = false;

    /// <summary>
    /// Any exception from enumerateBundles is swallowed, so constructing the service never fails
    /// because of it.
    /// </summary>
    public Service_BundleLoader()
    {
        try
        {
            enumerateBundles();
        }
        catch
        {
        }
    }

    //------------------------------------------------------------------
    // Public interface
    // Loading Bundles is now using the AssetBundle.Load paradigm.  This will eventually just be a 
    // mirror of AssetBundle.Load, but for right now we'll leave it with all the crappy wrapping around
    // it that provides defaults in the case where someone can't specify a Type.  These are all down to the
    // C# AssetBundle.Load type or C# AssetBundle.Load(string, type).
    // 
    //-----------------------------------------------------------------
    //

    public bool IsInitialized
    {
        get { return m_isInitialized; }
    }

    /// <summary>
    /// Searches the instance bundle, then the episode and scene bundles, then the additional
    /// bundles and finally the startup bundles. The first non-null object wins.
    /// </summary>
    public UnityEngine.Object LoadSharedResource(string str, System.Type type)
    {
        UnityEngine.Object obj = null;

        if (m_instanceBundle != null)
        {
            obj = m_instanceBundle.LoadResource(str, type);
            if (obj != null)
            {
                return obj;
            }
        }

        if (m_episodeBundle != null)
        {
            obj = m_episodeBundle.LoadResource(str, type);
            if (obj != null)
            {
                return obj;
            }
        }

        if (m_sceneBundle != null)
        {
            obj = m_sceneBundle.LoadResource(str, type);
            if (obj != null)
            {
                return obj;
            }
        }

        if (m_additionalRequiredBundles != null)
        {
            foreach (Bundle b in m_additionalRequiredBundles)
            {
                obj = b.LoadResource(str, type);
                if (obj != null)
                {
                    return obj;
                }
            }
        }

        if (m_startupBundles != null)
        {
            foreach (Bundle b in m_startupBundles)
            {
                obj = b.LoadResource(str, type);
                if (obj != null)
                {
                    return obj;
                }
            }
        }

        // Reached only when every search failed, so the result here is null.
        return obj;
    }

    /// <summary>
    /// Averages only bundles that are Loading or Loaded, so background loads do not count. For
    /// example, two such bundles at 1.0 and 0.4 give 0.7. With none it returns 0.
    /// </summary>
    public float Progress
    {
        get
        {
            float bundleCount = 0;
            float bundleProgressCumulative = 0;
            foreach (string key in m_bundleObjects.Keys)
            {
                if (m_bundleObjects[key].IsLoading || m_bundleObjects[key].IsLoaded)
                {
                    bundleProgressCumulative += m_bundleObjects[key].Progress;
                    bundleCount++;
                }
            }
            if (bundleCount > 0)
            {
                return bundleProgressCumulative / bundleCount;
            }
            else
            {
                return 0f;
            }
        }
    }

    /// <summary>
    /// Returns 1 when InitStartupBundles has never run and 0 when startup bundles exist but none is
    /// loading or loaded.
    /// </summary>
    public float StartupBundlesProgress
    {
        get
        {
            float bundleCount = 0;
            float bundleProgressCumulative = 0;
            if (m_startupBundles != null)
            {
                foreach (Bundle b in m_startupBundles)
                {
                    if (b.IsLoading || b.IsLoaded)
                    {
                        bundleProgressCumulative += b.Progress;
                        bundleCount++;
                    }
                }
                if (bundleCount > 0)
                {
                    return bundleProgressCumulative / bundleCount;
                }
                else
                {
                    return 0f;
                }
            }
            return 1f;
        }
    }

    /// <summary>
    /// Averages the bundles recorded since StartNewLoad and ignores names not in m_bundleObjects.
    /// It returns 1 before the first StartNewLoad and 0 while the list is empty.
    /// </summary>
    public float CurrentBundlesProgress
    {
        get
        {
            float bundleCount = 0;
            float bundleProgressCumulative = 0;
            if (m_inProgressBundles != null)
            {
                foreach (string str in m_inProgressBundles)
                {
                    if (m_bundleObjects.ContainsKey(str))
                    {
                        bundleProgressCumulative += m_bundleObjects[str].Progress;
                        bundleCount++;
                    }
                }
                if (bundleCount > 0)
                {
                    return bundleProgressCumulative / bundleCount;
                }
                else
                {
                    return 0f;
                }
            }
            return 1f;
        }
    }

    /// <summary>
    /// Resets the set of bundles tracked by CurrentBundlesProgress. TransitionToSceneBundles
    /// appends to this list, so this must run at least once before it.
    /// </summary>
    public void StartNewLoad()
    {
        if (m_inProgressBundles == null)
        {
            m_inProgressBundles = new List<string>();
        }

        m_inProgressBundles.Clear();
    }

    public void enumerateBundles()
    {
    }

    /// <summary>
    /// Takes a list of bundle file paths separated by newlines, tabs or carriage returns. Each path
    /// is reduced to its lowercase folder key; unknown keys are skipped with a warning and the rest
    /// are loaded. Repeated calls append to m_startupBundles, even for the same bundle.
    /// </summary>
    public void InitStartupBundles(string text)
    {
        if (m_startupBundles == null)
        {
            m_startupBundles = new List<Bundle>();
        }
        string[] bootStrapBundlePaths = text.Split(new Char[] { '\n', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        List<string> bundles = new List<string>(bootStrapBundlePaths);
        Bundle tempBundle = null;
        string tempPath = string.Empty;
        foreach (string path in bundles)
        {
            // Keeps everything up to and including the last slash, then lowercases it. For
            // example, "Audio/Music/Theme.unity3d" becomes "audio/music/".
            tempPath = path.Substring(0, path.LastIndexOf("/") + 1).ToLower();
            if (!m_bundleObjects.TryGetValue(tempPath, out tempBundle))
            {
                Debug.LogWarning("Bundle '" + path + "' not found!");
                continue;
            }
            tempBundle.Load();
            m_startupBundles.Add(tempBundle);
        }
    }

    public void ParseXML()
    {
        if (m_parsedXML)
        {
            return;
        }

        // The flag is set before any parsing, so a later call never retries, even after a failure
        // part-way through.
        m_parsedXML = true;
        XmlFile xml = new XmlFile("data/xml/bundle_loader");
        GCXmlNode root = xml.root;
        if (root != null)
        {
            // Groups are parsed before triggers so that a trigger's group references can be
            // resolved. A duplicate group name is skipped, keeping the first.
            List<GCXmlNode> group_list = root.getChildren("group");
            foreach (GCXmlNode group in group_list)
            {
                string groupName = group.getAttribute("name");
                if (m_triggerGroups.ContainsKey(groupName))
                {
                    Debug.LogWarning("BundleLoader.ParseXML() Duplicate trigger group found! [" + groupName + "]");
                    continue;
                }

                BackgroundLoadGroup triggerGroup = new BackgroundLoadGroup(groupName);
                m_triggerGroups.Add(groupName, triggerGroup);

                List<GCXmlNode> bundle_list = group.getChildren("bundle");
                foreach (GCXmlNode bundle in bundle_list)
                {
                    // A missing priority defaults to "0". A non-numeric value makes
                    // Convert.ToInt32 throw a FormatException, which ends the parse.
                    int priority = Convert.ToInt32(bundle.getAttribute("priority", "0"));
                    triggerGroup.AddBundle(bundle.getAttribute("name"), priority);
                }
            }

            List<GCXmlNode> trigger_list = root.getChildren("trigger");
            foreach (GCXmlNode trigger in trigger_list)
            {
                string triggerName = trigger.getAttribute("name");
                if (m_triggers.ContainsKey(triggerName))
                {
                    Debug.LogWarning("BundleLoader.ParseXML() Duplicate trigger found! [" + triggerName + "]");
                    continue;
                }

                BackgroundLoadTrigger loadTrigger = new BackgroundLoadTrigger(triggerName);
                m_triggers.Add(triggerName, loadTrigger);

                List<GCXmlNode> bundle_list = trigger.getChildren("bundle");
                foreach (GCXmlNode bundle in bundle_list)
                {
                    int priority = Convert.ToInt32(bundle.getAttribute("priority", "0"));
                    loadTrigger.AddBundle(bundle.getAttribute("name"), priority);
                }

                List<GCXmlNode> groups_list = trigger.getChildren("group");
                foreach (GCXmlNode groupNode in groups_list)
                {
                    string groupName = groupNode.getAttribute("name");
                    BackgroundLoadGroup group = null;
                    // An unknown group name is only logged, and the trigger keeps its other
                    // bundles and groups.
                    if (m_triggerGroups.TryGetValue(groupName, out group))
                    {
                        loadTrigger.AddGroup(group);
                    }
                    else
                    {
                        Debug.LogWarning("BundleLoader.ParseXML() Failed to find group [" + groupName + "] to add to  trigger [" + triggerName + "]");
                    }
                }
            }

            // sceneName -> additional bundles to hard load dictionary
            List<GCXmlNode> scene_list = root.getChildren("scene");
            foreach (GCXmlNode scene in scene_list)
            {
                string sceneName = scene.getAttribute("name");

                // Several scene elements with the same name merge into one list. Bundle names are
                // appended without removing duplicates.
                if (!m_sceneNameToAdditionalBundlesToLoadDictionary.ContainsKey(sceneName))
                {
                    m_sceneNameToAdditionalBundlesToLoadDictionary.Add(sceneName, new List<string>());
                }

                List<GCXmlNode> bundle_list = scene.getChildren("bundle");
                foreach (GCXmlNode bundle in bundle_list)
                {
                    string bundleName = bundle.getAttribute("name");
                    m_sceneNameToAdditionalBundlesToLoadDictionary[sceneName].Add(bundleName);
                }
            }   
        }
    }

    /// <summary>
    /// Searches the shared bundles first. It then tries the bundle keyed exactly by folder, which
    /// is not lowercased here, unlike in LoadAssetBundle.
    /// </summary>
    public Texture2D requestTexture(System.String file, System.String folder)
    {
        Texture2D retVal = null;

        //try the embedded bundles first
        retVal = LoadSharedResource(file, typeof(UnityEngine.Texture2D)) as Texture2D;
        if (retVal != null)
        {
            return retVal;
        }

        if (m_bundleObjects.ContainsKey(folder))
        {
            retVal = m_bundleObjects[folder].LoadResource(file, typeof(UnityEngine.Texture2D)) as Texture2D;
            if (retVal != null)
            {
                return retVal;
            }
        }

        return null;
    }

    /// <summary>
    /// Looks only in the bundle keyed "xml/". It returns null if that bundle is absent, still
    /// loading or lacks the file.
    /// </summary>
    public TextAsset requestXml(System.String file, System.String bundle)
    {
        //try downloaded bundles first
        if (m_bundleObjects.ContainsKey("xml/"))
        {
            TextAsset ta = m_bundleObjects["xml/"].LoadResource(file, typeof(UnityEngine.TextAsset)) as TextAsset;
            if (ta != null)
            {
                return ta;
            }
        }       

        return null;
    }

    /// <summary>
    /// Searches the shared bundles, then the named bundle, and falls back to the bundle keyed
    /// "audio/".
    /// </summary>
    public AudioClip requestAudioClip(System.String file, System.String bundle)
    {
        AudioClip retVal = null;

        //try the embedded bundles first
        retVal = LoadSharedResource(file, typeof(UnityEngine.AudioClip)) as AudioClip;
        if (retVal != null)
        {
            return retVal;
        }

        //try downloaded bundles first
        if (m_bundleObjects.ContainsKey(bundle))
        {
            retVal = m_bundleObjects[bundle].LoadResource(file, typeof(UnityEngine.AudioClip)) as AudioClip;
            if (retVal != null)
            {
                return retVal;
            }
        }        

        //If the bundle loading didn't work, default to our 'audio' bundle instead of the episode bundle or others
        if (m_bundleObjects.ContainsKey("audio/"))
        {
            retVal = m_bundleObjects["audio/"].LoadResource(file, typeof(UnityEngine.AudioClip)) as AudioClip;
            if (retVal != null)
            {
                return retVal;
            }
        }

        return null;
    }

    /// <summary>
    /// Searches the shared bundles, then the named bundle, and finally the bundle keyed "prefabs/".
    /// </summary>
    public GameObject requestPrefab(System.String file, System.String bundle)
    {
        GameObject retVal = null;

        //try the embedded bundles first
        retVal = LoadSharedResource(file, typeof(UnityEngine.GameObject)) as GameObject;
        if (retVal != null)
        {
            return retVal;
        }

        if (m_bundleObjects.ContainsKey(bundle))
        {
            retVal = m_bundleObjects[bundle].LoadResource(file, typeof(UnityEngine.GameObject)) as GameObject;
            if (retVal != null)
            {
                return retVal;
            }
        }       

        // If we still have nothing, then the bundle this is looking for is probably not downloaded? attempt to look in the "prefabs" 
        // folder for this resource.   This can happen with particle systems that are chained to prefabs but it isn't the prefab
        // that is actually in the bundle.
        //
        if (m_bundleObjects.ContainsKey("prefabs/"))
        {
            retVal = m_bundleObjects["prefabs/"].LoadResource(file, typeof(UnityEngine.GameObject)) as GameObject;
            if (retVal != null)
            {
                return retVal;
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same folder-key derivation as InitStartupBundles. An unknown key is ignored without
    /// a warning.
    /// </summary>
    public void LoadAssetBundle(string path)
    {
        string key = path.Substring(0, path.LastIndexOf("/") + 1).ToLower();
        Bundle b = null;
        if (!m_bundleObjects.TryGetValue(key, out b))
           return;
        b.Load();
    }

    /// <summary>
    /// Starts a background load for the bundle at that key. Nothing happens if the key is unknown
    /// or the bundle is already cached.
    /// </summary>
    internal void BackgroundLoadAssetBundle(string path)
    {
        string key = path.Substring(0, path.LastIndexOf("/") + 1).ToLower();
        Bundle b = null;
        if (!m_bundleObjects.TryGetValue(key, out b))
            return;

        b.BackgroundLoad();
    }

    /// <summary>
    /// Holds at most one entry per path. Re-queuing a path with another priority updates the
    /// existing entry, and the same priority returns early without re-sorting.
    /// </summary>
    public void QueueBackgroundLoadAssetBundle(string path, int priority)
    {
        BackgroundLoadRequest existingRequest = m_backgroundLoadRequestQueue.Find(delegate(BackgroundLoadRequest r) { return r.Path == path; });
        if (existingRequest != null)
        {
            if (existingRequest.Priority == priority)
            {
                return;
            }
            else
            {
                existingRequest.Priority = priority;
            }
        }
        else
        {
            m_backgroundLoadRequestQueue.Add(new BackgroundLoadRequest(path, priority));
        }

        // Ascending order puts the lowest number first. Queued priorities 5, 1 and 3 are served as
        // 1, 3, 5. List.Sort is not stable, so equal priorities may be reordered.
        m_backgroundLoadRequestQueue.Sort(delegate(BackgroundLoadRequest r1, BackgroundLoadRequest r2) { return (r1.m_priority.CompareTo(r2.m_priority)); });
    }

    /// <summary>
    /// An unknown trigger name does nothing. Each distinct path from the trigger and its groups is
    /// queued with its priority.
    /// </summary>
    public void QueueBackgroundLoadAssetBundlesForTrigger(string triggerName)
    {
        // Find the trigger
        BackgroundLoadTrigger trigger = null;
        if (!m_triggers.TryGetValue(triggerName, out trigger))
        {
            return;
        }

        string bundlesThatWillBeLoaded = string.Empty;
        List<BackgroundLoadRequest> distinctBundles = trigger.BundlesToLoad;

        foreach (BackgroundLoadRequest r in distinctBundles)
        {
            QueueBackgroundLoadAssetBundle(r.Path, r.Priority);
            bundlesThatWillBeLoaded += "\n           - " + r.Path;
        }
    }

    /// <summary>
    /// Each slot is replaced only when its ID differs from the one last given: the old bundle is
    /// unloaded and the bundle keyed exactly by the new ID is loaded. An ID with no matching bundle
    /// leaves the slot null.
    /// </summary>
    public void TransitionToSceneBundles(string episodeID, string sceneID, string instanceID)
    {
        // Handling the episode bundle
        string currentEpisode = episodeID;
        if (currentEpisode != m_episodeName)
        {
            if (m_episodeBundle != null)
            {
                m_episodeBundle.Unload();
            }
            m_episodeBundle = null;
            m_episodeName = currentEpisode;

            if (m_bundleObjects.ContainsKey(m_episodeName))
            {
                m_episodeBundle = m_bundleObjects[m_episodeName];
                m_episodeBundle.Load();
                // Appends to m_inProgressBundles, so StartNewLoad must have run first.
                m_inProgressBundles.Add(m_episodeName);
            }
        }

        // Handling the scene bundle
        string currentSceneName = sceneID;
        if (currentSceneName != m_sceneName)
        {
            if (m_sceneBundle != null)
            {
                m_sceneBundle.Unload();
            }
            m_sceneBundle = null;
            m_sceneName = currentSceneName;

            if (m_bundleObjects.ContainsKey(m_sceneName))
            {
                m_sceneBundle = m_bundleObjects[m_sceneName];
                m_sceneBundle.Load();
                m_inProgressBundles.Add(m_sceneName);
            }
        }

        // Handling the instance bundle
        string currentInstanceName = instanceID;
        if (currentInstanceName != m_instanceName)
        {
            if (m_instanceBundle != null)
            {
                m_instanceBundle.Unload();
            }
            m_instanceBundle = null;
            m_instanceName = currentInstanceName;

            if (m_bundleObjects.ContainsKey(m_instanceName))
            {
                m_instanceBundle = m_bundleObjects[m_instanceName];
                m_instanceBundle.Load();
                m_inProgressBundles.Add(m_instanceName);
            }
        }

        // Handing additional bundles that are only specified to "hard load" for specific scenes
        string newEpisodeAndSceneID = instanceID;

        // Compares against the instanceID from the previous call. The scene map from ParseXML is
        // looked up with that same instanceID.
        if (newEpisodeAndSceneID != m_combinedEpisodeAndSceneID)
        {
            // First, unload any of these bundles...
            //
            List<Bundle> bundlesToBeUnloaded = new List<Bundle>();
            List<Bundle> additionalBundlesToBeLoaded = new List<Bundle>();

            m_combinedEpisodeAndSceneID = newEpisodeAndSceneID;
            // Every previous extra bundle starts out marked for unloading. The scan below then
            // spares the ones the new scene also lists.
            if (m_additionalRequiredBundles != null)
            {
                foreach (Bundle bundle in m_additionalRequiredBundles)
                {
                    if (!bundlesToBeUnloaded.Contains(bundle))
                    {
                        bundlesToBeUnloaded.Add(bundle);
                    }
                }

                m_additionalRequiredBundles.Clear();
                m_additionalRequiredBundles = null;
            }

            // Now deal with the new scene.
            //
            // This scene may want to skip some of the bundles completely because they have already been preloaded for the com.
            //
            bool skipAllAdditionalSceneBundlesBecauseThisIsAWorldFeature = false;
            List<string> bundles;
            if (m_sceneNameToAdditionalBundlesToLoadDictionary.TryGetValue(m_combinedEpisodeAndSceneID, out bundles))
            {
                foreach (string bundle in bundles)
                {
                    // "skip" ends the scan. Entries listed before it are still spared from
                    // unloading, but no extra list is built and nothing is loaded.
                    if (bundle == "skip" )
                    {
                        skipAllAdditionalSceneBundlesBecauseThisIsAWorldFeature = true;
                        break;
                    }

                    // If this is a bundle we were gonna unload because it was a "requested scene bundle"
                    // remove it from this list since the bundle we're trying to load isn't a scene bundle
                    Bundle additionalBundle = null;
                    if (m_bundleObjects.TryGetValue(bundle, out additionalBundle))
                    {
                        // A bundle needed by both the old and the new scene is kept rather than
                        // unloaded and reloaded. Its Load call below then has no effect if it is
                        // already loaded.
                        if (bundlesToBeUnloaded.Contains(additionalBundle))
                        {
                            // Required for bundles that are scene specific so that we're not overwriting them back to nothing
                            bundlesToBeUnloaded.Remove(additionalBundle);
                        }

                        // Only want to load it if we haven't already loaded it
                        if (!additionalBundlesToBeLoaded.Contains(additionalBundle))
                        {
                            additionalBundlesToBeLoaded.Add(additionalBundle);
                        }
                    }
                }
            }

            // Having gotten this far, we have decided to bust up any bundles which were marked to be magically unloaded again...
            //
            foreach (Bundle b in bundlesToBeUnloaded)
            {
                b.Unload();
            }

            // ... and we want to load up whatever the intended bundle is for this scene transition
            //
            if (!skipAllAdditionalSceneBundlesBecauseThisIsAWorldFeature)
            {
                // When the scene has no map entry or lists only unknown keys,
                // m_additionalRequiredBundles stays null and a warning is logged.
                if (additionalBundlesToBeLoaded.Count > 0)
                {
                    m_additionalRequiredBundles = new List<Bundle>();
                    foreach (Bundle bundle in additionalBundlesToBeLoaded)
                    {
                        m_additionalRequiredBundles.Add(bundle);
                        bundle.Load();
                    }
                }
                else
                {
                    Debug.LogWarning("No additional bundles were flagged to be loaded for scene:" + m_combinedEpisodeAndSceneID +". You may get some missing audio clip errors");
                }
            }
        }
    }

    //------------------------------------------------------------
    //game loop
    //-----------------------------------------------------------
    //

    public void Update()
    {
        // Advances every bundle first, so the counts reflect this frame's completions before any
        // queue decision is made.
        int backgroundBundlesLoading = 0;
        int loadingBundles = 0;
        foreach (KeyValuePair<string, Bundle> pair in m_bundleObjects)
        {
            Bundle b = pair.Value;
            b.Update();

            if (b.IsLoading)
                loadingBundles++;

            if (b.IsBackgroundLoading)
                backgroundBundlesLoading++;
        }

        if (m_backgroundLoadRequestQueue.Count > 0)
        {
            // For example, with no foreground loads and one background load, a request starts;
            // with two background loads it waits. At most one request is started per frame.
            if (loadingBundles <= 0 && backgroundBundlesLoading < MAX_SIMULTANEOUS_BACKGROUND_LOADS)
            {
                BackgroundLoadRequest request = m_backgroundLoadRequestQueue[0];
                // The request leaves the queue even if its key is unknown or the bundle is already
                // cached, so it is not retried.
                m_backgroundLoadRequestQueue.RemoveAt(0);

                BackgroundLoadAssetBundle(request.Path);
            }
        }
    }

    /// <summary>
    /// Unloads every bundle under the per-state rules, so uncached foreground loads are demoted
    /// rather than stopped. It then clears the slots. The remembered IDs stay as they are, so a
    /// later transition only refills a slot whose ID differs.
    /// </summary>
    public void ClearBundles()
    {
        foreach (KeyValuePair<string, Bundle> pair in m_bundleObjects)
        {
            pair.Value.Unload();
        }

        if (m_episodeBundle != null)
        {
            m_episodeBundle.Unload();
        }
        m_episodeBundle = null;

        if (m_sceneBundle != null)
        {
            m_sceneBundle.Unload();
        }
        m_sceneBundle = null;

        if (m_instanceBundle != null)
        {
            m_instanceBundle.Unload();
        }
        m_instanceBundle = null;

        if (m_additionalRequiredBundles != null)
        {
            m_additionalRequiredBundles.Clear();
            m_additionalRequiredBundles = null;
        }
                
    }

    /// <summary>
    /// Any foreground load blocks completion, background loads do not. Every filled slot,
    /// additional bundle and startup bundle must also be Loaded.
    /// </summary>
    public bool IsDoneLoading()
    {
        foreach (KeyValuePair<string, Bundle> pair in m_bundleObjects)
        {
            Bundle b = pair.Value;
            if (b.IsLoading)
                return false;
        }

        if (m_episodeBundle != null && !m_episodeBundle.IsLoaded)
        {
            return false;
        }

        if (m_sceneBundle != null && !m_sceneBundle.IsLoaded)
        {
            return false;
        }

        if (m_instanceBundle != null && !m_instanceBundle.IsLoaded)
        {
            return false;
        }

        if (m_additionalRequiredBundles != null)
        {
            foreach (Bundle b in m_additionalRequiredBundles)
            {
                if (!b.IsLoaded)
                {
                    return false;
                }
            }
        }

        if (m_startupBundles != null)
        {
            foreach (Bundle b in m_startupBundles)
            {
                if (!b.IsLoaded)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Like IsDoneLoading, but it ignores startup bundles and other bundles loading in the
    /// foreground.
    /// </summary>
    public bool IsDoneLoadingScenes()
    {
        if (m_episodeBundle != null && !m_episodeBundle.IsLoaded)
        {
            return false;
        }

        if (m_sceneBundle != null && !m_sceneBundle.IsLoaded)
        {
            return false;
        }

        if (m_instanceBundle != null && !m_instanceBundle.IsLoaded)
        {
            return false;
        }

        if (m_additionalRequiredBundles != null)
        {
            foreach (Bundle b in m_additionalRequiredBundles)
            {
                if (!b.IsLoaded)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// True when every bundle the current scene needs is in the cache, whether loaded or not. Empty
    /// slots count as satisfied.
    /// </summary>
    public bool IsSceneCached()
    {
        if (m_episodeBundle != null && !m_episodeBundle.IsCached)
        {
            return false;
        }

        if (m_sceneBundle != null && !m_sceneBundle.IsCached)
        {
            return false;
        }

        if (m_instanceBundle != null && !m_instanceBundle.IsCached)
        {
            return false;
        }

        if (m_additionalRequiredBundles != null)
        {
            foreach (Bundle b in m_additionalRequiredBundles)
            {
                if (!b.IsCached)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The key must match m_bundleObjects exactly; no folder trimming or lowercasing is applied.
    /// </summary>
    public bool IsDoneLoading(System.String file)
    {
        if ( m_bundleObjects.ContainsKey( file ) && m_bundleObjects[file].IsLoaded ) 
        {
            return true;
        } 
    
        return false;     
    }    

    /// <summary>
    /// Checks every entry rather than stopping at the first miss. An empty list returns true.
    /// </summary>
    public bool IsDoneLoading(List<String> fileList)
    {
        bool retVal = true;
        foreach (string file in fileList)
        {
            if (!IsDoneLoading(file))
                retVal = false;
        }
        return retVal;
    }

    /// <summary>
    /// Reports completion unconditionally, whatever the startup bundles' state.
    /// </summary>
    public bool IsStartupDoneLoading()
    {
        return true;
    }

    /// <summary>
    /// Checks each known bundle against the cache at its configured version.
    /// </summary>
    public void LogAllCachedBundles()
    {
        String outStr = string.Empty;

        foreach (KeyValuePair<string, Bundle> pair in m_bundleObjects)
        {
            if (pair.Value.IsCached)
            {
                outStr = outStr + pair.Key + "\n";
            }
        }
        Debug.LogWarning("CACHED BUNDLES: \n" + outStr);            
    }

    public void LogAllProgress()
    {
        String outStr = string.Empty;
        foreach (KeyValuePair<string, Bundle> pair in m_bundleObjects)
        {
            if (pair.Value.IsLoading || pair.Value.IsLoaded)
            {
                // Lists each loading or loaded bundle key with its Progress value, which lies
                // between 0 and 1.
                outStr = outStr + pair.Key + ": " + pair.Value.Progress.ToString()+ "% \n";
            }
        }
        Debug.Log("Bundle Progress: \n" + outStr);
    }
}
