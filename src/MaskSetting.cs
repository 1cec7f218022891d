/*
 * Holds serializable mask options: show flag, texture clip flag, highlight object path and offset.
 */
using System;
using UnityEngine;

[Serializable]
public class MaskSetting {
    public bool isShownMask;
    public bool doTextureClip;
    public string hightlightObjPath;
    public Vector2 offSet;
}
