/*
 * Slides a share board down and up with animations, keeping a count of enables during which it
 * stays down.
 */
using UnityEngine;

public class UIShareBoard : MonoBehaviour 
{
	public const int NUM_GAMES_SHOWN_HIGH_SCORE = 3;
	
	[SerializeField] private UILabel _titleText;
	[SerializeField] private UITexture _screenshotTexture;
	[SerializeField] private Transform _toggleButtonTF;
	[SerializeField] private Animation _toggleAnim;
	
	private int _numShownLeft;
	private bool _isShown;
	private bool _hasScreenshot;
	
	private void Start()
	{
		SetTitle();
	}
	
	private void OnEnable()
	{
		// Each enable while shown spends one from the count, and at zero the board slides up; a
		// hidden board slides down again only if count remains and a screenshot exists.
		if (_isShown)
		{
			if (_numShownLeft <= 0)
				Toggle();
			else
				_numShownLeft--;
		}
		else
		{
			if (_numShownLeft > 0)
			{
				if (!_hasScreenshot)
					return;
				
				Toggle();
				_numShownLeft--;
			}
		}
	}
    
    public static void SetToShowWhenActive() { SetTitle(); }

    public static void SetTitle()
    {
    }

	public void OnShareClick()
	{		
	}
	
	public void OnToggleClick()
	{
		Toggle();
	}
	
	private void Toggle()
	{
		// No animation or state change happens while the animation object is inactive in the
		// hierarchy.
		if (!_toggleAnim.gameObject.activeInHierarchy)
			return ;
		if (_isShown)
		{
			_toggleButtonTF.localRotation = Quaternion.Euler(Vector3.forward * 90);
			_toggleAnim.Play("ShareBoardUp");
			// Sliding up clears the count, so later enables will not bring the board back down.
			_numShownLeft = 0;
		}
		else
		{
			// Without a screenshot the board cannot slide down and _isShown stays false.
			if (!_hasScreenshot)
				return;
			
			_toggleButtonTF.localRotation = Quaternion.Euler(Vector3.back * 90);
			_toggleAnim.Play("ShareBoardDown");	
		}
		
		_isShown = !_isShown;
	}
}
