/*
 * Bottom bar controller. Handbook button visibility follows HandBookManager's toggle event, and
 * the skinner button follows SkinnerManager's unlock state. Once a second, the menu button holder
 * slides up or down depending on whether a critical process is running and whether all tutorials
 * are done.
 */
using UnityEngine;

public class UIBottom : MonoBehaviour
{

    public GameObject handbookButtonGO;
    public GameObject handbookGuideGO;
    public Transform menuButtonsHolderTF;
    public GameObject skinnerButtonGO;
	public GameObject syringeButtonGO;

	public GameObject eyeOpenGO;
	public GameObject eyeSquintGO;
	
	void OnEnable ()
    {
        HandBookManager.buttonToggledEvent += ToggleHandBookButton;
        SkinnerManager.boxUnlockedEvent += CheckUnlockSkinner;
	}
	
	void Start ()
    {
        // The unlock event only reports later unlocks, so the current state is applied once at
        // start.
        CheckUnlockSkinner();

        HandBookManager.ShowHandbookButton();

        // Called by method name, first after 1 s and then every 1 s; renaming CheckEnableButtons
        // breaks this without a compile error.
        InvokeRepeating("CheckEnableButtons", 1f, 1f);
	}
	
	void OnDisable ()
    {
        HandBookManager.buttonToggledEvent -= ToggleHandBookButton;
        SkinnerManager.boxUnlockedEvent -= CheckUnlockSkinner;
    }

    private void CheckEnableButtons ()
    {
        ToggleMenuButtons(!GameManager.isCriticalProcess);
    }

    private void ToggleMenuButtons (bool isShown)
    {
        // The menu buttons stay hidden until every tutorial is completed, whatever the caller
        // asked for.
        isShown = TutorialManager.areAllTutorialsCompleted ? isShown : false;

        // y = 62 shows the buttons and y = -48 hides them; x is kept and z is set to 0.
        menuButtonsHolderTF.localPosition = new Vector3(menuButtonsHolderTF.localPosition.x, isShown ? 62 : -48, 0);
    }

    void CheckUnlockSkinner()
    {
        skinnerButtonGO.SetActive(SkinnerManager.isSkinnerUnlocked);
    }

    void ToggleHandBookButton (bool isShow = true)
    {
        handbookButtonGO.SetActive(isShow);
        // The guide appears only together with the button, and only while tutorials remain.
        handbookGuideGO.SetActive(isShow && !TutorialManager.areAllTutorialsCompleted);
    }

    public void OnHandbookClick ()
    {
        // Hides the handbook button before opening the handbook.
        HandBookManager.ToggleHandBookbutton(false);
        HandBookManager.Toggle(true);
    }

    public void OnMenuClick()
    {
        // Menu clicks are ignored while a critical process runs.
        if (! GameManager.isCriticalProcess)
        {
            StateManager.Set(State.MainMenu);
        }
    }
}
