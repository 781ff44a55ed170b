using UnityEngine;
/// <summary>
/// Per-zombie record, nested in Save_ZombieGroup.ZombieList.
/// </summary>
[System.Serializable]
public class Save_ZombieAttribute
{
    public Gender Gender;//性别
    public Profession Profession;//职业
    public int Health;//当前生命值
    public int EliteIndex;//精英索引（小于0为普通僵尸）
    public Vector3 Postion;//位置
}
