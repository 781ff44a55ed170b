/// <summary>
/// Item categories, numbered 0 to 5, ending with Survivor at 5.
/// </summary>
public enum PropType {
	Medicine = 0,
	Food,
	Ammo,
	Melee,
	Remote,
    Survivor,
}
