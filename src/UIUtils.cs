/*
 * Helpers for NGUI layouts that map game-world points onto the UI camera, tint and fade widgets,
 * and resize widgets from their pixel-perfect size while keeping their aspect ratio.
 */
using UnityEngine;

public static class UIUtils
{
	/// <param name="targetPos">In world space, this is where NGUI 3D object is present</param>
	/// <returns>Position in NGUI's world space</returns>
	public static Vector3 WorldToUIPosition(Vector3 targetPos)
	{
		// Passes the UI main camera, which the two-argument overload also uses when given null.
		return WorldToUIPosition(targetPos, UICamera.mainCamera);
	}

	public static Vector3 WorldToUIPosition(Vector3 targetPos, Camera targetCamera = null)
	{
		// Projects through Camera.main to a viewport point (0 to 1 across the screen), then back
		// out through the UI camera so the point lands at the same screen spot in UI space.
		Vector3 screenPos = Camera.main.WorldToViewportPoint(targetPos);

		// With no UI main camera the raw viewport point is returned with z set to 0, and
		// targetCamera is ignored.
		if (UICamera.mainCamera != null)
		{
			if (targetCamera == null)
				screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);
			else
				screenPos = targetCamera.ViewportToWorldPoint(screenPos);
		}

		screenPos.z = 0;

		return screenPos;
	}
	public static Vector2 WorldToUIPosition(Vector2 targetPos)
	{
		// Assigning to a Vector2 drops the viewport depth, so the UI camera converts at depth 0
		// and the result has no z.
		Vector2 screenPos = Camera.main.WorldToViewportPoint(targetPos);

		if (UICamera.mainCamera != null)
			screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);

		return screenPos;
	}

	public static void ToggleButtonColor(GameObject go, bool isEnabled)
	{
		Color toColor = (isEnabled) ? Color.white : Color.grey;
		// Tweens over 0.2 seconds, to white when enabled and to grey when disabled.
		TweenColor.Begin(go, 0.2f, toColor);
	}

	public static void SetAllWidgetTransparency(Transform tf, float a)
	{
		// Widgets on tf itself are included; only alpha is replaced, so each widget keeps its RGB.
		UIWidget[] widgets = tf.GetComponentsInChildren<UIWidget>();
		
		foreach (UIWidget w in widgets)
		{
			Color c = w.color;
			c.a = a;
			w.color = c;
		}
	}
	
	/// <summary>
    /// Scale texture to max width and height.
    /// </summary>
    private static void Scale(int initWidth, int initHeight, int maxWidth, int maxHeight, bool scaleDownOnly, out int newWidth, out int newHeight)
    {
        // Comparing aspect ratios picks the limiting side. Example: 200x100 (ratio 2) into 100x100
        // (ratio 1) fills the width, giving 100x50, and with scaleDownOnly a 50x25 image stays
        // 50x25 because it already fits.
        float ar = 1f * initWidth / initHeight;
        float maxAr = 1f * maxWidth / maxHeight;

        if (ar >= maxAr)
        {
            if (!scaleDownOnly || initWidth >= maxWidth)
            {
                newWidth = maxWidth;
                newHeight = Mathf.RoundToInt(newWidth / ar);
            }
            else
            {
                newWidth = initWidth;
                newHeight = initHeight;
            }
        }
        else
        {
            // A source taller than the box fills the height instead, so 100x200 into 100x100 gives
            // 50x100.
            if (!scaleDownOnly || initHeight >= maxHeight)
            {
                newHeight = maxHeight;
                newWidth = Mathf.RoundToInt(newHeight * ar);
            }
            else
            {
                newWidth = initWidth;
                newHeight = initHeight;
            }
        }
    }
	
    private static void Scale(int initWidth, int initHeight, int fixHeight, out int newWidth, out int newHeight)
    {
        float ar = 1f * initWidth / initHeight;
		
		// Example: 200x100 with fixHeight 50 gives 100x50.
		newWidth = Mathf.RoundToInt(fixHeight * ar);
		newHeight = fixHeight;
    }
	
    public static void ScaleFixWidth(int initWidth, int initHeight, int fixWidth, out int newWidth, out int newHeight)
    {
        float ar = 1f * initWidth / initHeight;
		
		// Example: 200x100 with fixWidth 50 gives 50x25.
		newHeight = Mathf.RoundToInt(fixWidth / ar);
		newWidth = fixWidth;
    }
	
	public static void MakePixelPerfect(UIWidget uiWidget, int maxWidth, int maxHeight, bool scaleDownOnly = false)
	{
		// A free aspect ratio lets width and height be set separately, and MakePixelPerfect runs
		// first so the scaling starts from the pixel-perfect size.
		uiWidget.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		uiWidget.MakePixelPerfect();
		int width;
		int height;
		Scale(uiWidget.width, uiWidget.height, maxWidth, maxHeight, scaleDownOnly, out width, out height);
		uiWidget.width = width;
		uiWidget.height = height;
	}	
	
	public static void MakePixelPerfect(UIWidget uiWidget, int fixHeight)
	{
		uiWidget.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		uiWidget.MakePixelPerfect();
		int width;
		int height;
		Scale(uiWidget.width, uiWidget.height, fixHeight, out width, out height);
		uiWidget.width = width;
		uiWidget.height = height;
	}	
	
	public static void MakePixelPerfectFixWidth(UIWidget uiWidget, int fixWidth)
	{
		uiWidget.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		uiWidget.MakePixelPerfect();
		int width;
		int height;
		ScaleFixWidth(uiWidget.width, uiWidget.height, fixWidth, out width, out height);
		uiWidget.width = width;
		uiWidget.height = height;
	}
}
