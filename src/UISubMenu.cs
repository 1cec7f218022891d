/*
 * Paged submenu opened and closed through the static Toggle, which hides every sub panel and moves
 * the menu on or off screen. On opening, it returns to the first panel. The arrow keys and the
 * NextPanel and PreviousPanel methods cycle through the panels with wraparound, showing one at a
 * time. The button handlers either open external pages and grant an accessory, or close the menu
 * for the claw machine.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISubMenu : MonoBehaviour
{
    #region Static Fields

    private static UISubMenu _instance;

    #endregion

    #region Exposed

    public List<Transform> subPanels = new List<Transform>();

    #endregion

    #region Private

    private Transform _myTF;
    private Transform _currentPanel;

    private int _panelIndex;

    private const string FACEBOOK_URL   = "https://www.facebook.com/examplepetgame/";
    private const string APP_URL        = "https://itunes.apple.com/us/app/example-pet-game/id000000000";

    #endregion

    #region Properties

    public static UISubMenu instance
    {
        get
        {
            if (_instance == null)
            {
                // The instance is looked up in the scene once and cached. It is never created
                // here, so the getter returns null when the scene has no UISubMenu.
                _instance = FindObjectOfType<UISubMenu>();
            }

            return _instance;
        }
    }

    #endregion

    #region Unity Callbacks

    private void Awake()
    {
        _myTF = transform;
    }

    #endregion

    #region Class Methods

    public static void Toggle(bool show = true)
    {
        instance.HideAllPanels();

        // Toggle is static and may run before Awake has cached the transform, so it fills the
        // cache itself.
        if (instance._myTF == null)
        {
            instance._myTF = instance.transform;
        }

        // Hiding parks the menu at (-1000, -2000) instead of deactivating it.
        instance._myTF.localPosition = show ? Vector3.zero : new Vector3(-1000, -2000);

        if (show)
        {
            instance.Reset();
        }
    }
    
    private void HideAllPanels()
    {
        foreach (Transform t in subPanels)
        {
            t.gameObject.SetActive(false);
        }
    }
    
    private void Reset()
    {
        // Reopening always starts at the first panel.
        _panelIndex = 0;
        SetCurrentPanel(subPanels[_panelIndex]);
    }

    #endregion

    private void Update()
    {
        if(Input.GetKeyUp(KeyCode.RightArrow))
        {
            NextPanel();
        }
        else if(Input.GetKeyUp(KeyCode.LeftArrow))
        {
            PreviousPanel();
        }
    }

    public void NextPanel()
    {
        ++_panelIndex;

        // With three panels, index 2 wraps to 0 here, and PreviousPanel wraps 0 to 2.
        if(_panelIndex >= subPanels.Count)
        {
            _panelIndex = 0;
        }

        SetCurrentPanel(subPanels[_panelIndex]);
    }

    public void PreviousPanel()
    {
        --_panelIndex;

        if(_panelIndex < 0)
        {
            _panelIndex = subPanels.Count - 1;
        }

        SetCurrentPanel(subPanels[_panelIndex]);
    }

    private void SetCurrentPanel(Transform panel)
    {
        // The previous panel is switched off so that only the new one stays visible.
        if(_currentPanel != null)
        {
            _currentPanel.gameObject.SetActive(false);
        }

        _currentPanel = panel;
        _currentPanel.gameObject.SetActive(true);
    }

    public void HideMe()
    {
        Toggle(false);
    }

    #region ButtonClick

    public void LikeUsClick()
    {
        float startTimer    = Time.timeSinceLevelLoad;
        Application.OpenURL(FACEBOOK_URL);

        if((Time.timeSinceLevelLoad - startTimer) <= 1)
        {
            Application.OpenURL(FACEBOOK_URL);
        }

        // The Cigar accessory is granted every time this button is clicked.
        AccessoriesHandler.AddAccessory("Cigar");
    }

    public void RateUsClick()
    {
        float startTimer = Time.timeSinceLevelLoad;
        Application.OpenURL(APP_URL);

        if((Time.timeSinceLevelLoad - startTimer) <= 1)
        {
            Application.OpenURL(APP_URL);
        }

        AccessoriesHandler.AddAccessory("Glasses");
    }

    public void ClawMachineClick()
    {
        Toggle(false);
        MyPet.ai.NormalTime();
    }

    #endregion
}
