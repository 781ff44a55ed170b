/*
 * Randomises a corpse when it appears, then strips it down to static decoration. Each child of
 * Broken survives with a BrokenProbability percent chance and is spun and flung, and all but one
 * random child of Blood are removed. After two seconds Release removes the rigidbodies, animator,
 * audio and this script, leaving the pieces where they landed.
 */
using UnityEngine;

public class Zombie_Corpse : MonoBehaviour
{
    public int BrokenProbability;
    public float BrokenForce;

    private int count, index;

    void Start()
    {
        if (GameControl.IsIndoor)
            gameObject.tag = "Indoor_Corpse";

        count = transform.Find("Broken").childCount;
        for (int i = 0; i < count; i++)
        {
            // For example, with BrokenProbability 30 a piece is kept when the roll is at most 30.
            if (Random.value * 100 > BrokenProbability)
            {
                // Destroy is deferred to the end of the frame, so child indices stay valid during
                // this loop.
                Destroy(transform.Find("Broken").GetChild(i).gameObject);
            }
            else
            {
                transform.Find("Broken").GetChild(i).transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
                transform.Find("Broken").GetChild(i).GetComponent<Rigidbody2D>().AddForce(Random.insideUnitCircle * Random.Range(-BrokenForce, BrokenForce));
                transform.Find("Broken").GetChild(i).GetComponent<Rigidbody2D>().AddTorque(Random.Range(-BrokenForce, BrokenForce));
            }
        }

        count = transform.Find("Blood").childCount;
        // Exactly one blood child remains; an empty Blood gives index 0, and the loop does
        // nothing.
        index = Random.Range(0, count);
        for (int i = 0; i < count; i++)
        {
            if (i != index)
            {
                Destroy(transform.Find("Blood").GetChild(i).gameObject);
            }
        }

        Invoke("Release", 2);
    }

    void Release()
    {
        for (int i = 0; i < transform.Find("Broken").childCount; i++)
        {
            Destroy(transform.Find("Broken").GetChild(i).GetComponent<Rigidbody2D>());
        }
        Destroy(gameObject.GetComponent<Animator>());
        Destroy(gameObject.GetComponent<AudioSource>());
        Destroy(gameObject.GetComponent<AudioControl>());
        Destroy(this);
    }

 }
