// Stand-in for the Facebook SDK's FBResult: the SDK can't be had here; it carries the answer's text or error.
public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}
