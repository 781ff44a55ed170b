/*
 * Labels a building prefab with the BuildTag and BuildSize that both builders filter on.
 */
using UnityEngine;

public class BuildPrefab : MonoBehaviour {
    public BuildTag _BuildTag;
    public BuildSize _BuildSize;

}
