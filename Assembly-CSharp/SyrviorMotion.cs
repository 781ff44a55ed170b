/// <summary>
/// Seven motion states, numbered from Stay at 0 to Death at 6.
/// </summary>
public enum SyrviorMotion {
    Stay = 0,
    Walk,
    Walk2,
    Attack,
    Attack2,
    BeHit,
    Death
}
