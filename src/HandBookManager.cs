/*
 * Tracks which handbook entries are unlocked and which have been viewed, as two lists of enum
 * names in PlayerPrefsX string arrays that the static constructor loads. Unlocking or viewing an
 * entry appends to its list, rewrites the whole saved array and raises events. UI listeners use
 * them to add an item or to show the handbook button while any unlocked entry is unviewed. Game
 * state changes also drive the button: it can appear on revive and is hidden on dying.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static class HandBookManager
{
    const string PREFS_HANDBOOK_TYPES = "HandbookContents";
    const string PREFS_VIEWED_HANDBOOK_TYPES = "ViewedHandbookContents";

    /// <summary>
    /// will trigger when the handbook is shown or hidden
    /// </summary>
    public static event UnityAction<bool> toggledEvent;
    /// <summary>
    /// will trigger when add a new handbook content
    /// </summary>
    public static event UnityAction<bool> buttonToggledEvent;

    public static event UnityAction<HandbookItem> itemAddedEvent;

    static List<HandbookItem> _handbookItems;
    static List<HandbookType> _viewedHandbookTypes;

    /// <summary>
    /// True when every unlocked type is also in the viewed list; with nothing unlocked it is true,
    /// so the button is not shown.
    /// </summary>
    public static bool hasViewedAllContents
    {
        get
        {
            foreach (var item in _handbookItems)
            {
                if (!_viewedHandbookTypes.Contains(item.type))
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Returns the first unviewed item in unlock order, which the saved array keeps across
    /// sessions, or null when all are viewed.
    /// </summary>
    public static HandbookItem oldestUnreadItem
    {
        get
        {
            foreach (var item in _handbookItems)
            {
                if (!_viewedHandbookTypes.Contains(item.type))
                    return item;
            }
            return null;
        }
    }

    static HandBookManager()
    {
        _handbookItems = new List<HandbookItem>();
        _viewedHandbookTypes = new List<HandbookType>();

        // Restores unlocked items in their saved order; each name goes back through
        // EnumUtils.Parse into a HandbookType.
        string[] unlockTypeStringArr = PlayerPrefsX.GetStringArray(PREFS_HANDBOOK_TYPES);
        for (int i = 0; i < unlockTypeStringArr.Length; i++)
        {
            HandbookType ht = EnumUtils.Parse<HandbookType>(unlockTypeStringArr[i]);
            _handbookItems.Add(new HandbookItem(ht));
        }

        unlockTypeStringArr = PlayerPrefsX.GetStringArray(PREFS_VIEWED_HANDBOOK_TYPES);
        for (int i = 0; i < unlockTypeStringArr.Length; i++)
        {
            HandbookType ht = EnumUtils.Parse<HandbookType>(unlockTypeStringArr[i]);
            _viewedHandbookTypes.Add(ht);
        }

        StateManager.stateChangedEvent += CheckToggleHandbookButton;
    }
    /// <summary>
    /// Replays every unlocked item to itemAddedEvent in list order, so a listener that subscribes
    /// late can rebuild its full list.
    /// </summary>
    public static void FireItemAddedEvent()
    {
        foreach (var item in _handbookItems)
        {
            if (itemAddedEvent != null)
                itemAddedEvent(item);
        }
    }

    static void CheckToggleHandbookButton(State state)
    {
        // Revive shows the button only if something is unread; Dying always hides it.
        if (state == State.Revive)
        {
            ShowHandbookButton();
        }
        if (state == State.Dying)
        {
            HideHandbookButton();
        }
    }

    public static void ShowHandbookButton()
    {
        if (buttonToggledEvent != null)
            buttonToggledEvent(!hasViewedAllContents);
    }

    static void HideHandbookButton()
    {
        if (buttonToggledEvent != null)
            buttonToggledEvent(false);
    }

    public static void UpdateHandbook(HandbookType handbookType)
    {
        foreach (var item in _handbookItems)
        {
            if (item.type == handbookType)
            {
                //Already appears in the handbook list, no need to update again.
                return;
            }
        }

        var newHandbookItem = new HandbookItem(handbookType);
        _handbookItems.Add(newHandbookItem);
        // The full list is rewritten each time so the saved array matches memory, e.g. unlocking a
        // third type saves all three names.
        string[] unlockedTypesArr = new string[_handbookItems.Count];
        for (int i = 0; i < _handbookItems.Count; i++)
        {
            unlockedTypesArr[i] = _handbookItems[i].type.ToString();
        }

        PlayerPrefsX.SetStringArray(PREFS_HANDBOOK_TYPES, unlockedTypesArr);

        if (itemAddedEvent != null)
            itemAddedEvent(newHandbookItem);

        // If the new type was already viewed and nothing else is unread, this hides the button
        // instead.
        ToggleHandBookbutton(!hasViewedAllContents);
    }

    public static void UpdateViewedHandbookContent(HandbookType handbookType)
    {
        // Viewed types are not checked against the unlocked list, so a type can be marked viewed
        // before it is unlocked.
        if (_viewedHandbookTypes.Contains(handbookType))
            return;

        _viewedHandbookTypes.Add(handbookType);

        string[] viewedHandbookTypes = new string[_viewedHandbookTypes.Count];
        for (int i = 0; i < _viewedHandbookTypes.Count; i++)
        {
            viewedHandbookTypes[i] = _viewedHandbookTypes[i].ToString();
        }
        PlayerPrefsX.SetStringArray(PREFS_VIEWED_HANDBOOK_TYPES, viewedHandbookTypes);
        if (buttonToggledEvent != null)
            buttonToggledEvent(!hasViewedAllContents);
    }

    public static bool HasViewedContent(HandbookType handbookType)
    {
        return _viewedHandbookTypes.Contains(handbookType);
    }

    public static void Toggle(bool isShown = true)
    {
        if (toggledEvent != null)
            toggledEvent(isShown);
    }

    /// <summary>
    /// Unlike ShowHandbookButton, passes the given value straight through without checking viewed
    /// state.
    /// </summary>
    public static void ToggleHandBookbutton(bool show = true)
    {
        if (buttonToggledEvent != null)
            buttonToggledEvent(show);
    }
}
