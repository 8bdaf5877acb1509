/// <summary>
/// Small feature tutorials that can be shown; None means no tutorial.
/// </summary>
public enum MiniTutorialKind
{
	None,
	UpgradeHeroSkills,
	ForgeFuse,
	ForgeCraft,
	WorkshopInsertGem,
	VipStatus,
	TutorialAfterParty,
	SecondBuilder,
	SpecialOffer,
	Referral
}
