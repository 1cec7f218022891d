// Stand-in for Unity's UnityEngine.Camera and Screen (engine, not available here): conversions between world, viewport
// and screen (720 x 1280); Camera.main is the active camera tagged MainCamera. Rendering draws nothing.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 720; } }

		public static int height { get { return 1280; } }
	}

	public sealed class Camera : Behaviour
	{
		float _aspect = -1f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>())
					if (c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		public float fieldOfView { get; set; } = 60f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public int cullingMask { get; set; } = -1;

		public float depth { get; set; }

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public RenderTexture targetTexture { get; set; }

		public int pixelWidth { get { return (int)((targetTexture != null ? targetTexture.width : Screen.width) * rect.width); } }

		public int pixelHeight { get { return (int)((targetTexture != null ? targetTexture.height : Screen.height) * rect.height); } }

		public float aspect
		{
			get { return _aspect > 0f ? _aspect : pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
			set { _aspect = value; }
		}

		public void Render()
		{
		}

		// Half the view's height at distance z in front of the camera.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformDirection(position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.TransformDirection(local);
		}

		float ScreenWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }

		float ScreenHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3((rect.x + position.x * rect.width) * ScreenWidth, (rect.y + position.y * rect.height) * ScreenHeight, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x / ScreenWidth - rect.x) / rect.width, (position.y / ScreenHeight - rect.y) / rect.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 forward = transform.forward;
			if (orthographic)
				return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), forward);
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, (far - transform.position).normalized);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
