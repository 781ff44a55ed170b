/*
 * Picks the sprites for one body part of a survivor or zombie and, for zombies, swaps the head
 * between day and night art. Start schedules a one-off setup 0.05 s later and a night check every
 * 0.1 s. Setup reads gender and profession from the grandparent's appearance component, chooses
 * the male or female lists, and randomises only Homeboy characters. ListCount selects the layout:
 * above 1 a head with child layers, exactly 1 legs, otherwise an upper body on this object.
 * Survivors store their chosen index in SurvivorAI's RandomImgAttribute, and zombies flagged
 * IsSurvivorChange read it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomImage : MonoBehaviour
{
    public bool IsSurvivor;   //是否为幸存者
    public bool NightChange;  //是否夜间更换图片
    /// <summary>
    /// When true, setup reuses the stored Index instead of rolling a new one, so an earlier choice
    /// is reproduced.
    /// </summary>
    public bool A_IsLoad;   //是否是加载
    /// <summary>
    /// For heads, the sprite list is cut into ListCount equal groups, one group per variant.
    /// </summary>
    public int ListCount;   //图片列表的数量
    /// <summary>
    /// Read as the variant when A_IsLoad is set, and overwritten with the chosen value at the end
    /// of setup.
    /// </summary>
    public int Index;       //图片索引
    public List<Sprite> SpriteList;   //幸存者图片列表
    public List<Sprite> FemaleSpriteList;   //女性幸存者图片列表
    public List<Sprite> EvilDeadList;   //异化人图片列表
    public List<Sprite> EvilDeadList_Female;    //女性异化人图片列表

    private List<Sprite> spriteList;
    private List<Sprite> evilDeadList;
    private int randomList;
    private int itemCount;
    private int loopCount;
    private bool IsSurvivorChange;  //是否为幸存者换造成的异化人(存档特性)
    private RandomImgAttribute randomImgAttribute;  //异化人外表属性(存档特性) 

    private ProfessionAppearance professionAppearance;  //幸存者服化道
    private Z_ProfessionAppearance z_professionAppearance;  //僵尸服化道

    private Gender gender;
    private bool nightImg;  //夜间切换图片状态
    /// <summary>
    /// Index of the chosen head group's first sprite, used to restore a Homeboy zombie's day head.
    /// </summary>
    private int headIndex;  //头部图片索引
    /// <summary>
    /// Day head sprite saved just before the night swap and restored when day returns, except for
    /// Homeboy zombies that are not converted.
    /// </summary>
    private Sprite dayHead; //存储头部白天图片

    void Start()
    {
        // Setup runs once after 0.05 s and the night check first runs at 0.1 s, so the check
        // normally sees setup already done.
        Invoke("DelayStart", 0.05f);
        InvokeRepeating("DelayUpdate", 0.1f, 0.1f);
    }
    void DelayStart()
    {       
        if (IsSurvivor)
        {
            // The appearance component sits on the grandparent, so this script must be two levels
            // below the character root.
            professionAppearance = transform.parent.parent.GetComponent<ProfessionAppearance>();
            gender = professionAppearance._Gender;
        }
        else if (!IsSurvivor)
        {
            z_professionAppearance = transform.parent.parent.GetComponent<Z_ProfessionAppearance>();
            gender = z_professionAppearance._Gender;
        }

        if(gender == Gender.Female)
        {
            spriteList = FemaleSpriteList;
            evilDeadList = EvilDeadList_Female;
           
        }
        else
        {
            spriteList = SpriteList;
            evilDeadList = EvilDeadList;
        }
        if (!IsSurvivor)
        {
            IsSurvivorChange = transform.parent.parent.GetComponent<ZombieAI>().IsSurvivorChange;
        }

        if (IsSurvivorChange)
        {
            randomImgAttribute = transform.parent.parent.GetComponent<ZombieAI>()._RandomImgAttribute;
        }

        // Non-Homeboy characters keep whatever sprites they already have, so setup stops here.
        if (IsSurvivor && professionAppearance._Profession != Profession.Homeboy)
        {
            return;
        }     
        if(!IsSurvivor && z_professionAppearance._Profession != Profession.Homeboy)
        {   
            return;
        }

        if (ListCount > 1)
        {
            if (IsSurvivor)
                loopCount = 3;
            else
                loopCount = 2;

            if (IsSurvivorChange)
            {
                // Converted zombies use a stride of 2 into the evil-dead list, matching their two
                // head layers: HeadImgIndex 3 selects entries 6 and 7.
                headIndex = randomImgAttribute.HeadImgIndex * 2;
                for (int i = 0; i < loopCount; i++)
                {
                    transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite = evilDeadList[i + randomImgAttribute.HeadImgIndex * 2];
                }
            }
            else
            {
                // Example: 12 sprites and ListCount 4 give groups of 3; randomList 2 gives
                // headIndex 6, and a survivor's three layers get sprites 6, 7 and 8.
                itemCount = spriteList.Count / ListCount;
                if (A_IsLoad)
                {
                    randomList = Index;
                }
                else
                {
                    // Integer Random.Range excludes the upper bound, so the result runs from 0 to
                    // ListCount - 1.
                    randomList = Random.Range(0, ListCount);
                }
                if (IsSurvivor)
                {
                    // Stored so the choice can be read back later, as converted zombies do through
                    // ZombieAI.
                    transform.parent.parent.GetComponent<SurvivorAI>()._RandomImgAttribute.HeadImgIndex = randomList;
                }
                headIndex = randomList * itemCount;
                for (int i = 0; i < loopCount; i++)
                {
                    transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite = spriteList[i + randomList * itemCount];
                }
            }            
        }
        else if (ListCount == 1)
        {
            if (IsSurvivorChange)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite
                        = evilDeadList[randomImgAttribute.LegImgIndex];
                }
            }
            else
            {
                if (A_IsLoad)
                {
                    randomList = Index;
                }
                else
                {
                    // Here the whole list is the pool, one sprite per variant.
                    randomList = Random.Range(0, spriteList.Count);
                }
                if (IsSurvivor)
                {
                    transform.parent.parent.GetComponent<SurvivorAI>()._RandomImgAttribute.LegImgIndex = randomList;
                }
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite = spriteList[randomList];
                }
            }
        }
        else
        {
            if (IsSurvivorChange)
            {
                // With no child layers, the sprite goes on this object's own renderer.
                gameObject.GetComponent<SpriteRenderer>().sprite = evilDeadList[randomImgAttribute.UpperBodyImgIndex];
            }
            else
            {
                if (A_IsLoad)
                {
                    randomList = Index;
                }
                else
                {
                    randomList = Random.Range(0, spriteList.Count);
                }
                if (IsSurvivor)
                {
                    transform.parent.parent.GetComponent<SurvivorAI>()._RandomImgAttribute.UpperBodyImgIndex = randomList;
                }
                gameObject.GetComponent<SpriteRenderer>().sprite = spriteList[randomList];
            }
        }
        Index = randomList;
    }

    
    void DelayUpdate()
    {
        // Only zombies with NightChange enabled swap heads; survivors never do.
        if (!IsSurvivor)
        {
            if (NightChange)
            {
                if (!nightImg && DateFromGame.IsNight)
                {
                    // If setup has not assigned the lists yet, they are assigned now and this tick
                    // is skipped; the swap happens on the next check because nightImg is still
                    // false.
                    if (null == spriteList)
                    {
                        if (gender == Gender.Female)
                        {
                            spriteList = FemaleSpriteList;
                            evilDeadList = EvilDeadList_Female;

                        }
                        else
                        {
                            spriteList = SpriteList;
                            evilDeadList = EvilDeadList;
                        }
                        return;
                    }
                    // The current day sprite is kept before Head_Night's sprite is copied over it,
                    // so day can put it back; nightImg makes this run only once per night.
                    dayHead = transform.Find("Head_Day").gameObject.GetComponent<SpriteRenderer>().sprite;
                    transform.Find("Head_Day").gameObject.GetComponent<SpriteRenderer>().sprite
                        = transform.Find("Head_Night").gameObject.GetComponent<SpriteRenderer>().sprite;
                    nightImg = true;
                }
                else if (nightImg && !DateFromGame.IsNight)
                {
                    nightImg = false;
                    // Setup returns before headIndex is set for professions other than Homeboy,
                    // so they get back the kept day sprite too.
                    if (IsSurvivorChange || z_professionAppearance._Profession != Profession.Homeboy)
                    {
                        transform.Find("Head_Day").gameObject.GetComponent<SpriteRenderer>().sprite = dayHead;
                    }
                    else
                    {
                        // Homeboy zombies restore from the list using the head index computed at
                        // setup.
                        transform.Find("Head_Day").gameObject.GetComponent<SpriteRenderer>().sprite = spriteList[headIndex];
                    }
                    
                }
            }
        }
    }
}
