/*
 * Collects the name of every clip on the Animation component at start. After each random interval
 * between changeTimeMin and changeTimeMax, it cross-fades over three seconds to a randomly picked
 * clip. The -1 start time makes the first physics step pick a clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class TranslateMachine : MonoBehaviour {

    public float changeTimeMin = 7f;
    public float changeTimeMax = 10f;

    private float nextChangeTime = -1f;

    private Animation anim;
    private List<string> anims = new List<string>(); 
	// Use this for initialization
	void Start () { 
        anim = GetComponent<Animation>();
        foreach(AnimationState a in anim) {
            anims.Add(a.name);
        }
    }
	
	void FixedUpdate () {
        if(Time.time > this.nextChangeTime) {
            this.nextChangeTime = Time.time + Random.Range(changeTimeMin, changeTimeMax);

            // The integer Random.Range excludes its upper bound, so the index stays inside the
            // list.
            anim.CrossFade(anims[Random.Range(0, anims.Count)], 3);
        }
    }
}
