// Plain stand-in of the Unity engine: Camera, which keeps its settings and projects for real from its transform, field of view and the screen size; GUILayer.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	[Flags]
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	public sealed class GUILayer : Behaviour { }

	public sealed class Camera : Behaviour
	{
		Rect view = new Rect(0f, 0f, 1f, 1f);

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.470588237f, 0.0196078438f);
		public DepthTextureMode depthTextureMode { get; set; }

		// Kept as a fraction of the screen, as Unity keeps rect, so it follows the screen size.
		public Rect pixelRect
		{
			get { float w = Screen.width, h = Screen.height; return new Rect(view.x * w, view.y * h, view.width * w, view.height * h); }
			set
			{
				float w = Math.Max(1, Screen.width), h = Math.Max(1, Screen.height);
				view = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		// The first enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera))) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		// Takes the other camera's settings, and its transform's position and rotation and its layer, as Unity does.
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
			depth = other.depth; cullingMask = other.cullingMask; clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor; depthTextureMode = other.depthTextureMode; view = other.view;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0); } }
		float Aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		// Left-handed: the camera looks along its forward; camera space uses its position and rotation only.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = TanHalf;
			return new Vector3(0.5f + 0.5f * c.x / (c.z * t * Aspect), 0.5f + 0.5f * c.y / (c.z * t), c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect r = pixelRect;
			float vx = r.width > 0f ? (position.x - r.x) / r.width : 0.5f, vy = r.height > 0f ? (position.y - r.y) / r.height : 0.5f;
			float t = TanHalf;
			Vector3 d = new Vector3((2f * vx - 1f) * t * Aspect, (2f * vy - 1f) * t, 1f);
			Quaternion q = transform.rotation;
			return new Ray(transform.position + q * (d * nearClipPlane), q * d);
		}
	}
}
