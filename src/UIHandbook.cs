/*
 * Handbook album that connects HandBookManager's toggle and item-added events to the inherited
 * Toggle and AddItem. On Start it asks the manager to fire the item-added event and then lays out
 * the grid. Centering a slot marks its entry as viewed and updates the new badge, the counter and
 * the description. Opening pauses the pet, stops its movement and pauses game time; closing
 * resumes time and parks the panel at HIDE_POS.
 */
using System.Collections;
using UnityEngine;

public class UIHandbook : UIAlbum 
{
    #region Static Members

    private static readonly Vector3 HIDE_POS = new Vector3(-2000f, 0f, 0f);

    #endregion

    #region Exposed

    public GameObject newLabel;
    public UILabel descriptionLabel;

    #endregion

    #region Unity Callbacks

    protected override void OnEnable()
    {
        HandBookManager.toggledEvent += Toggle;
        HandBookManager.itemAddedEvent += AddItem;
    }

    protected override void Start()
    {
        HandBookManager.FireItemAddedEvent();
        ResetGrid();
    }

    protected override void OnDisable()
    {
        HandBookManager.toggledEvent -= Toggle;
        HandBookManager.itemAddedEvent -= AddItem;
    }

    #endregion

    #region UIAlbum

    protected override void SetSelectedPicture(GameObject centeredGO)
    {
        UIHandbookSlot handbookSlot = centeredGO.GetComponent<UIHandbookSlot>();

        if(handbookSlot == null)
        {
            newLabel.SetActive(false);
            return;
        }

        // This is read before the entry is marked as viewed, so the first view still shows the new
        // badge.
        bool hasViewed = HandBookManager.HasViewedContent(handbookSlot.handbookItem.type);

        if(panelGO.activeSelf)
        {
            if(!hasViewed)
            {
                HandBookManager.UpdateViewedHandbookContent(handbookSlot.handbookItem.type);
            }
            else
            {
                newLabel.SetActive(false);
            }

            // have to check greater than 1 as if only 1 item is eventually there
            // then this will always show until theres at least 2 items.
            if(_albumSlots.Count > 1)
            {
                newLabel.SetActive(!hasViewed);
            }
            else
            {
                newLabel.SetActive(false);
            }

        }

        // The counter is one-based, so the first slot shows 1.
        UpdatePictureLabelCount(_albumSlots.IndexOf(handbookSlot) + 1);

        if(descriptionLabel == null)
        {
            return;
        }

        descriptionLabel.text = handbookSlot.handbookItem.description;
    }

    public override void OnLeftClick()
    {
        ScrollAlbum(ScrollDirection.Left);
    }

    public override void OnRightClick()
    {
        ScrollAlbum(ScrollDirection.Right);
    }

    protected override void ToggleUI(bool isShown = true)
    {
        base.ToggleUI(isShown);

        // The pet is paused while the handbook is open, and its movement is switched off whether
        // the handbook opens or closes.
        MyPet.ai.TogglePausePet(isShown);

        MyPet.petMovement.ToggleMove(false);

        if(isShown)
        {
            TimeManager.PauseTime();
        }
        else
        {
            TimeManager.ResumeTime();
        }

        // Hiding parks the album offscreen at HIDE_POS instead of deactivating it.
        transform.localPosition = isShown ? Vector3.zero : HIDE_POS;

        slotGrid.repositionNow = true;
    }

    protected override void ResetGrid()
    {
        // The method returns early while the object is inactive, because a coroutine cannot start
        // on an inactive object.
        if(!gameObject.activeInHierarchy)
        {
            return;
        }

        // The arrows need at least two slots. The counter shows with one slot and hides with none.
        if(_albumSlots.Count <= 1)
        {
            rightArrowGO.SetActive(false);
            leftArrowGO.SetActive(false);

            if(_albumSlots.Count < 1)
            {
                pictureCountLabel.gameObject.SetActive(false);
            }
            else
            {
                pictureCountLabel.gameObject.SetActive(true);
            }

        }
        else
        {
            rightArrowGO.SetActive(true);
            leftArrowGO.SetActive(true);
            pictureCountLabel.gameObject.SetActive(true);
        }

        // An unread entry takes priority. Otherwise centerOnLast chooses between the newest slot
        // and the first slot.
        if(HandBookManager.oldestUnreadItem != null)
        {
            StartCoroutine(CenterOnOldestUnread());
        }
        else
        {
            if(centerOnLast)
            {
                StartCoroutine(CenterOnLatestCoroutine());
            }
            else
            {
                StartCoroutine(CenterOnFirstCoroutine());
            }
        }
    }
    #endregion

    #region SlowRoutines

    private IEnumerator CenterOnOldestUnread()
    {
        if(_albumSlots.Count <= 0)
        {
            yield break;
        }

        // The target defaults to the last slot when the unread item is not found among the slots.
        int tgtIndex    = _albumSlots.Count - 1;
        Transform centerOnTf = _albumSlots[tgtIndex].transform;

        AlbumItem oldestUnreadItem = HandBookManager.oldestUnreadItem;

        foreach(UIAlbumSlot albumSlot in _albumSlots)
        {
            // Slots are matched by reference against the manager's oldest unread item.
            if(albumSlot.albumItem == oldestUnreadItem)
            {
                centerOnTf  = albumSlot.transform;
                tgtIndex    = _albumSlots.IndexOf(albumSlot);
                break;
            }
        }

        // Waiting one frame makes CenterOn run after the current frame's updates.
        yield return null;

        _centerOnChild.CenterOn(centerOnTf);

        UpdatePictureLabelCount(tgtIndex + 1);
    }

    #endregion
}
