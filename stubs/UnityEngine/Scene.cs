// Stand-in for the Unity engine's scene components and input: GUIElement, GUITexture, GUIText, TextMesh,
// Renderer, Material, Collider, BoxCollider, Camera, Ray, RaycastHit, ParticleEmitter, ParticleAnimator,
// Input (mouse and keys handed in by the start; no touches on this platform) and SystemInfo.
using System;

namespace UnityEngine
{
//****************************************************************************
// GUI elements: rects in screen pixels, bottom-left origin
//****************************************************************************
	public class GUIElement : Behaviour
	{
		/// <summary>The viewport rect of its position and scale, the scale of its parents included.</summary>
		public virtual Rect GetScreenRect()
		{
			Vector3 aPos = transform.position;
			Vector3 aScale = transform.localScale;
			for (Transform aParent = transform.parent; aParent != null; aParent = aParent.parent)
			{
				aScale = new Vector3(aScale.x * aParent.localScale.x, aScale.y * aParent.localScale.y, aScale.z);
			}
			return new Rect(aPos.x * Screen.width, aPos.y * Screen.height, aScale.x * Screen.width, aScale.y * Screen.height);
		}

		public bool HitTest(Vector3 screenPosition)
		{
			return enabled && gameObject.activeInHierarchy && GetScreenRect().Contains(screenPosition);
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public override Rect GetScreenRect()
		{
			Rect aBase = base.GetScreenRect();
			Rect aInset = pixelInset;
			return new Rect(aBase.x + aInset.x, aBase.y + aInset.y, aBase.width + aInset.width, aBase.height + aInset.height);
		}
	}

	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public Material material { get; set; } = new Material();

		/// <summary>The text's box, its top-left corner at the object's position.</summary>
		public override Rect GetScreenRect()
		{
			Vector3 aPos = transform.position;
			GUIStyle aStyle = new GUIStyle();
			aStyle.m_Font = font;
			Vector2 aSize = aStyle.CalcSize(new GUIContent(text));
			return new Rect(aPos.x * Screen.width, aPos.y * Screen.height - aSize.y, aSize.x, aSize.y);
		}
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit { get; set; }
	}

	public sealed class ParticleAnimator : Component
	{
		private Color[] m_Colors = new Color[5];

		public Color[] colorAnimation
		{
			get { return (Color[])m_Colors.Clone(); }
			set { m_Colors = (Color[])value.Clone(); }
		}
	}

//****************************************************************************
// Picking: rays from the camera against box colliders
//****************************************************************************
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Collider collider { get { return m_Collider; } }
		public float distance;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float aHit;
			if (!enabled || !gameObject.activeInHierarchy || !Intersect(ray, out aHit) || aHit > distance)
			{
				return false;
			}
			hitInfo.m_Collider = this;
			hitInfo.distance = aHit;
			return true;
		}

		internal virtual bool Intersect(Ray _Ray, out float _Distance)
		{
			_Distance = 0;
			return false;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box is centred on the object's position and scaled, but never rotated; Unity's box
		/// collider also has a center offset and turns with the object.
		/// </summary>
		internal override bool Intersect(Ray _Ray, out float _Distance)
		{
			Vector3 aPos = transform.position;
			Vector3 aScale = transform.localScale;
			float[] aMin = { aPos.x - size.x * aScale.x / 2, aPos.y - size.y * aScale.y / 2, aPos.z - size.z * aScale.z / 2 };
			float[] aMax = { aPos.x + size.x * aScale.x / 2, aPos.y + size.y * aScale.y / 2, aPos.z + size.z * aScale.z / 2 };
			float[] aOrigin = { _Ray.origin.x, _Ray.origin.y, _Ray.origin.z };
			float[] aDir = { _Ray.direction.x, _Ray.direction.y, _Ray.direction.z };
			float aNear = float.NegativeInfinity, aFar = float.PositiveInfinity;
			_Distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(aDir[i]) < 1E-06f)
				{
					if (aOrigin[i] < aMin[i] || aOrigin[i] > aMax[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (aMin[i] - aOrigin[i]) / aDir[i], t2 = (aMax[i] - aOrigin[i]) / aDir[i];
				aNear = Math.Max(aNear, Math.Min(t1, t2));
				aFar = Math.Min(aFar, Math.Max(t1, t2));
			}
			if (aNear > aFar || aFar < 0)
			{
				return false;
			}
			_Distance = Math.Max(aNear, 0);
			return true;
		}
	}

	/// <summary>An orthographic camera looking down +z.</summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float depth;

		public static Camera main
		{
			get
			{
				// Unity returns the first enabled camera tagged MainCamera; this stub takes
				// whatever object FindWithTag gives and returns its Camera, whether enabled or
				// not.
				GameObject aGO = Engine.FindWithTag("MainCamera");
				return aGO == null ? null : aGO.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// Draws nothing, where Unity renders the camera's view.
		/// </summary>
		public void Render() { }

		/// <summary>
		/// The camera is always treated as orthographic, unrotated and looking down +z, using the
		/// screen's aspect, and z is simply added to the camera's z. Unity uses the camera's own
		/// projection and rotation, so a perspective camera gives other points there.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float aAspect = (float)Screen.width / Screen.height;
			Vector3 aCam = transform.position;
			return new Vector3(aCam.x + (position.x - 0.5f) * 2 * orthographicSize * aAspect, aCam.y + (position.y - 0.5f) * 2 * orthographicSize, aCam.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 aPoint = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 0));
			return new Ray(aPoint, new Vector3(0, 0, 1));
		}

		/// <summary>Where a world point shows on the screen, in pixels, bottom-left origin.</summary>
		internal Vector2 WorldToScreen(Vector3 _Point)
		{
			float aAspect = (float)Screen.width / Screen.height;
			Vector3 aCam = transform.position;
			return new Vector2(((_Point.x - aCam.x) / (2 * orthographicSize * aAspect) + 0.5f) * Screen.width, ((_Point.y - aCam.y) / (2 * orthographicSize) + 0.5f) * Screen.height);
		}
	}

//****************************************************************************
// Input: the mouse and keys the start hands in
//****************************************************************************
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Escape = 27,
		D = 100,
		L = 108,
		R = 114
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		internal static Vector3 m_Mouse;
		internal static bool m_Button;
		internal static bool m_WasButton;
		internal static KeyCode m_Key;
		internal static string m_Typed = "";

		public static Vector3 mousePosition { get { return m_Mouse; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		/// <summary>
		/// Only the left button (0) is tracked here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && m_Button && !m_WasButton; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !m_Button && m_WasButton; }
		/// <summary>
		/// Any name other than Fire1 simply reads as false here, while Unity throws when the button
		/// is not set up in the input manager.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && m_Button; }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && GetMouseButtonUp(0); }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == m_Key; }
	}

	public enum DeviceType
	{
		Desktop = 3
	}

	/// <summary>This machine, as a desktop player sees it.</summary>
	public sealed class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Stand-in"; } }
		public static string graphicsDeviceVendor { get { return "Stand-in"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "None"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsPixelFillrate { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int supportedRenderTargetCount { get { return 1; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsVibration { get { return false; } }
	}
}
