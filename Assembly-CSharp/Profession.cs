/// <summary>
/// Character professions, numbered from Normal at 0 up to Dog at 15.
/// </summary>
public enum Profession {
	Normal = 0,
	Cook,
	Doctor,
	Nurse,
	Police,
	Soldier,
	Express,
    Homeboy,
    OldHunter,
	CKS,
	Strong,
	StrongBlack,
    Knight,
    HammerMan,
    MachineGunner,
    Dog
}
