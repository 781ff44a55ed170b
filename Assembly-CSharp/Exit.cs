/*
 * Ends a level when a survivor first enters this trigger. The level number is raised, the game
 * state is written with SaveGameFree's Saver, a transition animation plays, and the Story scene
 * loads one second later. SaveGame stores the level under the "GameControl" key and a group
 * snapshot under "SurvivorGroup". The snapshot holds SurvivorGroup's static counters, the day
 * clock and the camera animator's progress. It also has one record per child of the SurvivorGroup
 * object, with its appearance, position, attributes, health, AI weapon values and image indices.
 */
using SaveGameFree;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Exit : MonoBehaviour {
    /// <summary>
    /// Set on the first survivor contact, so later contacts during the delay neither save again nor
    /// raise the level a second time.
    /// </summary>
    private bool isExit;

    //SaveData
    private Save_GameControl save_gameControl;
    private Save_SurvivorGroupInfo survivorGroupInfo;
    private GameObject survivorGroup;

    private SurvivorAttributes getSurvivorAttribute;
    private SurvivorAI getSurvivorAI;

    private void Start() {
        //存储简单数据
        Saver.InitializeDefault();
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        if (!isExit && coll.tag.Equals("Survivor")) {
            isExit = true;
            //保存数据
            GameControl.Level++;
            SaveGame();

            // Needs an object named Transitions whose Animator has a Play trigger.
            GameObject.Find("Transitions").transform.GetComponent<Animator>().SetTrigger("Play");
            StartCoroutine(OpenStoryScene());
        }
    }

    IEnumerator OpenStoryScene() {
        // The one-second wait lets the transition play before the scene load starts.
        yield return new WaitForSeconds(1f);
        //退换场景
        SceneManager.LoadSceneAsync("Story");
    }

    //数据保存
    private void SaveGame() {
        //// GameControl数据保存
        save_gameControl = new Save_GameControl();
        save_gameControl.Level = GameControl.Level;
        Saver.Save(save_gameControl, "GameControl");
        //// SurvivorGroup数据保存
        survivorGroup = GameObject.Find("SurvivorGroup");
        survivorGroupInfo = new Save_SurvivorGroupInfo();
        ////固定数据
        survivorGroupInfo.Ammo = SurvivorGroup.AmmoCount;
        survivorGroupInfo.Food = SurvivorGroup.FoodCount;
        survivorGroupInfo.Day = DateFromGame.Day;
        survivorGroupInfo.IsNight = DateFromGame.IsNight;
        // Stores normalizedTime of the camera animator's current state on layer 0. Its integer
        // part counts completed loops and its fraction is the progress through the current one.
        survivorGroupInfo.DayTime = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
        survivorGroupInfo.DeathCount = SurvivorGroup.DeathCount;
        survivorGroupInfo.KillZombieCount = SurvivorGroup.KillZombieCount;
        survivorGroupInfo.KillBossCount = SurvivorGroup.KillBossCount;
        survivorGroupInfo.MaxLvCount = SurvivorGroup.MaxLvCount;
        //// 生成并保存角色信息于Save_SurvivorAttribute
        survivorGroupInfo.SurvivorGroup = new List<Save_SurvivorAttribute>();
        // Makes one record per child, in child order. Each child is read for ProfessionAppearance,
        // SurvivorAttributes, Health and SurvivorAI.
        for (int i = 0; i < survivorGroup.transform.childCount; i++) {
            Save_SurvivorAttribute survivorAttribute = new Save_SurvivorAttribute();

            //固定数据
            survivorAttribute.Gender = survivorGroup.transform.GetChild(i).GetComponent<ProfessionAppearance>()._Gender;
            survivorAttribute.Profession = survivorGroup.transform.GetChild(i).GetComponent<ProfessionAppearance>()._Profession;
            survivorAttribute.IsBigSurvivor = survivorGroup.transform.GetChild(i).GetComponent<ProfessionAppearance>().IsBigSurvivor;
            //位置
            survivorAttribute.Postion = survivorGroup.transform.GetChild(i).transform.position;
            //SurvivorAttribute
            getSurvivorAttribute = survivorGroup.transform.GetChild(i).GetComponent<SurvivorAttributes>();
            survivorAttribute.AtkGrowPre = getSurvivorAttribute.AtkGrowPre;
            survivorAttribute.Exp = getSurvivorAttribute.Exp;
            survivorAttribute.ExpGrowPre = getSurvivorAttribute.ExpGrowPre;
            survivorAttribute.Health = getSurvivorAttribute.Health;
            survivorAttribute.HealthGrowPre = getSurvivorAttribute.HealthGrowPre;
            survivorAttribute.Level = getSurvivorAttribute.Level;
            survivorAttribute.UpgradeExp = getSurvivorAttribute.UpgradeExp;
            survivorAttribute.HealthValue = survivorGroup.transform.GetChild(i).GetComponent<Health>().Value;
            //SurvivorAI
            getSurvivorAI = survivorGroup.transform.GetChild(i).GetComponent<SurvivorAI>();
            survivorAttribute.AI_ATK = getSurvivorAI.ATK;
            survivorAttribute.AI_AttackRange = getSurvivorAI.AttackRange;
            survivorAttribute.AI_MeleeIndex = getSurvivorAI.MeleeIndex;
            survivorAttribute.AI_RemoteIndex = getSurvivorAI.RemoteIndex;
            survivorAttribute.AI_RemoteWeaponLevel = getSurvivorAI.RemoteWeaponLevel;
            survivorAttribute.AI_ShotRange = getSurvivorAI.A_ShotRange;

            //记录皮肤
            if (survivorAttribute.Profession == Profession.Homeboy) {
                survivorAttribute.SkinList = new List<Save_RoleSkin>();
                foreach (RandomImage item in survivorGroup.transform.GetChild(i).transform.Find("Body").GetComponentsInChildren<RandomImage>(true)) {
                    Save_RoleSkin skin = new Save_RoleSkin();
                    skin._Index = item.Index;
                    skin._Name = item.gameObject.name;
                    survivorAttribute.SkinList.Add(skin);
                }
            }

            // Random image indices come from SurvivorAI for every profession, not only Homeboy.
            survivorAttribute.RI_HeadIndex = getSurvivorAI._RandomImgAttribute.HeadImgIndex;
            survivorAttribute.RI_BodyIndex = getSurvivorAI._RandomImgAttribute.UpperBodyImgIndex;
            survivorAttribute.RI_LegIndex = getSurvivorAI._RandomImgAttribute.LegImgIndex;
            survivorGroupInfo.SurvivorGroup.Add(survivorAttribute);
        }
        //// SurvivorGroupInfo数据保存
        Saver.Save(survivorGroupInfo, "SurvivorGroup");
    }
}
