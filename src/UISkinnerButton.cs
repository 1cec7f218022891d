/*
 * A button that drops the skinner box once SkinnerManager reports it unlocked, showing the
 * manager's counter until then and relocking after each drop.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class UISkinnerButton : MonoBehaviour 
{
	public UILabel		timerLabel;
	
	private float		_remainTime;
	private Animation	_anim;
	/// <summary>
	/// Starts locked, so clicks do nothing until the lock event delivers false.
	/// </summary>
	private bool		_isLocked = true;
	
	private void Awake()
	{
		_anim = GetComponent<Animation>();
	}	
	
	private void OnEnable()
	{
		SkinnerManager.counterUpdatedEvent += UpdateSkinnerTimer;
		SkinnerManager.lockToggledEvent += ToggleSkinnerLock;		
	}
	
	private void OnDisable()
	{
		SkinnerManager.counterUpdatedEvent -= UpdateSkinnerTimer;
		SkinnerManager.lockToggledEvent -= ToggleSkinnerLock;
	}
	
	private void UpdateSkinnerTimer(int counter = 0)
	{
		timerLabel.text = counter.ToString();
	}
	
	public void OnClick()
	{
		DoBox();
	}
	
	public void DoBox()
	{
		if (_isLocked)
		{
			return;
		}
		timerLabel.text = string.Empty;
		SkinnerBox.DropBox();
		_anim.Stop();
		
		// Relocked after each drop, so another click before the next unlock event does nothing.
		_isLocked = true;
	}
	
	private void ToggleSkinnerLock(bool locked = true)
	{	     
		_isLocked = locked;
		
		if (!_isLocked)
			timerLabel.text = "OPEN";
		
		// With a boosted skinner an unlock drops the box at once; a lock event reaches DoBox but
		// returns early.
		if (SkinnerManager.boostedSkinner)
		{
			DoBox();
		}
	}
}
