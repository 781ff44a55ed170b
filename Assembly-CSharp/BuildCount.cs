/*
 * A serializable pair holding a maximum count and a current count, with no logic.
 */
using UnityEngine;
[System.Serializable]
public class BuildCount {
    public int MaxCount;
    public int Count;
}
