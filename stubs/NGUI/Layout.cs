// Stand-in for NGUI's layout scripts (UIGrid, UIScrollView, UICenterOnChild); NGUI is a UI plug-in not available here.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	// Cells per row (Horizontal) or per column (Vertical); 0 puts every child on one line.
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Set it to have the grid repositioned in its next Update.
	public bool repositionNow = false;

	private void Start()
	{
		Reposition();
	}

	private void Update()
	{
		if (repositionNow)
		{
			Reposition();
		}
	}

	// The children to lay out: the active ones, in hierarchy order.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
				list.Add(child);
		}
		return list;
	}

	public void AddChild(Transform trans)
	{
		if (trans.parent != transform)
			trans.parent = transform;
		Reposition();
	}

	// Lays out the other children without t; t stays where it is in the hierarchy.
	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (list.Remove(t))
		{
			Arrange(list);
			return true;
		}
		return false;
	}

	public void Reposition()
	{
		repositionNow = false;
		Arrange(GetChildList());
	}

	// First cell at the grid's origin, lines growing right and down.
	private void Arrange(List<Transform> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int place = maxPerLine > 0 ? i % maxPerLine : i;
			float z = list[i].localPosition.z;
			if (arrangement == Arrangement.Horizontal)
				list[i].localPosition = new Vector3(place * cellWidth, -line * cellHeight, z);
			else
				list[i].localPosition = new Vector3(line * cellWidth, -place * cellHeight, z);
		}
	}
}

// Sits on the panel whose content scrolls; ResetPosition puts the content back where it started.
public class UIScrollView : MonoBehaviour
{
	private Vector3 _startPosition;
	private Vector2 _startClipOffset;

	private void Awake()
	{
		_startPosition = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			_startClipOffset = panel.clipOffset;
	}

	public void ResetPosition()
	{
		transform.localPosition = _startPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.clipOffset = _startClipOffset;
	}
}

// Sits on the grid inside a scroll view; centring moves the scroll view's panel so the child is in the middle.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	private GameObject _centeredObject;

	public GameObject centeredObject
	{
		get { return _centeredObject; }
	}

	private void OnEnable()
	{
		Recenter();
	}

	// Centres on the active child nearest to the middle of the view.
	private void Recenter()
	{
		Transform view = ViewTransform();
		Vector2 middle = ViewMiddle();
		Transform nearest = null;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
				continue;
			Vector3 p = view.InverseTransformPoint(child.position);
			float d = (p.x - middle.x) * (p.x - middle.x) + (p.y - middle.y) * (p.y - middle.y);
			if (d < best)
			{
				best = d;
				nearest = child;
			}
		}
		if (nearest != null)
			CenterOn(nearest);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		if (scrollView != null)
		{
			Transform view = scrollView.transform;
			UIPanel panel = scrollView.GetComponent<UIPanel>();
			Vector2 middle = ViewMiddle();
			Vector3 p = view.InverseTransformPoint(target.position);
			Vector3 offset = new Vector3(p.x - middle.x, p.y - middle.y, 0f);
			view.localPosition = view.localPosition - offset;
			if (panel != null)
				panel.clipOffset = new Vector2(middle.x + offset.x, middle.y + offset.y);
		}

		_centeredObject = target.gameObject;
		if (onCenter != null)
			onCenter(_centeredObject);
	}

	private Transform ViewTransform()
	{
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		return scrollView != null ? scrollView.transform : transform;
	}

	// The middle of the view in the scroll view's own space: its panel's clip offset.
	private Vector2 ViewMiddle()
	{
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		UIPanel panel = scrollView != null ? scrollView.GetComponent<UIPanel>() : null;
		return panel != null ? panel.clipOffset : new Vector2(0f, 0f);
	}
}
