/*
 * Serializable per-profession art and stats; Z_ProfessionAppearance reads the Z_ sprites for
 * zombies.
 */
using System;
using UnityEngine;

[Serializable]
public class SurvivorAttribute
{
    public Sprite Head;
    public Sprite Head_Hit;
    public Sprite Head_Dead;
    public Sprite UperBody;
    public Sprite Leg;

    public Sprite Z_Head_Day;
    public Sprite Z_Head_Night;
    public Sprite Z_UperBody;
    public Sprite Z_Leg;
    public Sprite Z_Arm_1;
    public Sprite Z_Arm_2;

    public Sprite MeleeImg;
    public int MeleeATK;
    /// <summary>
    /// -1 marks no melee weapon, as SurvivorAI.MeleeIndex does.
    /// </summary>
    public int MeleeIndex = -1;
    public GameObject Remote;
    public int RemoteIndex = -1;
    public int Heath;
}
