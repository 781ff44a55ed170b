using UnityEngine;
/// <summary>
/// 攻击效果
/// </summary>
public class AttackEffect : MonoBehaviour {
    //最大效果
    public Sprite MaxLevelEffect;
    //幸存者属性
    private SurvivorAttributes sa;
    //是否最大
    private bool isUp;
    // Use this for initialization
    void Start () {
        // The surviving attributes are assumed to sit three levels above this object.
        sa = transform.parent.parent.parent.GetComponent<SurvivorAttributes>();
    }
	
	// Update is called once per frame
	void Update () {
		// The sprite is swapped once, when level 3 is first reached, and never reverts.
		if(!isUp && sa.Level >= 3)
        {
            isUp = true;
            gameObject.GetComponent<SpriteRenderer>().sprite = MaxLevelEffect;
        }
	}
}
