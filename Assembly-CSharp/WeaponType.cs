/// <summary>
/// Weapon kinds, numbered with Melee at 0 and Remote at 1.
/// </summary>
public enum WeaponType {
	Melee = 0,
	Remote
}
