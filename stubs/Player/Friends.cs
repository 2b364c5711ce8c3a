// The player's settings for the Facebook stand-in: the friends (GAME_FB_FRIENDS="id:Name,id:Name") and the incoming requests (GAME_FB_REQUESTS="fromId:data;fromId:data", data as the game sends it, e.g. gift,ITEM or ask,ITEM).
using System;
using System.Linq;

public static class Friends
{
	public static void Read()
	{
		string friends = Environment.GetEnvironmentVariable("GAME_FB_FRIENDS");
		if (!string.IsNullOrEmpty(friends))
		{
			foreach (string friend in friends.Split(','))
			{
				string[] parts = friend.Split(':', 2);
				FB.Friends.Add(new FBUser { Id = parts[0].Trim(), Name = parts.Length > 1 ? parts[1].Trim() : parts[0].Trim(), Installed = true });
			}
		}
		string requests = Environment.GetEnvironmentVariable("GAME_FB_REQUESTS");
		if (!string.IsNullOrEmpty(requests))
		{
			foreach (string request in requests.Split(';'))
			{
				string[] parts = request.Split(':', 2);
				FBUser from = FB.Friends.FirstOrDefault(f => f.Id == parts[0].Trim()) ?? new FBUser { Id = parts[0].Trim(), Name = parts[0].Trim() };
				string data = parts.Length > 1 ? parts[1].Trim() : "";
				FB.IncomingRequests.Add(new FBRequest { Id = "request" + (FB.IncomingRequests.Count + 1), From = from, To = { FB.LocalUserId }, Message = data, Data = data });
			}
		}
	}
}
