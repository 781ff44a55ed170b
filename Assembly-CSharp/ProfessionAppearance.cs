/*
 * Dresses a character according to its profession. Start caches SurvivorAI and defers to
 * DelayStart by 0.01 s. If A_DontRadnomSkin is set, DelayStart only marks the RandomImage children
 * loaded; otherwise a Normal profession with no gender gets a random one, and a listed profession
 * fetches its SurvivorAttribute from the ProfessionLibrary on the object named GameControl.
 * SetRole writes that entry's sprites, gender, melee stats, health and remote weapon into the body
 * parts, SurvivorAI and Health. Update re-creates the remote weapon model under Remote whenever
 * RemoteIndex is set and the slot is empty; Health reads _Gender from here.
 */
using UnityEngine;
public class ProfessionAppearance : MonoBehaviour
{
    public Gender _Gender = Gender.Null;                 //性别
    public Profession _Profession = Profession.Normal;   //职业

    public bool IsBigSurvivor = false;                  //大幸存者 是不需要随机成随机职业的 : 在创建时（控制范围是否随机 是否是背对摄像机）
    public bool A_DontRadnomSkin = false;               //摧毁随机

    public Transform Head;                              //头
    public Transform Head_Hit;                          //头的受伤
    public Transform Head_Dead;                         //头的僵尸化 (ex.尸变的角色)
    public Transform UperBody;                          //上半身
    public Transform Leg;                               //腿
    public Transform Helee;                             //近战
    public Transform Remote;                            //远程
    private ProfessionLibrary pl;                       //职业库 (ex.角色的衣服、手里的武器     如果职业是怪物 --> 杀死 -->尸变后还是怪物，只是随角色变化)
    private GameObject remote;                          //远程武器
    private SurvivorAI ai;                              //幸存者智能
    private GameObject remoteClone;                     
    void Start()
    {
        ai = this.gameObject.GetComponent<SurvivorAI>();
        Invoke("DelayStart", 0.01f);
    }
    //延迟开始
    void DelayStart()
    {
        // Returning here leaves gender, profession and sprites as set on the prefab.
        if (A_DontRadnomSkin)
        {
            foreach (RandomImage ri in gameObject.GetComponentsInChildren<RandomImage>())
            {
                ri.A_IsLoad = true;
            }
            return;
        }
        if (_Profession == Profession.Normal && _Gender==Gender.Null)
        {
            // Range(0, 2) excludes 2, so male and female are equally likely.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                _Gender = Gender.Male;
            }
            else
            {
                _Gender = Gender.Female;
            }
        }
        pl = GameObject.Find("GameControl").GetComponent<ProfessionLibrary>();
        // Each listed profession has a fixed gender that overrides any earlier one; Normal and
        // unlisted values fall to default and keep only the random gender.
        switch(_Profession)
        {
            case Profession.Cook:
                SetRole(pl.Cook,Gender.Male);
                break;
            case Profession.Doctor:
                SetRole(pl.Doctor, Gender.Male);
                break;
            case Profession.Nurse:
                SetRole(pl.Nurse, Gender.Female);
                break;
            case Profession.Police:
                SetRole(pl.Police, Gender.Male);
                break;
            case Profession.Soldier:
                SetRole(pl.Soldier, Gender.Male);
                break;
            case Profession.Express:
                SetRole(pl.Express, Gender.Male);
                break;
            case Profession.Homeboy:
                SetRole(pl.Homeboy, Gender.Male);
                break;
            case Profession.OldHunter:
                SetRole(pl.OldHunter, Gender.Male);
                break;
            case Profession.CKS:
                SetRole(pl.CKS, Gender.Female);
                break;
            case Profession.Strong:
                SetRole(pl.Strong, Gender.Male);
                break;
            case Profession.StrongBlack:
                SetRole(pl.StrongBlack, Gender.Male);
                break;
            case Profession.Knight:
                SetRole(pl.Knight, Gender.Male);
                break;
            case Profession.HammerMan:
                SetRole(pl.HammerMan, Gender.Male);
                break;
            case Profession.MachineGunner:
                SetRole(pl.MachineGunner, Gender.Male);
                break;
            default:
                break;
        }
    }
    //装扮
    void SetRole(SurvivorAttribute sa,Gender gender)
    {
        //性别
        _Gender = gender;
        //脸部
        Head.GetComponent<SpriteRenderer>().sprite = sa.Head;
        Head_Hit.GetComponent<SpriteRenderer>().sprite = sa.Head_Hit;
        Head_Dead.GetComponent<SpriteRenderer>().sprite = sa.Head_Dead;
        //裤子
        UperBody.GetComponent<SpriteRenderer>().sprite = sa.UperBody;
        //左右腿
        for (int i = 0; i < Leg.childCount; i++)
        {
            // Every child of Leg gets the same leg sprite.
            Leg.GetChild(i).GetComponent<SpriteRenderer>().sprite = sa.Leg;
        }
        //手里的近战图片
        Helee.GetComponent<SpriteRenderer>().sprite = sa.MeleeImg;
        //攻击
        ai.ATK = sa.MeleeATK;
        //近战flag
        ai.MeleeIndex = sa.MeleeIndex;
        //健康
        this.gameObject.GetComponent<Health>().MaxHealth = sa.Heath;
        //创建远程武器。根据给出的位置来进行调节
        if (null != sa.Remote)
        {
            // Only professions with a Remote prefab get a weapon here; otherwise RemoteIndex keeps
            // its earlier value.
            remote = Instantiate(sa.Remote, Remote);
            remote.transform.localPosition = Vector3.zero;
            remote.transform.localScale = new Vector3(1, 1, 1);
            ai.RemoteIndex = sa.RemoteIndex;
        }
    }
    void Update()
    {
        // Indexes DropRemote's GainProp.PrefabList; once a weapon child exists nothing more is
        // created, so only an emptied slot is refilled.
        if (ai.RemoteIndex > -1
            && Remote.childCount==0)
        {
            remoteClone = Instantiate(this.gameObject.GetComponent<Health>().DropRemote.GetComponent<GainProp>().PrefabList[ai.RemoteIndex], Remote);
            remoteClone.transform.localScale = new Vector3(1, 1, 1);
            remoteClone.transform.localPosition = Vector3.zero;
        }
    }
}
