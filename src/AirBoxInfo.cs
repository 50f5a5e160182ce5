/*
 * Serializable record of one queued air box, holding its ID value and its AirBoxType.
 */
using UnityEngine;
using System;
[Serializable]
public class AirBoxInfo  {
    public int boxID;
    public AirBoxType boxType;
    public AirBoxInfo(int id, AirBoxType type) {
        boxID = id;
        boxType = type;
    }
	
}
