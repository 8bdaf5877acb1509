/// <summary>
/// Holds one help entry as a type, a text value and an index; ToString prints all three on separate
/// lines.
/// </summary>
public class HelpInfoItem
{
    public HelpInfoType infoType;
    public string value;
    public int index;

    public HelpInfoItem(HelpInfoType infoType, string value, int index)
    {
        this.infoType = infoType;
        this.value = value;
        this.index = index;
    }

    public override string ToString()
    {
        return string.Format("Type: {0} \n Value: {1} \n Index: {2}", infoType, value, index);
    }
}
