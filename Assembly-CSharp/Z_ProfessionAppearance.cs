/*
 * Dresses a zombie in its profession's art. Start waits 0.03 s, then finds the ProfessionLibrary
 * on the GameControl object, picks the SurvivorAttribute that matches _Profession and copies its
 * Z_ sprites onto the head, body, leg and arm renderers. Professions not in the switch keep their
 * prefab sprites. RandomImage reads _Gender and _Profession from this component.
 */
using UnityEngine;

public class Z_ProfessionAppearance : MonoBehaviour
{
    public Gender _Gender;
    public Profession _Profession;
    public Transform Head_Day;
    public Transform Head_Night;
    public Transform UperBody;
    public Transform Leg;
    public Transform Arm_1;
    public Transform Arm_2;

    private ProfessionLibrary pl;

    void Start()
    {
        // 0.03 s is shorter than RandomImage's 0.05 s delay, so when both start in the same frame
        // these library sprites are set first and RandomImage's Homeboy choices overwrite them.
        Invoke("DelayStart", 0.03f);
    }
    void DelayStart()
    {
        pl = GameObject.Find("GameControl").GetComponent<ProfessionLibrary>();
        switch (_Profession)
        {
            case Profession.Cook:
                SetImg(pl.Cook);
                break;
            case Profession.Doctor:
                SetImg(pl.Doctor);
                break;
            case Profession.Nurse:
                SetImg(pl.Nurse);
                break;
            case Profession.Police:
                SetImg(pl.Police);
                break;
            case Profession.Soldier:
                SetImg(pl.Soldier);
                break;
            case Profession.Express:
                SetImg(pl.Express);
                break;
            case Profession.Homeboy:
                SetImg(pl.Homeboy);
                break;
            case Profession.OldHunter:
                SetImg(pl.OldHunter);
                break;
            case Profession.CKS:
                SetImg(pl.CKS);
                break;
            case Profession.Strong:
                SetImg(pl.Strong);
                break;
            case Profession.StrongBlack:
                SetImg(pl.StrongBlack);
                break;
            case Profession.Knight:
                SetImg(pl.Knight);
                break;
            case Profession.HammerMan:
                SetImg(pl.HammerMan);
                break;
            case Profession.MachineGunner:
                SetImg(pl.MachineGunner);
                break;
            default:
                break;
        }
    }

    private void SetImg(SurvivorAttribute sa)
    {
        Head_Day.GetComponent<SpriteRenderer>().sprite = sa.Z_Head_Day;
        // A NightChange component on the day head, if present, also receives the night sprite.
        if(null != Head_Day.GetComponent<NightChange>())
        {
            Head_Day.GetComponent<NightChange>().NightSprite = sa.Z_Head_Night;
        }
        // Head_Night holds the night art that RandomImage copies onto Head_Day after dark.
        Head_Night.GetComponent<SpriteRenderer>().sprite = sa.Z_Head_Night;
        UperBody.GetComponent<SpriteRenderer>().sprite = sa.Z_UperBody;
        // Every leg child shows the same sprite.
        for (int i = 0; i < Leg.childCount; i++)
        {
            Leg.GetChild(i).GetComponent<SpriteRenderer>().sprite = sa.Z_Leg;
        }
        // Arms are optional and are set only when both transforms are assigned.
        if (null != Arm_1 && null != Arm_2)
        {
            Arm_1.GetComponent<SpriteRenderer>().sprite = sa.Z_Arm_1;
            Arm_2.GetComponent<SpriteRenderer>().sprite = sa.Z_Arm_2;
        }
    }
}
