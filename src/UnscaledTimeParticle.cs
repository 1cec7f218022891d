/*
 * Steps the particle system by real time while the time scale is below 0.01.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour {
    [SerializeField]
    private ParticleSystem ps;

    private void Update(){
        if(Time.timeScale < 0.01f){
            ps.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
