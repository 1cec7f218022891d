// Stand-in for NGUI's widgets and panels (UIRect, UIWidget, sprites, textures, labels, UIPanel, UIRoot, UIAnchor,
// UIInput); NGUI is a UI plug-in not available here. Widgets keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	public UIRoot root
	{
		get { return GetComponentInParent<UIRoot>(); }
	}

	/// <summary>
	/// Does nothing in this stub; NGUI's SetAnchor anchors all four sides of the rect to t.
	/// </summary>
	public void SetAnchor(Transform t)
	{
	}
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

	[SerializeField] private Color _color = Color.white;
	[SerializeField] private int _width = 100;
	[SerializeField] private int _height = 100;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public override float alpha
	{
		get { return _color.a; }
		set { _color.a = value; }
	}

	public int width
	{
		get { return _width; }
		set { _width = value; }
	}

	public int height
	{
		get { return _height; }
		set { _height = value; }
	}

	public virtual void MakePixelPerfect()
	{
	}

	public virtual void MarkAsChanged()
	{
	}
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] private float _fillAmount = 1f;

	public float fillAmount
	{
		get { return _fillAmount; }
		set { _fillAmount = Mathf.Clamp(value, 0f, 1f); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] private string _spriteName;

	public string spriteName
	{
		get { return _spriteName; }
		set { _spriteName = value; }
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] private Texture _mainTexture;

	public Texture mainTexture
	{
		get { return _mainTexture; }
		set { _mainTexture = value; }
	}

	// Native size: the texture's own width and height.
	public override void MakePixelPerfect()
	{
		if (_mainTexture != null)
		{
			width = _mainTexture.width;
			height = _mainTexture.height;
		}
	}
}

public class UILabel : UIWidget
{
	[SerializeField] private string _text = string.Empty;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}
}

public class UIPanel : UIRect
{
	[SerializeField] private float _alpha = 1f;
	[SerializeField] private Vector2 _clipOffset;

	/// <summary>
	/// Stored as given here, whereas NGUI's UIPanel clamps alpha to between 0 and 1.
	/// </summary>
	public override float alpha
	{
		get { return _alpha; }
		set { _alpha = value; }
	}

	public Vector2 clipOffset
	{
		get { return _clipOffset; }
		set { _clipOffset = value; }
	}
}

public class UIRoot : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress,
	}

	public UILabel label;
	public KeyboardType keyboardType = KeyboardType.Default;
	// Run when the player types (the example's type command).
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string _value = string.Empty;

	// The typed text; the label (if any) shows it.
	public string value
	{
		get { return _value; }
		// Only the label is updated here; NGUI's setter also runs onChange when the text changes.
		set
		{
			_value = value;
			if (label != null)
				label.text = value;
		}
	}
}
