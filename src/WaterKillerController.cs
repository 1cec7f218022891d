/*
 * A Player-tagged collider entering this trigger kills the pet as soaked and sets its drag to 2.
 */
using UnityEngine;

public class WaterKillerController : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            MyPet.ai.DoDie(DiagnosisType.SoakedToDeath);
            MyPet.rb.drag = 2.0f;
        }
    }
}
