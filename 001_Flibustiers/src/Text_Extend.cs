/*
 * A Text label fed through OriginText: the source string as given, kept apart from what the label
 * shows.
 */
using UnityEngine.UI;

public class Text_Extend : Text
{
	private string _originText;

	public string OriginText
	{
		get { return _originText; }
		set
		{
			_originText = value;
			text = value;
		}
	}
}
