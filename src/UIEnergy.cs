/*
 * Energy shop panel that acts as a lazily found singleton and builds one slot for each energy item
 * that EnergyManager delivers. When the panel is shown, its slots are filtered by the energy time
 * left. EnergyManager's toggle event drives the inherited Toggle. ToggleUI shows the panel or
 * parks it offscreen, hides the back button when energy has run out, and pauses the pet while the
 * panel is open. Event subscriptions last from OnEnable to OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEnergy : UIBase
{
    #region Singleton

    private static UIEnergy _instance;

    #endregion

    #region Exposed

    [SerializeField]
    private GameObject _buyEnergyPanelGO;

    public UIScrollView scrollView;
    public UIGrid       itemGrid;

    public GameObject prefabEnergySlotGO;
    public GameObject energyMaskGO;
    public GameObject backGO;

    #endregion

    #region Private

    private Transform _myTF;

    private List<EnergyItemSlot> _itemSlots = new List<EnergyItemSlot>();

    #endregion

    #region Properties

    public static UIEnergy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIEnergy>();

                if (_instance == null)
                {
                    // When the scene has no instance, one is added to the AbstractionManager
                    // object, so the getter still returns a component.
                    _instance = AbstractionManager.go.AddComponent<UIEnergy>();
                }
            }

            return _instance;
        }
    }

    #endregion

    #region Unity Callbacks

    private void OnEnable()
    {
        EnergyManager.energyShopToggledEvent    += Toggle;
        EnergyManager.energyItemsSetEvent       += SetEnergyItems;
    }

    #endregion

    #region UIBase

    protected override void ToggleUI(bool shown = true)
    {
        if (instance._myTF == null)
        {
            instance._myTF = instance.transform;
        }

        _buyEnergyPanelGO.SetActive(shown);

        if (shown)
        {
            instance._myTF.localPosition = Vector3.zero;

            if (EnergyManager.isNoEnergy)
            {
                instance.backGO.SetActive(false);
            }
            else
            {
                instance.backGO.SetActive(true);
            }

            instance.CheckEnergyItemAvailability();
        }
        else
        {
            // Hiding moves the panel 1000 units to the left instead of deactivating it, so the
            // object and its event subscriptions stay alive.
            instance._myTF.localPosition = new Vector3(-1000, 0, 0);
        }

        MyPet.ai.TogglePausePet(shown);
    }

    #endregion

    #region Class Methods

    private void SetEnergyItems(List<EnergyData> items)
    {
        foreach (EnergyData e in items)
        {
            // A missing reference stops the whole loop, so no items from that point on get a slot.
            if (scrollView == null || itemGrid == null || prefabEnergySlotGO == null)
            {
                return;
            }

            GameObject go               = NGUITools.AddChild(itemGrid.gameObject, prefabEnergySlotGO);
            EnergyItemSlot energyItem   = go.GetComponent<EnergyItemSlot>();

            if (energyItem != null)
            {
                energyItem.SetItemSlot(e);
                _itemSlots.Add(energyItem);
            }

            // Names follow the slot count, so the third slot added is named Item3. A prefab
            // without EnergyItemSlot is not counted.
            go.name = "Item" + _itemSlots.Count;
            ResetUpgradeGrid();
        }
    }

    private void CheckEnergyItemAvailability()
    {
        float playSeconds = (float)EnergyManager.secondsRemaining;

        foreach(EnergyItemSlot energyItemSlot in _itemSlots)
        {
            Transform itemTf = energyItemSlot.transform;

            // A slot stays in the grid when its item lasts at least as long as the remaining
            // energy time. With 600 seconds left, an item of 300 seconds is removed from the grid,
            // reparented to this panel and parked offscreen.
            if(energyItemSlot.energyItemData.expireSeconds >= playSeconds)
            {
                itemGrid.AddChild(itemTf);
                energyItemSlot.ToggleSelectable(true);
            }
            else
            {
                itemGrid.RemoveChild(itemTf);
                energyItemSlot.ToggleSelectable(false);
                itemTf.parent          = transform; 
                itemTf.localPosition   = new Vector3(-1000, 0, 0);
            }
        }

        itemGrid.Reposition();
    }

    private void ResetUpgradeGrid()
    {
        itemGrid.repositionNow = true;
        itemGrid.Reposition();
        scrollView.ResetPosition();
    }

    private void OnDisable()
    {
        EnergyManager.energyShopToggledEvent -= Toggle;
        EnergyManager.energyItemsSetEvent    -= SetEnergyItems;
    }
    #endregion

}
