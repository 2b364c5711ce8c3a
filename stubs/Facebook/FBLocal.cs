// Stand-in-only data for the Facebook stand-in: the users and app requests that the local sign-in knows.
using System.Collections.Generic;

public class FBUser
{
	public string Id;
	public string Name;
	public bool Installed;
}

public class FBRequest
{
	public string Id;
	public FBUser From;
	public List<string> To = new List<string>();
	public string Message;
	public string Data;
	public string Title;
}
