/*
 * Names the two kinds of pop-up: poop and point.
 */
using UnityEngine;
public enum PopUpType {
    Poop,
    Point
}
