using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// UIBase: the base class for all UI
/// 
/// UI has two categories:
/// 
/// 1) Full Screen UI. usually takes up the whole screen (for example: starting screen, GUI, pause popup) the UI that takes up the whole screen usually COVERS the other UI
/// 2) Popup UI. for example: settings, instruction popup,... the popup UI is usually centered so it usually doesn't interfere with full screen UI. so Full screen UI usually TAKES OVER popup UI.
/// 
/// I/O
/// For full screen UI, usually there is Show() & Hide() for toggle
/// For popup UI, usually there is Show() & Hide() too
/// 
/// Implementation Note
/// so, I cannot use alpha & blocksRaycasts & interactable to toggle full screen UI, all those GUIs will stack up to take over all the touch events.
/// So for full screen UI, I have to use "SetActive" to toggle! this will prevent accidentally clicking the button at any other layers under it.
/// This is not the case with popup UI, as popup UI are sized small. Also, usually, the popup UI belongs to another bigger full screen UI, so they need to be turned "OFF" together.
/// 
/// However, it doesnt allow for any transition effects... But this is not a problem because almost all full screen UI happens in the "game transition" and it's a screen idle stage. It's a good place to hide the screen behind.
/// 
/// The downside is: the Show() & Hide() for all UI are ALL virtual functions. Therefore, the child UI classes need to make "base.Show()" & "base.Hide()" calls to properly toggle the UI.
/// </summary>
public abstract class UIBase : MonoBehaviour
{
    /// <summary>
    /// Back-button stack shared by all UIs; the top entry is what the back key closes.
    /// </summary>
    static List<UIBase> shownUIs = new List<UIBase>();

    [SerializeField]
    protected GameObject panelGO;
    [SerializeField]
    bool _allowBackPressed = true;

    /// <summary>
    /// Reads the panel when one is set, matching the object ToggleUI switches.
    /// </summary>
    public bool isShown { get { return panelGO == null ? gameObject.activeSelf : panelGO.activeSelf; } }

    public virtual void Show()
    {
        Toggle(true);
    }

    public virtual void Hide()
    {
        Toggle(false);
    }

    protected virtual void Toggle(bool isShown = true)
    {
        ToggleUI(isShown);
        SetCurrentShownUI(isShown);
    }

    protected virtual void ToggleUI(bool isShown = true)
    {
        if (panelGO != null)
            panelGO.SetActive(isShown);
        else
            gameObject.SetActive(isShown);
    }

    protected virtual void SetCurrentShownUI(bool shown = true)
    {
        int count = shownUIs.Count;
        if (shown)
        {
            // Skips pushing when this UI is already on top, so repeated Show calls add one entry.
            if (count == 0 || shownUIs[count - 1] != this)
            {
                shownUIs.Add(this);
            }
        }
        else
        {
            //For now, all UIs need to inherit from UIBase. But some child UIs doesn't call 'SetCurrentShownUI'. Therefore, it is not in the list.
            if (count > 0 && shownUIs[count - 1] == this)
            {
                shownUIs.RemoveAt(count - 1);
            }
        }
    }



    public virtual void OnHideClick()
    {
        Hide();
    }

    /// <summary>
    /// Starts at -2 so the first back press, at time 0 or later, asks for confirmation rather than
    /// quitting.
    /// </summary>
    static float lastQuitGamePressedTime = -2f;

    public static void HideCurrent()
    {
        if (shownUIs.Count == 0)
        {
            // A second back press within 2 unscaled seconds quits; unscaled so a paused timeScale
            // does not stop the window.
            if (Time.unscaledTime - lastQuitGamePressedTime < 2f)
            {
                Application.Quit();
            }
            else
            {
                EtceteraComboManager.ShowToast("Press again to quit.", true);
            }
            lastQuitGamePressedTime = Time.unscaledTime;
        }
        else
        {
            var ui = shownUIs[shownUIs.Count - 1];
            // A UI that refuses back presses blocks the whole stack, since lower entries are not
            // tried.
            if (!ui._allowBackPressed)
                return;
            ui.OnHideClick();
        }
    }
}
