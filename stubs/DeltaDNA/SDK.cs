// Stand-in for the DeltaDNA SDK's SDK: the analytics service can't be had here; events are dropped, never uploaded.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class SDK : Singleton<SDK>
	{
		public bool IsUploading
		{
			get { return false; }
		}

		public void StartSDK(string envKey, string collectURL, string engageURL, string userID)
		{
		}

		public void RecordEvent(string eventName, Dictionary<string, object> eventParams = null)
		{
		}
	}
}
