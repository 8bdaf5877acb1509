/// <summary>
/// Holds a day separator's text and marks the two values that are localization keys.
/// </summary>
public class LineBreakData
{
  public LineBreakData(string text)
  {
    this.Text = text;
    this.IsLocalizationKey = text == "Chat_Today" || text == "Chat_Yesterday";
  }

  public string Text { get; private set; }

  public bool IsLocalizationKey { get; private set; }
}
