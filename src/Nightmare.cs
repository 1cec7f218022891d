/*
 * Touchable nightmare objects are tracked in a static list, and touching one awards a coin and
 * despawns it. Despawn unregisters the object, lowers FoodTubeController.unconsumedCount by one
 * and destroys its GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Nightmare : InteractableObject
{

    private static List<Nightmare> _nightmares = new List<Nightmare>();

    protected override void Awake()
    {
        base.Awake();
        _nightmares.Add(this);
    }

    public override void OnTouch(Vector3 touchPOs)
    {
        MoneyManager.AddCoins(1, false);
        this.Despawn();
    }

    void OnTriggerEnter(Collider other)
    {
        if (MyPet.ai.CheckState(PetState.Dead) || GameManager.gameEnd)
        {            
            return;
        }

        if (other.tag == "Player")
        {
        }
    }

    public void Despawn()
    {
        if (_nightmares.Contains(this))
        {
            _nightmares.Remove(this);
        }

        FoodTubeController.unconsumedCount -= 1;
        Destroy(this.gameObject);
    }    

    public static void DestroyAllNightmares()
    {
        // The loop runs backwards because each Despawn removes its entry from the list.
        for (int i = _nightmares.Count - 1; i >= 0; i--)
        {
            Nightmare nightmare = _nightmares[i];
            nightmare.Despawn();
        }        
    }
    
}
