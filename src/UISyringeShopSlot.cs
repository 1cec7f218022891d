/*
 * Shop slot for one syringe. UpdateSlot fills in the name, fill colour, charge and owned count,
 * and rebuilds the preview icons. The slot refreshes itself on enable once it has an item.
 * ToggleMutationIconType shows two preview holders for head, wing and leg types and one for limbs,
 * clears each holder's old preview, and attaches fresh copies of the mutation prefab. A press does
 * nothing while the lock object is shown and otherwise goes straight to
 * ShopManager.BuyCheckSyringe.
 */
using UnityEngine;

public class UISyringeShopSlot : UIShopSlot
{
    [SerializeField]
    private GameObject _head1HolderGO;

    [SerializeField]
    private GameObject _head2HolderGO;

    [SerializeField]
    private GameObject _wing1HolderGO;

    [SerializeField]
    private GameObject _wing2HolderGO;

    [SerializeField]
    private GameObject _leg1HolderGO;

    [SerializeField]
    private GameObject _leg2HolderGO;

    [SerializeField]
    private GameObject _limbHolderGO;

    [SerializeField]
    private UILabel _ownedCounterLabel;

    [SerializeField]
    private UILabel _amountLabel;

    [SerializeField]
    private SpriteRenderer _syringeFillSprite;

    public Syringe syringe { get; private set; }

    private void OnEnable()
    {
        if(this.shopItem != null)
        {
            // There is no refresh before the first UpdateSlot assigns shopItem.
            this.UpdateSlot(this.shopItem);
        }
    }

    public override void Pressed()
    {        
        if(this._lockGO != null && this._lockGO.activeSelf)
        {            
            return;
        }       

        this.ConfirmPressed();
    }

    protected override void ConfirmPressed()
    {
        ShopManager.BuyCheckSyringe(this.shopItem);
    }

    public override void UpdateSlot(ShopItem shopItem)
    {
        base.UpdateSlot(shopItem);

        // The cast throws InvalidCastException for any other kind of ShopItem.
        SyringeShopItem syringeShopItem = (SyringeShopItem)shopItem;

        this.syringe = syringeShopItem.syringe;

        if(this._productNameLabel != null)
        {
            this._productNameLabel.text = syringe.name;
        }
        
        this.ToggleMutationIconType(syringe.mutationType);

        this._syringeFillSprite.color = SyringeManager.SpeciesToColor(syringe.mutationSpecies);

        int syringeChargeInInventory = SyringeManager.GetSyringeChargeFromInventory(syringe);
        
        this._amountLabel.text = "x" + syringe.charge;
        this._ownedCounterLabel.text = syringeChargeInInventory.ToString();
        // The counter is hidden at zero, so 3 charges in inventory show "3" and none show nothing.
        this._ownedCounterLabel.gameObject.SetActive(syringeChargeInInventory > 0 ? true : false);
    }

    private void ToggleMutationIconType(MutationType mutationType)
    {
        GameObject prefab = this.syringe.mutationData.prefab;

        // Each holder loses only its first child, which is enough when every rebuild adds one
        // child. Destroy takes effect at the end of the frame, so the old child remains until
        // then.
        this.DestroyChild(this._head1HolderGO.transform);
        this.DestroyChild(this._head2HolderGO.transform);
        this.DestroyChild(this._wing1HolderGO.transform);
        this.DestroyChild(this._wing2HolderGO.transform);
        this.DestroyChild(this._leg1HolderGO.transform);
        this.DestroyChild(this._leg2HolderGO.transform);
        this.DestroyChild(this._limbHolderGO.transform);

        switch (this.syringe.mutationType)
        {
            // Head types, and any type without its own case, use the two head holders.
            default:
                this._head1HolderGO.SetActive(true);
                this._head2HolderGO.SetActive(true);
                this._wing1HolderGO.SetActive(false);
                this._wing2HolderGO.SetActive(false);
                this._leg1HolderGO.SetActive(false);
                this._leg2HolderGO.SetActive(false);
                this._limbHolderGO.SetActive(false);

                this.LoadAndAttachBodyPart(this._head1HolderGO, prefab);
                this.LoadAndAttachBodyPart(this._head2HolderGO, prefab);
                break;

            case MutationType.Wing:
                this._head1HolderGO.SetActive(false);
                this._head2HolderGO.SetActive(false);
                this._wing1HolderGO.SetActive(true);
                this._wing2HolderGO.SetActive(true);
                this._leg1HolderGO.SetActive(false);
                this._leg2HolderGO.SetActive(false);
                this._limbHolderGO.SetActive(false);

                this.LoadAndAttachBodyPart(this._wing1HolderGO, prefab);
                this.LoadAndAttachBodyPart(this._wing2HolderGO, prefab);
                break;

            case MutationType.Leg:
                this._head1HolderGO.SetActive(false);
                this._head2HolderGO.SetActive(false);
                this._wing1HolderGO.SetActive(false);
                this._wing2HolderGO.SetActive(false);
                this._leg1HolderGO.SetActive(true);
                this._leg2HolderGO.SetActive(true);
                this._limbHolderGO.SetActive(false);

                this.LoadAndAttachBodyPart(this._leg1HolderGO, prefab);
                this.LoadAndAttachBodyPart(this._leg2HolderGO, prefab);
                break;

            case MutationType.Limb:
                this._head1HolderGO.SetActive(false);
                this._head2HolderGO.SetActive(false);
                this._wing1HolderGO.SetActive(false);
                this._wing2HolderGO.SetActive(false);
                this._leg1HolderGO.SetActive(false);
                this._leg2HolderGO.SetActive(false);                
                this._limbHolderGO.SetActive(true);

                this.LoadAndAttachBodyPart(this._limbHolderGO, prefab);
                break;
        }
    }

    private void DestroyChild(Transform parent)
    {
        if (parent.childCount > 0)
        {
            Transform child = parent.GetChild(0);
            if(child != null)
            {
                Destroy(child.gameObject);
            }                
        }
    }

    private void LoadAndAttachBodyPart(GameObject parent, GameObject prefab)
    {
        // NGUITools.AddChild instantiates the prefab under parent.
        GameObject newChild = NGUITools.AddChild(parent, prefab);

        MutationAnimController mac = newChild.GetComponent<MutationAnimController>();

        // Removing the animation components keeps the icon still; Destroy on a component removes
        // it at the end of the frame.
        if (mac != null)
            GameObject.Destroy(mac);

        Animation anim = newChild.GetComponent<Animation>();

        if (anim != null)
            GameObject.Destroy(anim);

        // The copy is moved to the UI layer and its sprites to the UITop sorting layer so it
        // renders with the shop UI.
        LayerUtils.SetLayerRecursively(newChild, "UI");
        
        SpriteRenderer[] sprites = newChild.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer sprite in sprites)
        {
            sprite.sortingLayerName = "UITop";
        }        
    }
}
