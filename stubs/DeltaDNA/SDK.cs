// Stand-in for the DeltaDNA SDK's SDK: the analytics service can't be had here; events are kept in a list, never uploaded.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class SDK : Singleton<SDK>
	{
		public readonly List<Dictionary<string, object>> Events = new List<Dictionary<string, object>>();

		public bool IsInitialised { get; private set; }
		public string UserID { get; private set; }

		public bool IsUploading
		{
			get { return false; }
		}

		public void StartSDK(string envKey, string collectURL, string engageURL, string userID)
		{
			UserID = userID;
			IsInitialised = true;
		}

		public void RecordEvent(string eventName, Dictionary<string, object> eventParams = null)
		{
			Events.Add(new Dictionary<string, object> { ["eventName"] = eventName, ["userID"] = UserID, ["eventParams"] = eventParams ?? new Dictionary<string, object>() });
		}
	}
}
