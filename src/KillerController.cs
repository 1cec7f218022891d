/*
 * Handles a hit on the pet: any mutation or mutation seed absorbs it, costing the last mutation
 * and knocking the pet back in slow motion; with none, the pet dies of concussion.
 */
using UnityEngine;
using System.Collections;

public class KillerController : MonoBehaviour {

	/// <summary>
	/// Direction of the second push, applied after the slow-motion pause; the first push in Trigger
	/// always uses (0.5, 0.5, 0).
	/// </summary>
	public Vector3 dir = new Vector3 (0.5f, 0.5f, 0f);

	#region Methods

	public void Trigger ()
	{
		if (MutationManager.mutationSeedCount > 0 || MutationManager.mutationCount > 0) {
			MutationManager.RemoveLastMutation ();
			StartCoroutine (SlowMotionHitCoroutine());
			MyPet.rb.AddForce (new Vector3(0.5f, 0.5f, 0f) * 120f, ForceMode.Impulse);
		} else {
			MyPet.ai.DoDie (DiagnosisType.Concussion, false);
		}
	}

	IEnumerator SlowMotionHitCoroutine ()
	{
		ExplosionInstance.Explode(transform.position);
		// WaitForSeconds uses scaled time, so at a fifth of normal speed the 0.2 s wait lasts
		// about one real second.
		Time.timeScale = 0.2f;
		yield return new WaitForSeconds (0.2f);

		gameObject.SetActive (false);
		Time.timeScale = 1;
		MyPet.ai.DoNormal ();
		
		MyPet.rb.AddForce (dir * 120f, ForceMode.Impulse);
	}
	#endregion
}
