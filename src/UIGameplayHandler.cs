/*
 * Base gameplay HUD whose virtual members do nothing and whose position properties return zero,
 * for subclasses to override. The static instance looks for any handler in the scene and, if none
 * is found, adds a bare base component to AbstractionManager.go. Callers therefore get an object
 * whose calls do nothing when no subclass is present.
 */
using UnityEngine;

public class UIGameplayHandler : MonoBehaviour
{

    public UILabel statsLabel;
    public UISprite nightMask;
    public Animation levelupAnim;

    public static string diagnosis = string.Empty;
    public static string reason = string.Empty;
    public string _previousText = string.Empty;

    /// <summary>
    /// Zero by default; subclasses return the on-screen point of their coin display.
    /// </summary>
    public virtual Vector3 _coinValuePos
    {
        get
        {
            return Vector3.zero;
        }
    }

    public virtual Vector3 _scoreValuePos
    {
        get
        {
            return Vector3.zero;
        }
    }

    public virtual void SetMoney(){}

    public virtual void UpdateScore () {}

    public virtual void SetDiagnosis (string diagnosisText, string reasonText){}

    public virtual void SetText(string txt){}
    public virtual void SetPreviousText(){}

    public virtual void DoLevelUp(){}

    public virtual void ToggleNightMask (bool isShown = false){}

    public static UIGameplayHandler instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIGameplayHandler>();

                if (_instance == null)
                {
                    // The fallback is the base class itself, so every call on it does nothing.
                    _instance = AbstractionManager.go.AddComponent<UIGameplayHandler>();
                }
            }

            return _instance;
        }
    }

    private static UIGameplayHandler _instance;
}
