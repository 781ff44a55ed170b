/*
 * Animates a lobbed shell and spawns Explode where it lands. Start records the launch time and the
 * explosion time ExplodeTime later, and caches child 0 as the shell and child 1 as its ground
 * shadow. Each physics step moves the shell by a speed that starts positive and falls linearly,
 * growing it on the way up and shrinking it on the way down, while the shadow does the opposite.
 */
using UnityEngine;
/// <summary>
/// 炮弹的生成与爆炸
/// </summary>
public class Shell : MonoBehaviour
{
    public GameObject Explode;       //爆炸动画 (爆炸前，首先需要生成一个爆炸的影像的提示)
    public float ExplodeTime = 1f;   //炸弹爆炸的总时间
    public float UpSpeed;            //球体飞入空中的上升速度
    private Transform _shell;        //球体
    private Transform _shadow;       //地表阴影
    private SpriteRenderer sr_shadow;//阴影渲染器
    private float time;              //爆炸时间
    private float creatTime;         //当前炮弹生成的时间
    private float _upSpeed;          //实时距离
    void Start()
    {
        //生成当前炮弹的时间
        creatTime = Time.time;
        //爆炸时间 (结束时间)
        time = Time.time + ExplodeTime;
        //球体
        _shell = gameObject.transform.GetChild(0);
        //地表阴影
        _shadow = gameObject.transform.GetChild(1);
        //阴影渲染器
        sr_shadow = _shadow.GetComponent<SpriteRenderer>();
    }
    /// <summary>
    /// The speed is −UpSpeed×(elapsed − ExplodeTime/2): with UpSpeed 0.2 and ExplodeTime 1 it is
    /// +0.1 at launch, 0 at 0.5 s and −0.1 at 1 s, so the arc peaks halfway; shadow alpha is
    /// |speed|/0.4 + 0.3, darkest near launch and landing.
    /// </summary>
    void FixedUpdate()
    {
        //达到爆炸时间--> 生成爆炸 (并摧毁当前炮弹)  ex.生成一个(爆炸提示)(摧毁)
        if (time <= Time.time)
        {
            Instantiate(Explode, transform.position, transform.rotation);
            // Destroy takes effect after this step, so the movement below still runs once more.
            Destroy(gameObject);
        }
        //到达时间
        _upSpeed = -UpSpeed * (Time.time - creatTime - ExplodeTime / 2f);
        //实时移动位置
        _shell.position = _shell.position + new Vector3(0, _upSpeed);
        //实时放大球体
        _shell.localScale = _shell.localScale + new Vector3(_upSpeed, _upSpeed) * .2f;
        //实时缩小球体
        _shadow.localScale = _shadow.localScale - new Vector3(_upSpeed, _upSpeed) * .1f;
        //实时调整球体透明度
        sr_shadow.color = new Color(0, 0, 0, Mathf.Abs(_upSpeed) / 0.4f + 0.3f);
    }
}
