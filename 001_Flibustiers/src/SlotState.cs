/// <summary>
/// Slot states: locked, unlocked, or with something inserted.
/// </summary>
public enum SlotState
{
	Locked,
	Unlocked,
	Inserted
}
