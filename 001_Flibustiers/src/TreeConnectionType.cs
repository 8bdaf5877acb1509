/// <summary>
/// Connection shapes between tree rows, plus Top, Left, Right; None is zero.
/// </summary>
public enum TreeConnectionType
{
	None,
	OneToTree,
	ThreeToOne,
	Top,
	OneToTwo,
	TwoToOne,
	TwoToThree,
	TreeToTwo,
	TwoToTwo,
	TreeToTree,
	Left,
	Right
}
