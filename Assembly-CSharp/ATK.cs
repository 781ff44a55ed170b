using UnityEngine;
/// <summary>
/// 攻击力: carried by bullets and explosions; Health reads it when they enter. A bullet is removed
/// after travelling destroyDistance, and on its first target unless it is a Piercer.
/// </summary>
public class ATK : MonoBehaviour
{
    public int Value;
    public bool IsZombieATK;
    public bool Piercer;
    public float destroyDistance;
    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        if (destroyDistance > 0 && Vector2.Distance(startPosition, transform.position) >= destroyDistance)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!Piercer && coll.tag.Equals(IsZombieATK ? "Survivor" : "Zombie"))
        {
            Destroy(gameObject);
        }
    }
}
