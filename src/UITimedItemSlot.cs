/*
 * Base countdown slot that shows the remaining time as text and as a fill. The fill shrinks from 1
 * toward 0, measured against the largest remaining time seen so far. Subclasses supply OnClick and
 * ConfirmClick.
 */
using UnityEngine;
using System;

public class UITimedItemSlot:MonoBehaviour 
{
	#region Exposed
	
	[SerializeField]
	protected UILabel _timerLabel;
	
	[SerializeField]
	protected UISprite _progressSprite;
	
	#endregion

	#region Private
	
	private double _initialSecondsLeft;
	
	#endregion
	
	#region Public
	
	public void Init(TimeSpan timeSpan)
	{
		UpdateInfo(timeSpan);
		_initialSecondsLeft = timeSpan.TotalSeconds;
	}
	
	#endregion
	
	#region Virtual Methods
	
	public virtual void UpdateInfo(TimeSpan timeSpan)
	{
		_timerLabel.text = DateTimeUtils.TimeSpanToString(timeSpan);
		
		if(_progressSprite == null)
			return;
		
		double totalSeconds = timeSpan.TotalSeconds;
		
		// The baseline only grows. With 600 seconds at the start and 150 seconds now, the fill is
		// 0.25.
		if(_initialSecondsLeft < totalSeconds)
	        _initialSecondsLeft = totalSeconds;

		_progressSprite.fillAmount = (float)(totalSeconds / _initialSecondsLeft);
	}
	
	public virtual void OnClick()
	{
	}
	
	protected virtual void ConfirmClick()
	{
	}

	#endregion
}
