/*
 * Shows album pictures as a strip of slot objects under a grid, one per album item, with a
 * "position/total" counter and left and right arrows kept in step with the slot list. Start builds
 * slots from the items AlbumManager already holds, and while enabled the manager's events add
 * slots, destroy slots or toggle the panel. The order of _albumSlots is the grid order and also
 * gives the counter position. Centering goes through UICenterOnChild, whose onCenter callback
 * reports the centered slot back to AlbumManager as the selected item. After a change, ResetGrid
 * waits two frames so the grid can lay out before it centers on the first or the last slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAlbum : UIBase
{
    public bool debugMode;

    public bool centerOnLast = true;
    public UIGrid slotGrid;
    public GameObject slotPrefab;
    public GameObject leftArrowGO;
    public GameObject rightArrowGO;
    public UILabel pictureCountLabel;

    /// <summary>
    /// Cached in Awake from the grid object, so slotGrid must carry a UICenterOnChild; scrolling
    /// and both centering coroutines depend on it.
    /// </summary>
    protected UICenterOnChild _centerOnChild;

    /// <summary>
    /// Slots in creation order; the slot at index i is shown as counter value i + 1.
    /// </summary>
    protected List<UIAlbumSlot> _albumSlots = new List<UIAlbumSlot>();

    void Awake ()
    {
        _centerOnChild = slotGrid.GetComponent<UICenterOnChild>();
        // Whenever the centering component settles on a child, SetSelectedPicture turns that child
        // into AlbumManager's selected item.
        _centerOnChild.onCenter += SetSelectedPicture;
    }

    protected virtual void OnEnable ()
    {
        AlbumManager.toggledEvent += Toggle;
        AlbumManager.itemAddedEvent += AddItem;
        AlbumManager.itemDeletedEvent += DestroySlot;

        // OnEnable runs before Start, so on the first enable the list is still empty; Start calls
        // ResetGrid again once the slots exist.
        ResetGrid();
    }

    protected virtual void Start()
    {
        // Fills slots from the existing items once; later items arrive through itemAddedEvent.
        foreach (AlbumItem albumItem in AlbumManager.albumItems)
        {
            AddItem(albumItem);
        }
        ResetGrid();
    }

    protected virtual void OnDisable ()
    {
        AlbumManager.toggledEvent -= Toggle;
        AlbumManager.itemAddedEvent -= AddItem;
        AlbumManager.itemDeletedEvent -= DestroySlot;
    }

    /// <summary>
    /// If the centered object has no UIAlbumSlot, nothing is selected and IndexOf finds no match,
    /// so the counter reads 0/N.
    /// </summary>
    protected virtual void SetSelectedPicture(GameObject centeredGO)
    {
        UIAlbumSlot centerAlbumSlot = centeredGO.GetComponent<UIAlbumSlot>();
        if (centerAlbumSlot != null)
        {
            AlbumManager.SetSelectedItem(centerAlbumSlot.albumItem);
        }

        UpdatePictureLabelCount(_albumSlots.IndexOf(centerAlbumSlot) + 1);
    }

    protected virtual void ScrollAlbum(ScrollDirection dir)
    {
        // Nothing to scroll when no child is centered yet or the album is empty.
        if (_centerOnChild.centeredObject == null 
            || _albumSlots.Count <= 0)
        {
            return;
        }

        UIAlbumSlot slot = _centerOnChild.centeredObject.GetComponent<UIAlbumSlot>();
        if (slot == null)
        {
            return;
        }

        // Wraps at both ends: with 3 slots, Right from index 2 gives 3 and wraps to 0 ("1/3"), and
        // Left from 0 gives -1 and wraps to 2 ("3/3").
        int i = _albumSlots.IndexOf(slot);
        if (dir == ScrollDirection.Right)
        {
            i += 1;
        } else if (dir == ScrollDirection.Left)
        {
            i -= 1;
        }

        if (i >= _albumSlots.Count)
        {
            i = 0;
        } else if (i < 0)
        {
            i = _albumSlots.Count - 1;
        }

        slot = _albumSlots[i].GetComponent<UIAlbumSlot>();
        if (slot == null)
        {
            return;
        }

        _centerOnChild.CenterOn(slot.transform);
        UpdatePictureLabelCount(i + 1);
    }

    protected override void ToggleUI(bool isShown = true)
    {
        base.ToggleUI(isShown);

        // Move offscreen
        transform.localPosition = isShown ? Vector3.zero : new Vector3(1000, -2000, 0);

        ResetGrid();
    }

    /// <summary>
    /// Only creates and records the slot; the grid is repositioned and the counter refreshed at the
    /// next ResetGrid.
    /// </summary>
    protected void AddItem (AlbumItem albumItem)
    {
        if (debugMode) Debug.LogFormat("{0}:AddItem - albumItem={1}", GetType(), albumItem);

        GameObject slotItemGO = NGUITools.AddChild(slotGrid.gameObject, slotPrefab);
        UIAlbumSlot slot = slotItemGO.GetComponent<UIAlbumSlot>();
        if (slot != null)
        {
            // The index passed is the list count before the add, so the first slot gets 0, the
            // second 1, and so on.
            slot.Init(albumItem, _albumSlots.Count);
        }

        _albumSlots.Add(slot);
    }

    /// <summary>
    /// Takes a 1-based position: 2 with 5 slots shows "2/5".
    /// </summary>
    protected void UpdatePictureLabelCount(int index)
    {
        pictureCountLabel.text = string.Format("{0}/{1}", index, _albumSlots.Count);
    }

    protected virtual void ResetGrid()
    {
        // StartCoroutine cannot run on an inactive object, so an inactive panel skips the whole
        // refresh.
        if (! gameObject.activeInHierarchy)
        {
            return;
        }

        // 0 slots hides both arrows and the counter, 1 slot hides only the arrows, and 2 or more
        // show all three.
        if (_albumSlots.Count <= 1)
        {
            rightArrowGO.SetActive(false);
            leftArrowGO.SetActive(false);
            if (_albumSlots.Count < 1)
            {
                pictureCountLabel.gameObject.SetActive(false);
            } else
            {
                pictureCountLabel.gameObject.SetActive(true);
            }
        } else
        {
            rightArrowGO.SetActive(true);
            leftArrowGO.SetActive(true);
            pictureCountLabel.gameObject.SetActive(true);
        }

        if (centerOnLast)
        {
            StartCoroutine(CenterOnLatestCoroutine());
        } else
        {
            StartCoroutine(CenterOnFirstCoroutine());
        }
    }

    /// <summary>
    /// Waits a frame, asks the grid to reposition, and waits another frame so the slot positions
    /// are laid out before CenterOn uses them.
    /// </summary>
    protected IEnumerator CenterOnLatestCoroutine()
    {
        yield return null;
        slotGrid.repositionNow = true;
        yield return null;

        // The list may have become empty during the two-frame wait.
        if (_albumSlots.Count <= 0)
        {
            yield break;
        }
        int lastIndex = _albumSlots.Count - 1;

        _centerOnChild.CenterOn(_albumSlots[lastIndex].transform);
        UpdatePictureLabelCount(lastIndex + 1);
    }

    /// <summary>
    /// Same sequence as CenterOnLatestCoroutine, but it lands on index 0 and shows "1/N".
    /// </summary>
    protected IEnumerator CenterOnFirstCoroutine ()
    {
        yield return null;
        slotGrid.repositionNow = true;
        yield return null;

        if (_albumSlots.Count <= 0)
        {
            yield break;
        }
        int firstIndex = 0;

        _centerOnChild.CenterOn(_albumSlots[firstIndex].transform);
        UpdatePictureLabelCount(firstIndex + 1);
    }

    #region MessageResponse
    /// <summary>
    /// Removes only the first slot whose item matches, and stops there because Remove shifts the
    /// later entries; the counter and arrows are left as they are until the next ResetGrid.
    /// </summary>
    private void DestroySlot(AlbumItem albumItem)
    {
        for (int i = 0; i < _albumSlots.Count; i++)
        {
            UIAlbumSlot albumSlot = _albumSlots[i];
            if (albumItem == albumSlot.albumItem)
            {
                _albumSlots.Remove(albumSlot);
                Destroy(albumSlot.gameObject);
                break;
            }
        }
    }
    #endregion

    #region UIButton
    public void OnShareClick()
    {
        // Opens sharing and also records an analytics event for album sharing.
        ShareManager.Show();

        GameAnalyticsManager.ShowAlbumShareEvent();
    }
    
    public void OnDeleteClick()
    {
        // The slot itself is removed only when AlbumManager raises itemDeletedEvent, which calls
        // DestroySlot.
        AlbumManager.DeleteSelectedItem();
    }

    public virtual void OnRightClick()
    {
        ScrollAlbum(ScrollDirection.Right);
    }

    public virtual void OnLeftClick()
    {
        ScrollAlbum(ScrollDirection.Left);
    }
    #endregion
}
