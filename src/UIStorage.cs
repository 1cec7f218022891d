/*
 * Base class for slot-limited storage panels. availableSlots counts unlocked slots and usedSlots
 * counts occupied ones, and free space is their difference capped at MAX_SLOT. Unlocking writes
 * availableSlots to PlayerPrefs under shopPrefString, which a subclass's Init override, run from
 * Awake, can set. AddItem takes a free slot and spawns a prefab child in the grid; RemoveItem
 * gives one back.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStorage : UIBase
{
    private const int MAX_SLOT = 9;

    public int availableSlots = 3;
    public int usedSlots;

    public UIGrid grid;
    public GameObject prefab;

    protected string shopPrefString = string.Empty;

    private bool _infiniteSlot;
    private List<IUISlot> _slots;

    void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {}

    protected void UnlockSlots(int count = 1)
    {
        availableSlots += count;

        PlayerPrefs.SetInt(shopPrefString, availableSlots);
    }

    protected int GetAvailableSlot()
    {
        // For example, 13 available and 2 used give 11, which is capped to 9.
        int diff = availableSlots - usedSlots;

        return diff > MAX_SLOT ? MAX_SLOT : diff;
    }

    protected int GetLockedSlots()
    {
        // With the default 3 available, 6 slots are locked; after ObtainInfiniteSlot this returns
        // 0.
        return _infiniteSlot ? 0 : (MAX_SLOT - availableSlots);
    }

    protected void ObtainInfiniteSlot()
    {
        // Ten more unlocked slots, persisted like any other unlock.
        UnlockSlots(10);

        _infiniteSlot = true;
    }

    /// <summary>
    /// availableSlots counts unlocked slots, used or free, so an add only counts one more used.
    /// Always returns null.
    /// </summary>
    protected virtual GameObject AddItem()
    {
        if(GetAvailableSlot() > 0)
        {
            // The count rises even when no grid or prefab is set and so no object is created.
            usedSlots++;

            if(grid != null)
            {
                if(prefab != null)
                {
                    // NGUITools.AddChild creates the prefab under the grid; its IUISlot, if it has
                    // one, is tracked in _slots.
                    GameObject gameObj = NGUITools.AddChild(grid.gameObject, prefab);

                    IUISlot sl = gameObj.GetComponent<IUISlot>();

                    if(sl != null)
                    {
                        if(_slots == null)
                        {
                            _slots = new List<IUISlot>();
                        }

                        _slots.Add(sl);
                    }
                }
            }
        }
        else
        {
            Debug.Log("Not enough slot for new item");
        }

        return null;
    }

    protected virtual void RemoveItem()
    {
        // Clamped at zero. The slot it frees counts as free again.
        usedSlots--;

        if(usedSlots < 0)
        {
            usedSlots = 0;
        }
    }

    /// <summary>
    /// Can be run from the component's context menu in the editor. It writes 3 to PlayerPrefs but
    /// leaves the availableSlots field unchanged.
    /// </summary>
    [ContextMenu("ResetAvailableSlots")]
    public void ResetAvailableSlots()
    {
        PlayerPrefs.SetInt(shopPrefString, 3);
    }
}
