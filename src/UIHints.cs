using UnityEngine;

/// <summary>
/// Shows prompt icons for hunger and boredom as their systems toggle them; the syringe hint is only
/// ever turned off here.
/// </summary>
public class UIHints : MonoBehaviour
{
    #region Exposed

    public GameObject       foodHintGO;
    public GameObject       boredHintGO;
    public GameObject       syringeHintGO;

    #endregion

    #region Unity Callback

    private void OnEnable()
    {
        FoodTubeController.toggledEvent += ToggleFoodHint;
        BoredomSystem.boredToggledEvent += ToggleBoredHint;
    }

    private void Start()
    {
        //We want boredom and food to have a hint to get the user to it, because they're necessary gameplay features.
        ToggleFoodHint(false);
        ToggleBoredHint(false);
        
        ToggleLimbHint(false); //Limb mutation is just sort of an afterthought. If they get it they want to use it. They don't need to be prodded into it.
    }

    private void OnDisable()
    {
        FoodTubeController.toggledEvent -= ToggleFoodHint;
        BoredomSystem.boredToggledEvent -= ToggleBoredHint;
    }

    #endregion

    #region Callback Method

    private void ToggleFoodHint(bool isShown)
    {
        foodHintGO.SetActive(isShown);
    }

    private void ToggleBoredHint(bool isShown)
    {
        boredHintGO.SetActive(isShown);
    }

    private void ToggleLimbHint(bool isShown)
    {
        syringeHintGO.SetActive(isShown);
    }

    #endregion
}
