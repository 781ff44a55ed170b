using UnityEngine;

/// <summary>
/// Only holds the side this door faces.
/// </summary>
public class Door : MonoBehaviour {
    public PPEnum_Direction Direction;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }
}
