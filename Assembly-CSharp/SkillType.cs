/// <summary>
/// Skill kinds: Cure at 0, then four creation skills numbered 1 to 4.
/// </summary>
public enum SkillType {
	Cure = 0,
	CreatMedicine,
	CreatAmmo,
	CreatFood_Cooked,
	CreatFood_Packaged
}
