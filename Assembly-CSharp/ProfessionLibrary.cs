/*
 * Holds one SurvivorAttribute per profession; ProfessionAppearance finds it on the GameControl
 * object and passes the matching entry to SetRole.
 */
using UnityEngine;
/// <summary>
/// 职业都有啥
/// </summary>
public class ProfessionLibrary : MonoBehaviour
{
    public SurvivorAttribute Cook;
    public SurvivorAttribute Doctor;
    public SurvivorAttribute Nurse;
    public SurvivorAttribute Police;
    public SurvivorAttribute Soldier;
    public SurvivorAttribute Express;
    public SurvivorAttribute Homeboy;
    public SurvivorAttribute OldHunter;
    public SurvivorAttribute CKS;
    public SurvivorAttribute Strong;
    public SurvivorAttribute StrongBlack;
    public SurvivorAttribute Knight;
    public SurvivorAttribute HammerMan;
    public SurvivorAttribute MachineGunner;
}
