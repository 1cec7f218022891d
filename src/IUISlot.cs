/*
 * Declares a pressable slot that is refreshed from SlotData, which holds a name, description,
 * sprite name and price. Also declares a separate click contract.
 */
using UnityEngine;

public interface ISlot {
    void Pressed();
    void UpdateSlot(SlotData data);
}

public struct SlotData {
    public string slotName;
    public string slotDesc;
    public string spriteName;
    public int price;
}

internal interface IUISlot {
    void OnClick();
}
