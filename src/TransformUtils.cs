using UnityEngine;

public static class TransformUtils
{
	/// <summary>
	/// Destroys every child of tf (at the end of the frame, as Destroy does).
	/// </summary>
	public static void DestroyChildren(Transform tf)
	{
		for (int i = tf.childCount - 1; i >= 0; i--)
		{
			Object.Destroy(tf.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// The path of target under root, names joined by '/', for root.Find(path); empty when target is
	/// root itself. For example "Body/LimbHolder/Head".
	/// </summary>
	public static string GetPath(Transform root, Transform target)
	{
		string path = string.Empty;
		Transform tf = target;
		while (tf != null && tf != root)
		{
			path = path.Length == 0 ? tf.name : tf.name + "/" + path;
			tf = tf.parent;
		}
		return path;
	}
}
