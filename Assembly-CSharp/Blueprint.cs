/*
 * Marks a placeholder slot. Size picks building prefabs of the same size, and NotEnter routes the
 * slot to the not-enterable pool.
 */
using System.Collections.Generic;
using UnityEngine;
public class Blueprint : MonoBehaviour {
    public BuildSize Size;
    public bool NotEnter;
    private BuildTag buildTag;
    private List<GameObject> accordBuildings;
    private GameObject building;
    private BuildLibrary buildLibrary;

    void Start() {
    }

}
