// Stand-in for Unity's UnityEngine.Camera and Screen (engine, not available here): orthographic conversions between world,
// viewport and screen (720 x 1280); Camera.main is the active camera tagged MainCamera. Rendering draws nothing.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed here; Unity gives the current screen or window size.
		/// </summary>
		public static int width { get { return 720; } }

		public static int height { get { return 1280; } }
	}

	public sealed class Camera : Behaviour
	{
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

		internal float nearClipPlane { get; set; } = 0.3f;

		internal float farClipPlane { get; set; } = 1000f;

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public RenderTexture targetTexture { get; set; }

		float aspect
		{
			get
			{
				float height = ScreenHeight * rect.height;
				return height == 0f ? 1f : ScreenWidth * rect.width / height;
			}
		}

		/// <summary>
		/// Draws nothing, unlike Unity.
		/// </summary>
		public void Render()
		{
		}

		/// <summary>
		/// Always an orthographic projection, even when orthographic is false; Unity projects a
		/// perspective camera by its field of view.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformDirection(position - transform.position);
			float h = orthographicSize;
			if (h == 0f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = orthographicSize;
			var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.TransformDirection(local);
		}

		float ScreenWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }

		float ScreenHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3((rect.x + position.x * rect.width) * ScreenWidth, (rect.y + position.y * rect.height) * ScreenHeight, position.z);
		}

		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x / ScreenWidth - rect.x) / rect.width, (position.y / ScreenHeight - rect.y) / rect.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = ScreenToViewportPoint(position);
			return new Ray(ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, nearClipPlane)), transform.forward);
		}
	}
}
