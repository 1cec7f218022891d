using UnityEngine;

public class DeathAI : MonoBehaviour {
	
	private Animator animator;
	
	void Start () 
	{
		//Get the animator to affect.
		animator = GetComponent<Animator> ();
	}
	void Update()
	{
		//the crosshairs are moving, thus they are sprites, and this if statement is checking when the mouse is clicked and checking to see if crosshairs are located in the proper position.
		if(Input.GetMouseButtonDown(0))
		{
			// Only a click while the crosshair's local y is below -4.25 plays death 6. The return
			// then skips the sprite hiding below for that click.
			if( GameObject.Find("SniperCrosshair").GetComponent<SniperMove>().transform.localPosition.y < -4.25f)
			{
				animator.SetInteger("DeathInt", 6);
				animator.SetTrigger("Die");
				return;
			}		
		}
		// Any other left click hides both apple sprites.
		if(Input.GetMouseButtonDown(0))
		{
			GameObject.Find("FunApple").GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("FunAppleCCycle").GetComponent<SpriteRenderer>().enabled = false;
		}
	}
	//this function is checking for trigger events to take place, as well as running it.
	void OnTriggerEnter(Collider collider)
	{
		Debug.Log("trig is success");
		animator.SetInteger("DeathInt", 1);
		animator.SetTrigger("Die");
	}
}
