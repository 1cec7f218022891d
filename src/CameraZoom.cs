/*
 * Sets the orthographic camera's size to the given zoom step, then has every listed
 * SnapToScreenEdge snap again, because the visible screen edges move with that size.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(Camera))]
public class CameraZoom : MonoBehaviour {

    public static CameraZoom instance;

	private Camera cam;

    [SerializeField]
    List<SnapToScreenEdge> snappers;

    void Awake () 
	{
        instance = this;

        cam = GetComponent<Camera>();
	}

   
	
	public void ChangeZoom (int step) 
    {
		cam.orthographicSize = (float)step;
        for (int i = 0; i < snappers.Count; i++)
        {
            snappers[i].Snap();
        }
	}
	
}
