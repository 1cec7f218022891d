/*
 * Previews a syringe: its name, a fill tinted by species, and copies of the mutation's prefab
 * placed in body-part holders as static UI icons. SyringeManager's skinner-syringe event fills it,
 * and SetSyringePopUp is also called directly by UIRewardSlot. SkinnerBox's toggle event places
 * the popup above the box, then reveals the item after a delay or hides it at once.
 */
using UnityEngine;
using System.Collections;

public class UISkinnerSyringePopUp : MonoBehaviour 
{
	[SerializeField] private GameObject _syringeItemGO;
	
	[SerializeField] private SpriteRenderer _fillSprite;
	[SerializeField] private UILabel _nameLabel;
	
	[SerializeField] private GameObject _head1HolderGO;
	[SerializeField] private GameObject _head2HolderGO;
	[SerializeField] private GameObject _wing1HolderGO;
	[SerializeField] private GameObject _wing2HolderGO;
	[SerializeField] private GameObject _leg1HolderGO;
	[SerializeField] private GameObject _leg2HolderGO;
	[SerializeField] private GameObject _limbHolderGO;
	
	/// <summary>
	/// Added to the box's projected position, lifting the popup 0.3 world units above it.
	/// </summary>
	private static readonly Vector3 POP_UP_OFFSET = new Vector3(0, 0.3f, 0f);
	
	private void OnEnable()
	{
		SyringeManager.skinnerSyringeAddedEvent += SetSyringePopUp;
		SkinnerBox.skinnerBoxToggledEvent += ToggleSkinnerSyringe;
	}	
	
	public void SetSyringePopUp(Syringe syringe)
	{
		_nameLabel.text = syringe.name;
		
		// All holders are hidden first, so only the holders for the current mutation type end up
		// active, and an unlisted type shows none.
		HideMutationIcons();
		
		_fillSprite.color = SyringeManager.SpeciesToColor(syringe.mutationSpecies);
		
		GameObject prefab = syringe.mutationData.prefab;
		
		// Head, leg and wing fill a pair of holders with the same prefab, while limb uses a single
		// holder.
		switch (syringe.mutationType)
		{
			case MutationType.Head:
				_head1HolderGO.SetActive(true);
				_head2HolderGO.SetActive(true);
				// The old icon is removed before the new one is attached, though Destroy takes
				// effect at frame end, so both children exist until then.
				DestroyChild(_head1HolderGO.transform);
				DestroyChild(_head2HolderGO.transform);
				LoadAndAttachBodyPart(_head1HolderGO, prefab);
				LoadAndAttachBodyPart(_head2HolderGO, prefab);
				break;
			case MutationType.Leg:
				_leg1HolderGO.SetActive(true);
				_leg2HolderGO.SetActive(true);
				DestroyChild(_leg1HolderGO.transform);
				DestroyChild(_leg2HolderGO.transform);
				LoadAndAttachBodyPart(_leg1HolderGO, prefab);
				LoadAndAttachBodyPart(_leg2HolderGO, prefab);
				break;
			case MutationType.Wing:
				_wing1HolderGO.SetActive(true);
				_wing2HolderGO.SetActive(true);
				DestroyChild(_wing1HolderGO.transform);
				DestroyChild(_wing2HolderGO.transform);
				LoadAndAttachBodyPart(_wing1HolderGO, prefab);
				LoadAndAttachBodyPart(_wing2HolderGO, prefab);
				break;
			case MutationType.Limb:
				_limbHolderGO.SetActive(true);
				DestroyChild(_limbHolderGO.transform);
				LoadAndAttachBodyPart(_limbHolderGO, prefab);
				break;
			default:
				break;
		}
	}
	
	private void HideMutationIcons()
	{
		_head1HolderGO.SetActive(false);
		_head2HolderGO.SetActive(false);
		_leg1HolderGO.SetActive(false);
		_leg2HolderGO.SetActive(false);
		_wing1HolderGO.SetActive(false);
		_wing2HolderGO.SetActive(false);	
		_limbHolderGO.SetActive(false);
	}
	
	private void DestroyChild(Transform parent)
	{		
		// Only the first child is removed; a holder with more children keeps the rest.
		if (parent.childCount > 0)
		{
			Transform child = parent.GetChild(0);
			
			if (child != null)
			{
				Destroy(child.gameObject);
			}
		}
	}
	
	private void LoadAndAttachBodyPart(GameObject parent, GameObject prefab)
	{
		GameObject child = NGUITools.AddChild(parent, prefab);

		// Animation components are stripped from the copy so the icon stays still in the popup.
		MutationAnimController mac = child.GetComponent<MutationAnimController>();
		
		if (mac != null)
			Destroy(mac);
		
		Animation anim = child.GetComponent<Animation>();
		
		if (anim != null)
			Destroy(anim);
		
		// GetComponentsInChildren includes the root, so the whole copy moves to the UI layer and
		// every sprite in it draws on the UITop sorting layer.
		Transform[] transfroms = child.GetComponentsInChildren<Transform>();
		
		foreach(Transform t in transfroms)
		{
			t.gameObject.layer = LayerMask.NameToLayer("UI");
			
			SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
			
			if (sr != null)
				sr.sortingLayerName = "UITop";
		}
	}
	
	private void ToggleSkinnerSyringe(bool show = true)
	{
		if (show)
		{
			Vector3 pos = Vector3.zero;
			
			// Without a current UI camera the popup sits at the origin plus the offset.
			if (UICamera.currentCamera != null)
				pos = UICamera.currentCamera.ViewportToWorldPoint(SkinnerBox.myViewportPosition);
			
			// z is zeroed so the popup stays on the UI plane whatever depth the conversion gave.
			pos.z = 0;
			transform.position = pos + POP_UP_OFFSET;
		}
		
		// A show still waiting to reveal the item is dropped, so a hide keeps it hidden.
		StopAllCoroutines();
		if (show)
			StartCoroutine(ShowSkinnerCoroutine());
		else
			_syringeItemGO.SetActive(show);
	}
	
	private IEnumerator ShowSkinnerCoroutine()
	{
		// WaitForSeconds counts scaled time, so the reveal waits 0.75 seconds of game time.
		yield return new WaitForSeconds(0.75f);
		_syringeItemGO.SetActive(true);
	}
	private void OnDisable()
	{
		SyringeManager.skinnerSyringeAddedEvent -= SetSyringePopUp;
		SkinnerBox.skinnerBoxToggledEvent -= ToggleSkinnerSyringe;
	}
}
