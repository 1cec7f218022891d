/*
 * Runs the draggable syringe. SetSyringe loads preview icons for the mutation the syringe carries.
 * Toggle slides the syringe on or off screen and sets the static isInUse. When the syringe first
 * touches a Limb-layer object outside surgery, it stores the hit in the limb's local space as
 * injectionPos, which Limb.AddBodyPart reads. It then plays the injection and, a second later,
 * adds the mutation, fulfils SyringeSystem's need, uses up the selected syringe and hides itself.
 * inSurgery stops another collision from starting a second injection.
 */
using UnityEngine;
using System.Collections;

public class SyringeController : InteractableObject 
{
	public SpriteRenderer fillSR;
	public GameObject head1HolderGO;
	public GameObject head2HolderGO;
	public GameObject wing1HolderGO;
	public GameObject wing2HolderGO;
	public GameObject leg1HolderGO;
	public GameObject leg2HolderGO;
	public GameObject limbHolderGO;

	public static Vector3 injectionPos { get; private set;}
	public static bool isInUse {get; private set;}


	private GameObject _myGO;
	private Syringe syringe;
	private Animation _myAnim;
	private bool inSurgery;

	private static SyringeController _instance;


	protected override void Awake()
	{
		base.Awake();
		
		_instance = this;
		
		_myGO = gameObject;
		_myAnim = GetComponent<Animation>();
		// hidePosition sits above the top-right corner of the view.
		hidePosition = Camera.main.ViewportToWorldPoint(new Vector3(1, 1.2f, 10));
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Only the first contact point of the collision is used.
		GameObject hitGO = collision.contacts[0].otherCollider.gameObject;
		
		if(!inSurgery && hitGO.layer == LayerMask.NameToLayer("Limb"))
		{
			// Scaling by 0.6 pulls the point toward the limb's origin: a local hit at (1, 0.5, 0)
			// becomes (0.6, 0.3, 0).
			injectionPos = hitGO.transform.InverseTransformPoint(collision.contacts[0].point) * 0.6f;
			inSurgery = true;
			StartCoroutine(SpawnMutationCoroutine(hitGO));
		}
	}

	public override void Init()
	{
		// Stopping every coroutine also cancels a pending injection, which is why inSurgery is
		// cleared here.
		StopAllCoroutines();
		inSurgery = false;
	}
	
	public void SetSyringe(Syringe s)
	{
		HideMutationIcons();

		TransformUtils.DestroyChildren(head1HolderGO.transform);
		TransformUtils.DestroyChildren(head2HolderGO.transform);
		TransformUtils.DestroyChildren(leg1HolderGO.transform);
		TransformUtils.DestroyChildren(leg2HolderGO.transform);
		TransformUtils.DestroyChildren(wing1HolderGO.transform);
		TransformUtils.DestroyChildren(wing2HolderGO.transform);
		TransformUtils.DestroyChildren(limbHolderGO.transform);

		syringe = s;
		MutationData data;
		
		fillSR.color = SyringeManager.SpeciesToColor(syringe.mutationSpecies);
		data = syringe.mutationData;
		// Head, Leg and Wing each fill a pair of holders; Limb fills one. If data is null the
		// holders are shown but left empty.
		switch(s.mutationType)
		{
		case MutationType.Head:
			head1HolderGO.SetActive(true); head2HolderGO.SetActive(true);
			LoadAndAttachBodyPart(data, head1HolderGO); LoadAndAttachBodyPart(data, head2HolderGO);
			break;
			
		case MutationType.Leg:
			leg1HolderGO.SetActive(true); leg2HolderGO.SetActive(true);
			LoadAndAttachBodyPart(data, leg1HolderGO); LoadAndAttachBodyPart(data, leg2HolderGO);
			break;
			
		case MutationType.Wing:
			wing1HolderGO.SetActive(true); wing2HolderGO.SetActive(true);
			LoadAndAttachBodyPart(data, wing1HolderGO); LoadAndAttachBodyPart(data, wing2HolderGO);
			break;
			
		case MutationType.Limb:
			limbHolderGO.SetActive(true);
			LoadAndAttachBodyPart(data, limbHolderGO);
			break;
		}
	}

	private void HideMutationIcons()
	{
		head1HolderGO.SetActive(false); head2HolderGO.SetActive(false);
		leg1HolderGO.SetActive(false); leg2HolderGO.SetActive(false);
		wing1HolderGO.SetActive(false); wing2HolderGO.SetActive(false);
		limbHolderGO.SetActive(false);
	}
	
	public override void Reset() //when time is out and need to unAssign
	{
		Init();
		Toggle(false);
	}

	private IEnumerator SpawnMutationCoroutine(GameObject targetGO)
	{
		// Turning off the colliders stops more hits during the one-second animation.
		ToggleColliders(false);
		MyPet.animController.SetActionState(6);
		_myAnim.Play();
		
		yield return new WaitForSeconds(1.0f);

		// If the pet dies during the one-second animation, the coroutine exits early; the syringe
		// stays shown, ready for the next injection.
		if (MyPet.ai.CheckState(PetState.Dead)) 
		{
			Debug.LogWarning("SyringeController:SpawnMutationCoroutine - pet is dead, return");
			inSurgery = false;
			yield break;
		}

		MutationData mutation = MutationDatabase.GetData(syringe);
		Limb limb = targetGO.GetComponent<Limb>();
		if(limb != null)
		{
			limb.AddBodyPart(mutation);
		}
		else
		{
			Debug.LogWarningFormat("SyringeController:SpawnMutationCoroutine - Limb not found in {0}", targetGO.name);
		}
		
		// This is checked after AddBodyPart, while the pet is still in its Sick state.
		if (MyPet.ai.currentState == PetState.Sick) 
		{
			GameplayUIManager.UpdateStatus("CURED!");
		}
		SyringeSystem.instance.NeedFullfiled();
		if(UISyringeSlot.lastSelected != null)
		{
			// A syringe is used up only when a slot was selected last.
			SyringeManager.ConsumeSyringe(UISyringeSlot.lastSelected.syringe);
		}
		GetComponent<Draggable>().ReleaseDrag();
		
		Toggle(false);
		inSurgery = false;
		
		// The price comes from the type of the mutation that was injected and is rounded for the
		// analytics event.
		int syringePrice = Mathf.RoundToInt(SyringeManager.MutationTypeToBuyValue(mutation.type));
		GameAnalyticsManager.UseSyringeEvent(mutation.id, MoneyManager.coins, syringePrice);
	}

	void ToggleColliders(bool isEnable)
	{
		Collider[] cols = GetComponentsInChildren<Collider>(true);
		for(int i = 0; i < cols.Length; i ++)
		{
			cols[i].enabled = isEnable;
		}
	}

	public override void Toggle(bool isShown = true)
	{
		// The object is activated first so that the tween coroutine below can run. When hiding, it
		// stays active until ResetAnimCoroutine turns it off.
		if(isShown) _myGO.SetActive(true);
		isInUse = isShown;
		ToggleColliders(isShown);
		if(_myGO.activeSelf) StartCoroutine(ToggleCoroutine());
	}
	
	private IEnumerator ToggleCoroutine()
	{
		// Showing waits for five checks 0.05 s apart in which the pet's speed is 1 or less. The
		// count is never reset, so the checks need not be in a row, and the wait is at least 0.25
		// s.
		if(isInUse) 
		{
			int stableCount = 0;
			while(stableCount < 5)
			{
				yield return new WaitForSeconds(0.05f);
				if(MyPet.rb.velocity.magnitude <= 1.0f)
				{
					stableCount ++;
				}
			}
		}
		
		// The show position is centred at 85% of screen height. The hide position is at viewport y
		// 2, one full screen above the top.
		Vector3 showPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.85f, -Camera.main.transform.position.z));
		Vector3 hidePos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 2, -Camera.main.transform.position.z));
		Hashtable hash = iTween.Hash("position", isInUse ? showPos : hidePos, 
		                             "time", 0.25f,
		                             "easeType", "linear",
		                             "OnComplete", "OnToggleTweenMoveComplete");
		iTween.MoveTo(gameObject, hash);

	}
	
	private void OnToggleTweenMoveComplete()
	{
		StartCoroutine(ResetAnimCoroutine());
	}

	/// <summary>
	/// Setting the time to the clip's length and playing snaps the syringe to the last frame of
	/// "Injecting". After one frame, the object is turned off if it is hidden.
	/// </summary>
	private IEnumerator ResetAnimCoroutine()
	{
		AnimationState injectAnimState = _myAnim["Injecting"];
		injectAnimState.time = injectAnimState.length;
		_myAnim.Play();
		yield return null;
		
		if(!isInUse) _myGO.SetActive(false);
	}

	/// <summary>
	/// The preview copy loses its MutationAnimController and every collider, so it neither animates
	/// through that controller nor takes part in collisions.
	/// </summary>
	private void LoadAndAttachBodyPart(MutationData md, GameObject parent)
	{
		if(md == null) return;
		
		GameObject mutationGO = NGUITools.AddChild(parent, md.prefab);
		MutationAnimController animController = mutationGO.GetComponent<MutationAnimController>();
		if(animController != null) Destroy(animController);
		Collider[] cols = mutationGO.GetComponentsInChildren<Collider>();
		foreach(Collider col in cols)
		{
			Destroy(col);
		}
	}

	/// <summary>
	/// Found once with FindObjectOfType, unless Awake has already stored it.
	/// </summary>
	public static SyringeController instance
	{
		get 
		{
			if(_instance==null)
			{
				_instance = FindObjectOfType<SyringeController>();
			}
			return _instance;
		}
	}
}
