/// <summary>
/// Names three kinds of app request: ASK, GIFT and INVITE.
/// </summary>
public enum AppRequestType
{
	ASK,
	GIFT,
	INVITE
}
