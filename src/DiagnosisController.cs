/*
 * An empty component that declares no fields or methods.
 */
using UnityEngine;
using Prime31;

public class DiagnosisController : MonoBehaviour {
	
}
