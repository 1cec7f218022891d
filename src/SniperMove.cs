/*
 * Moves a crosshair up and down within a band of local y from -6 to -4, at 3 units per second. A
 * new random direction is picked each half second. pos accumulates the motion and is written to
 * the transform at the end of every frame.
 */
using UnityEngine;

public class SniperMove : MonoBehaviour {

	public static SniperMove instance;
	public bool IsDeath;
	public bool Once;

	private int direction;
	private float startX;
	private float movespeed;
	private Vector3 pos = Vector3.zero;
	/// <summary>
	/// The first direction pick waits 0.8 seconds. Until then, direction keeps its default of 0,
	/// which moves the crosshair up.
	/// </summary>
	private float cooldown = 0.8f;
	private float MaxHeight = -4f;
	private float MinHeight = -6f;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		pos = transform.localPosition;
		startX = transform.localPosition.x;
		movespeed = 3f;
	}

	void Update()
	{
		//pick a new random direction every half second
		if(cooldown < 0f)
		{
			// Random.Range with int bounds excludes the upper bound, so direction is 0 or 1.
			direction = Random.Range(0, 2);
			cooldown = 0.5f;
		}
		cooldown -= Time.deltaTime;

		//keep the crosshairs between the min and max height
		if(transform.localPosition.y > MaxHeight)
		{
			transform.localPosition = new Vector3(startX, MaxHeight, 0f);
			pos.y -= movespeed * Time.deltaTime;
		}
		if(transform.localPosition.y < MinHeight)
		{
			transform.localPosition = new Vector3(startX, MinHeight, 0f);
			pos.y += movespeed * Time.deltaTime;
		}

		// Direction 0 raises y and direction 1 lowers it, and only while y is strictly inside the
		// band.
		if(direction == 0)
		{
			if(transform.localPosition.y > MinHeight && transform.localPosition.y < MaxHeight)
			{
				pos.y += movespeed * Time.deltaTime;
			}
		}
		if(direction == 1)
		{
			if(transform.localPosition.y < MaxHeight && transform.localPosition.y > MinHeight)
			{
				pos.y -= movespeed * Time.deltaTime;
			}
		}

		transform.localPosition = pos;
	}
}
