/*
 * Kills the pet with a concussion when a Food- or Killer-tagged collider enters the head trigger.
 * This is skipped if the pet is already dead, if the game has ended, or if the collider's
 * FoodController is the object InGameInputController currently holds as its interactable.
 */
using UnityEngine;

public class PetHeadController : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if(MyPet.ai.CheckState(PetState.Dead)
            || GameManager.gameEnd
            || !(other.CompareTag("Food") || other.CompareTag("Killer")))
        {
            return;
        }

        FoodController food = other.GetComponent<FoodController>();

        if(InGameInputController.interactableObject != null && InGameInputController.interactableObject == food)
        {
            return;
        }

        MyPet.ai.DoDie(DiagnosisType.Concussion, false);
    }
}
