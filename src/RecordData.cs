/*
 * Serializable record of a delta, a date string and a float array, thirty long by default.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class RecordData
{
    public float delta;
    public string date;
    public float[] timeArray;

    public RecordData(int length = 30){
        timeArray = new float[length];
    }

}
