/*
 * Serializable save record for one prop: its type, an index, a position and a rotation, each
 * behind a plain get/set property over a private field.
 */
using UnityEngine;

[System.Serializable]
public class Save_PropAttribute
{
    /// <summary>
    /// The state lives in these private fields; the public properties only read and write them.
    /// </summary>
    private PropType propType;
    private int index;
    private Vector3 postion;
    private Quaternion roation;

    public PropType PropType
    {
        get
        {
            return propType;
        }

        set
        {
            propType = value;
        }
    }

    public int Index
    {
        get
        {
            return index;
        }

        set
        {
            index = value;
        }
    }

    public Vector3 Postion
    {
        get
        {
            return postion;
        }

        set
        {
            postion = value;
        }
    }

    public Quaternion Roation
    {
        get
        {
            return roation;
        }

        set
        {
            roation = value;
        }
    }
}
