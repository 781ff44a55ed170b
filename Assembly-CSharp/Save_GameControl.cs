/*
 * Serializable save record holding only the current level number.
 */
using UnityEngine;
[System.Serializable]
public class Save_GameControl
{
    public int Level;
}
