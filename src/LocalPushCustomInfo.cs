/// <summary>
/// Plain holder for one local push entry: its time in ticks, its text, and an allow flag.
/// </summary>
public class LocalPushCustomInfo
{
	public long timePush;

	public string text;

	public bool isAllowPush;

	public LocalPushCustomInfo()
	{
	}

	public LocalPushCustomInfo(long _timePush, string _text)
	{
		this.timePush = _timePush;
		this.text = _text;
		this.isAllowPush = true;
	}
}
