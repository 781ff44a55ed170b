/*
 * Serializable save record pairing a skin index with its name.
 */
using UnityEngine;
[System.Serializable]

    public class Save_RoleSkin
    {
        public int _Index;
        public string _Name;
    }
