/*
 * Feeds the pet when a Food-tagged collider with a FoodController enters the mouth trigger,
 * passing the food to HungerSystem. Touch and drag input is forwarded to PetController, so
 * grabbing the mouth drags the whole pet.
 */
using UnityEngine;

public class PetMouthController : InteractableObject
{
    private float lastFeedTime;

    void OnTriggerEnter(Collider other)
    {
        // Half-second cooldown after each feed. lastFeedTime starts at 0, so triggers in the first
        // 0.5 s of play are ignored too.
        if(Time.time - lastFeedTime < 0.5f)
        {
            return;
        }

        if(MyPet.ai.CheckState(PetState.Dead) || GameManager.gameEnd )
        {
            return;
        }

        if(other.CompareTag("Food"))
        {
            FoodController food = other.GetComponent<FoodController>();

            if(food != null)
            {
                HungerSystem.instance.HungerCheck(food);

                // Only a successful feed restarts the cooldown; other colliders don't.
                lastFeedTime = Time.time;
            }
        }
    }

    public override void OnTouch(Vector3 touchPos)
    {
        PetController.instance.OnTouch(touchPos);
    }

    public override void OnDrag(Vector3 touchPos)
    {
        PetController.instance.OnDrag(touchPos);
    }

    public override void OnDragComplete()
    {
        PetController.instance.OnDragComplete();
    }
}
