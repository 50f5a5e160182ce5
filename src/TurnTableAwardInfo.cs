/*
 * Serializable data for one turntable award: its type, icon and message text.
 */
using UnityEngine;
using System;
using DG.Tweening;


[Serializable]
public class TurnTableAwardInfo {
    public TurnTableAwardType type;
    public Sprite icon;
    public string message;
}
