/*
 * Displays a share panel with a screenshot: ShareManager's quick-share event loads the PNG at the
 * given path into the texture and opens the panel, while its toggle event shows or hides it.
 */
using UnityEngine;

public class UIShare : UIBase 
{
	[SerializeField] private UITexture _screenShot;
	[SerializeField] private GameObject _sharePanelGO;
	
	private void OnEnable()
	{
		ShareManager.onToggleShareEvent += Toggle;
		ShareManager.onQuickShareEvent += SetScreenShot;
	}
	
	protected override void ToggleUI(bool shown = true)
	{
		_sharePanelGO.SetActive(shown);
		
		transform.localPosition = (shown) 
				? Vector3.zero
				: new Vector3(-1000, -3000, 0);
        // The pet stays paused exactly while the panel is shown.
        MyPet.ai.TogglePausePet(shown);
    }
	
	private void SetScreenShot(string filePath)
	{		
		_screenShot.mainTexture = FileUtils.LoadPNG(filePath);
		Toggle(true);
	}
	
	private void OnDisable()
	{	
		ShareManager.onToggleShareEvent -= Toggle;
		ShareManager.onQuickShareEvent -= SetScreenShot;
	}
}
