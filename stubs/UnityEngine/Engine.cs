// Stand-in for the Unity engine's player loop: the scene's objects, the messages sent to scripts, the frame,
// coroutines, scene loads and registered prefabs. Not a Unity class: the start (run/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static List<GameObject> m_Objects = new List<GameObject>();
		private static List<Object> m_ToDestroy = new List<Object>();
		private static List<Coroutine> m_Coroutines = new List<Coroutine>();
		private static Dictionary<string, Action> m_Scenes = new Dictionary<string, Action>();
		private static List<string> m_SceneOrder = new List<string>();
		private static Dictionary<string, MethodInfo> m_Messages = new Dictionary<string, MethodInfo>();
		private static Dictionary<string, Type> m_Types = new Dictionary<string, Type>();
		private static string m_PendingLevel;
		private static int m_AssetDepth;
		private static List<Component> m_Loading;

		/// <summary>The scene loaded last.</summary>
		public static string LoadedLevel { get; private set; }

		/// <summary>True once Application.Quit ran.</summary>
		public static bool HasQuit { get; private set; }

		internal static bool IsBuildingAsset { get { return m_AssetDepth > 0; } }

//****************************************************************************
// Set up by the start and the tests
//****************************************************************************
		public static void RegisterScene(string _Name, Action _Build)
		{
			if (!m_Scenes.ContainsKey(_Name))
			{
				m_SceneOrder.Add(_Name);
			}
			m_Scenes[_Name] = _Build;
		}

		/// <summary>Registers a prefab that Resources.Load(_Path) gives and Instantiate clones.</summary>
		public static void RegisterPrefab(string _Path, Action<GameObject> _Build)
		{
			Resources.m_Prefabs[_Path.ToLowerInvariant()] = _Build;
		}

		internal static GameObject BuildPrefab(string _Path, Action<GameObject> _Build)
		{
			m_AssetDepth++;
			try
			{
				GameObject aGO = new GameObject(_Path.Substring(_Path.LastIndexOf('/') + 1));
				_Build(aGO);
				return aGO;
			}
			finally
			{
				m_AssetDepth--;
			}
		}

		public static void SetScreenSize(int _Width, int _Height)
		{
			Screen.m_Width = _Width;
			Screen.m_Height = _Height;
		}

		public static void SetPersistentDataPath(string _Path)
		{
			System.IO.Directory.CreateDirectory(_Path);
			Application.m_PersistentDataPath = _Path;
		}

		/// <summary>Loads a scene now, as the player does with the first scene.</summary>
		public static void LoadScene(string _Name)
		{
			m_PendingLevel = null;
			DoLoadLevel(_Name);
		}

		/// <summary>Destroys every object, kept or not, forgets the pending work and sets the clock back to zero: a new player.</summary>
		public static void Reset()
		{
			foreach (GameObject aGO in m_Objects.ToArray())
			{
				DestroyNow(aGO);
			}
			m_Objects.Clear();
			m_ToDestroy.Clear();
			m_Coroutines.Clear();
			m_PendingLevel = null;
			m_Loading = null;
			m_Hover = null;
			m_Pressed = null;
			Input.m_Button = false;
			Input.m_WasButton = false;
			LoadedLevel = null;
			HasQuit = false;
			Time.Reset();
			Application.m_LogCallback = null;
			Resources.m_Cache.Clear();
			GUI.m_DefaultSkin = null;
		}

		public static void Frames(int _Count)
		{
			for (int i = 0; i < _Count && !HasQuit; i++)
			{
				Frame();
			}
		}

//****************************************************************************
// The frame
//****************************************************************************
		public static void Frame()
		{
			Time.Advance();
			MouseMessages();
			// FixedUpdate runs exactly once per frame here, after Time.Advance, whereas Unity runs
			// it zero or more times a frame to keep a fixed timestep.
			ForEachBehaviour(b => { EnsureStarted(b); Send(b, "FixedUpdate"); });
			ForEachBehaviour(b => { EnsureStarted(b); Send(b, "Update"); });
			RunCoroutines();
			ForEachBehaviour(b => { EnsureStarted(b); Send(b, "LateUpdate"); });
			GUI.BeginFrame();
			// Each live script gets one OnGUI call per frame here, while Unity calls OnGUI several
			// times a frame, once for each GUI event such as layout, repaint and input.
			ForEachBehaviour(b => { GUI.ResetState(); Send(b, "OnGUI"); });
			Input.m_WasButton = Input.m_Button;
			Input.m_Key = KeyCode.None;
			Input.m_Typed = "";
			foreach (Object aObj in m_ToDestroy.ToArray())
			{
				DestroyNow(aObj);
			}
			m_ToDestroy.Clear();
			if (m_PendingLevel != null)
			{
				string aLevel = m_PendingLevel;
				m_PendingLevel = null;
				DoLoadLevel(aLevel);
			}
		}

//****************************************************************************
// Input handed in, and what the screen shows
//****************************************************************************
		/// <summary>Moves the mouse, in screen pixels with a top-left origin.</summary>
		public static void SetMouse(float _X, float _Y)
		{
			Input.m_Mouse = new Vector3(_X, Screen.height - _Y, 0);
		}

		public static void SetButton(bool _Down)
		{
			Input.m_Button = _Down;
		}

		/// <summary>A key pressed during the next frame.</summary>
		public static void PressKey(KeyCode _Key)
		{
			Input.m_Key = _Key;
		}

		/// <summary>Text typed during the next frame, into the text field clicked last.</summary>
		public static void Type(string _Text)
		{
			Input.m_Typed = _Text;
		}

		private static GameObject m_Hover;
		private static GameObject m_Pressed;

		/// <summary>OnMouseDown, OnMouseUp, OnMouseUpAsButton and OnMouseExit to the object under the pointer.</summary>
		private static void MouseMessages()
		{
			// Unity also sends OnMouseEnter, OnMouseOver and OnMouseDrag, but this loop never
			// sends them, so a script relying on those gets nothing here.
			GameObject aHit = PickUnderMouse();
			if (m_Hover != null && m_Hover != aHit)
			{
				SendToObject(m_Hover, "OnMouseExit");
			}
			m_Hover = aHit;
			if (Input.GetMouseButtonDown(0) && aHit != null)
			{
				m_Pressed = aHit;
				SendToObject(aHit, "OnMouseDown");
			}
			if (Input.GetMouseButtonUp(0) && m_Pressed != null)
			{
				GameObject aPressed = m_Pressed;
				m_Pressed = null;
				SendToObject(aPressed, "OnMouseUp");
				if (aPressed == aHit)
				{
					SendToObject(aPressed, "OnMouseUpAsButton");
				}
			}
		}

		private static void SendToObject(GameObject _GO, string _Message)
		{
			foreach (Component aComp in _GO.m_Components.ToArray())
			{
				if (aComp is MonoBehaviour && IsLive((MonoBehaviour)aComp))
				{
					Send(aComp, _Message);
				}
			}
		}

		/// <summary>The live components of the active objects.</summary>
		private static IEnumerable<Component> ActiveComponents()
		{
			foreach (GameObject aGO in m_Objects.ToArray())
			{
				if (aGO.activeInHierarchy)
				{
					foreach (Component aComp in aGO.m_Components.ToArray())
					{
						if (!aComp.m_Destroyed)
						{
							yield return aComp;
						}
					}
				}
			}
		}

		private static GameObject PickUnderMouse()
		{
			List<Camera> aCameras = new List<Camera>();
			List<Collider> aColliders = new List<Collider>();
			foreach (Component aComp in ActiveComponents())
			{
				if (aComp is Camera && ((Camera)aComp).enabled)
				{
					aCameras.Add((Camera)aComp);
				}
				else if (aComp is Collider && ((Collider)aComp).enabled)
				{
					aColliders.Add((Collider)aComp);
				}
			}
			foreach (Camera aCamera in System.Linq.Enumerable.OrderByDescending(aCameras, c => c.depth))
			{
				Ray aRay = aCamera.ScreenPointToRay(Input.mousePosition);
				Collider aBest = null;
				float aBestDistance = float.MaxValue;
				foreach (Collider aCollider in aColliders)
				{
					RaycastHit aHit;
					if (aCollider.Raycast(aRay, out aHit, float.MaxValue) && aHit.distance < aBestDistance)
					{
						aBest = aCollider;
						aBestDistance = aHit.distance;
					}
				}
				if (aBest != null)
				{
					return aBest.gameObject;
				}
			}
			return null;
		}

		/// <summary>What the current frame shows: a header line, then every recorded draw and every visible
		/// GUITexture, GUIText, TextMesh and other Renderer, with rects in screen pixels, top-left origin.</summary>
		public static List<string> ScreenLines()
		{
			List<string> aLines = new List<string> { "frame " + Time.frameCount + ", scene " + LoadedLevel + ", " + Screen.width + "x" + Screen.height };
			aLines.AddRange(GUI.m_Drawn);
			List<GUIElement> aElements = new List<GUIElement>();
			Camera aCamera = Camera.main;
			foreach (Component aComp in ActiveComponents())
			{
				if (aComp is GUIElement && ((GUIElement)aComp).enabled)
				{
					aElements.Add((GUIElement)aComp);
				}
				TextMesh aMesh = aComp as TextMesh;
				Renderer aRenderer = aComp.gameObject.renderer;
				if (aMesh != null && aMesh.text != "" && (aRenderer == null || aRenderer.enabled))
				{
					Vector2 aAt = aCamera == null ? Vector2.zero : aCamera.WorldToScreen(aComp.transform.position);
					aLines.Add("textmesh " + aComp.name + " \"" + aMesh.text + "\" at (" + Math.Round(aAt.x) + ", " + Math.Round(Screen.height - aAt.y) + ")");
				}
				// A renderer draws a unit quad centred on its object, scaled by the object's scale.
				if (aComp is Renderer && aRenderer.enabled && aCamera != null && aComp.gameObject.GetComponent<TextMesh>() == null)
				{
					Vector3 aSize = aComp.transform.localScale;
					Vector2 aMin = aCamera.WorldToScreen(aComp.transform.position - aSize * 0.5f);
					Vector2 aMax = aCamera.WorldToScreen(aComp.transform.position + aSize * 0.5f);
					Rect aRect = new Rect(aMin.x, Screen.height - aMax.y, aMax.x - aMin.x, aMax.y - aMin.y);
					aLines.Add("renderer " + aComp.name + " " + (aRenderer.material == null ? "none" : aRenderer.material.name) + " " + Format(aRect));
				}
			}
			aElements.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
			foreach (GUIElement aElement in aElements)
			{
				Rect aRect = aElement.GetScreenRect();
				aRect.y = Screen.height - aRect.y - aRect.height;
				GUITexture aTexture = aElement as GUITexture;
				if (aTexture != null && aTexture.texture != null && aTexture.color.a > 0)
				{
					aLines.Add("guitexture " + aElement.name + " " + aTexture.texture.name + " " + Format(aRect) + (aTexture.color.a < 0.5f ? " alpha " + Math.Round(aTexture.color.a * 2, 2) : ""));
				}
				GUIText aText = aElement as GUIText;
				if (aText != null && aText.text != "")
				{
					aLines.Add("guitext " + aElement.name + " \"" + aText.text + "\" " + Format(aRect));
				}
			}
			return aLines;
		}

		internal static string Format(Rect _Rect)
		{
			return "(" + Math.Round(_Rect.x) + ", " + Math.Round(_Rect.y) + ", " + Math.Round(_Rect.width) + "x" + Math.Round(_Rect.height) + ")";
		}

		internal static string Format(Color _Color)
		{
			return "(" + Math.Round(_Color.r, 2) + ", " + Math.Round(_Color.g, 2) + ", " + Math.Round(_Color.b, 2) + ", " + Math.Round(_Color.a, 2) + ")";
		}

		private static void ForEachBehaviour(Action<MonoBehaviour> _Action)
		{
			foreach (GameObject aGO in m_Objects.ToArray())
			{
				foreach (Component aComp in aGO.m_Components.ToArray())
				{
					MonoBehaviour aBehaviour = aComp as MonoBehaviour;
					if ((object)aBehaviour != null && IsLive(aBehaviour))
					{
						_Action(aBehaviour);
					}
				}
			}
		}

		private static bool IsLive(Behaviour _Behaviour)
		{
			return !_Behaviour.m_Destroyed && _Behaviour.m_Enabled && _Behaviour.gameObject.activeInHierarchy;
		}

		private static void EnsureStarted(MonoBehaviour _Behaviour)
		{
			if (!_Behaviour.m_Started && IsLive(_Behaviour))
			{
				_Behaviour.m_Started = true;
				Send(_Behaviour, "Start");
			}
		}

		/// <summary>Sends a message to every live script, as the player does (OnApplicationPause, ...).</summary>
		public static void SendToAll(string _Message, params object[] _Args)
		{
			ForEachBehaviour(b => Send(b, _Message, _Args));
		}

		/// <summary>Application.Quit: OnApplicationQuit to every live script, once, then every object is destroyed as the player does on closing.</summary>
		internal static void Quit()
		{
			if (HasQuit)
			{
				return;
			}
			HasQuit = true;
			SendToAll("OnApplicationQuit");
			foreach (GameObject aGO in m_Objects.ToArray())
			{
				DestroyNow(aGO);
			}
		}

//****************************************************************************
// Messages: found by name on the most-derived type, private or public
//****************************************************************************
		internal static void Send(Component _Target, string _Message, params object[] _Args)
		{
			MethodInfo aMethod = FindMessage(_Target.GetType(), _Message);
			if (aMethod == null)
			{
				return;
			}
			ParameterInfo[] aParams = aMethod.GetParameters();
			object[] aArgs = new object[aParams.Length];
			for (int i = 0; i < aArgs.Length; i++)
			{
				aArgs[i] = i < _Args.Length ? _Args[i] : null;
			}
			try
			{
				IEnumerator aRoutine = aMethod.Invoke(_Target, aArgs) as IEnumerator;
				if (aRoutine != null && _Target is MonoBehaviour)
				{
					StartCoroutine((MonoBehaviour)_Target, aRoutine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		private static MethodInfo FindMessage(Type _Type, string _Message)
		{
			string aKey = _Type.FullName + "." + _Message;
			MethodInfo aMethod;
			if (m_Messages.TryGetValue(aKey, out aMethod))
			{
				return aMethod;
			}
			for (Type aType = _Type; aMethod == null && aType != null && aType.Assembly != typeof(Engine).Assembly; aType = aType.BaseType)
			{
				foreach (MethodInfo aCandidate in aType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (aCandidate.Name == _Message && !aCandidate.IsAbstract && aCandidate.GetParameters().Length <= 1)
					{
						aMethod = aCandidate;
						break;
					}
				}
			}
			m_Messages[aKey] = aMethod;
			return aMethod;
		}

		internal static Type FindType(string _Name)
		{
			Type aType;
			if (m_Types.TryGetValue(_Name, out aType))
			{
				return aType;
			}
			foreach (Assembly aAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				aType = aAssembly.GetType(_Name) ?? aAssembly.GetType("UnityEngine." + _Name);
				if (aType != null && typeof(Component).IsAssignableFrom(aType))
				{
					break;
				}
				aType = null;
			}
			m_Types[_Name] = aType;
			return aType;
		}

//****************************************************************************
// Objects
//****************************************************************************
		internal static void Register(GameObject _GO)
		{
			if (!_GO.m_IsAsset)
			{
				m_Objects.Add(_GO);
			}
		}

		internal static GameObject Find(string _Name)
		{
			// The whole name is compared, so a path such as "Parent/Child" never matches here,
			// while Unity's GameObject.Find also accepts a hierarchy path.
			foreach (GameObject aGO in m_Objects)
			{
				if (aGO.name == _Name && aGO.activeInHierarchy)
				{
					return aGO;
				}
			}
			return null;
		}

		internal static GameObject FindWithTag(string _Tag)
		{
			// A tag that no object carries gives null here, with no check that the tag is defined,
			// unlike Unity, which throws for a tag missing from its tag list.
			foreach (GameObject aGO in m_Objects)
			{
				if (aGO.tag == _Tag && aGO.activeInHierarchy)
				{
					return aGO;
				}
			}
			return null;
		}

		internal static void OnComponentAdded(Component _Comp)
		{
			GameObject aGO = _Comp.gameObject;
			if (m_Loading != null && !aGO.m_IsAsset)
			{
				m_Loading.Add(_Comp);
			}
			else if (!aGO.m_IsAsset && aGO.activeInHierarchy)
			{
				Wake(_Comp);
			}
		}

		private static void Wake(Component _Comp)
		{
			MonoBehaviour aBehaviour = _Comp as MonoBehaviour;
			if ((object)aBehaviour == null)
			{
				return;
			}
			if (!aBehaviour.m_Awoken)
			{
				aBehaviour.m_Awoken = true;
				Send(aBehaviour, "Awake");
			}
			if (aBehaviour.m_Enabled && !aBehaviour.m_Destroyed && aBehaviour.gameObject.activeInHierarchy)
			{
				Send(aBehaviour, "OnEnable");
			}
		}

		internal static void OnActiveChanged(GameObject _GO, bool _WasActive)
		{
			if (_GO.m_IsAsset || _WasActive == _GO.activeInHierarchy)
			{
				return;
			}
			foreach (GameObject aGO in Hierarchy(_GO))
			{
				foreach (Component aComp in aGO.m_Components.ToArray())
				{
					MonoBehaviour aBehaviour = aComp as MonoBehaviour;
					if (_WasActive)
					{
						if ((object)aBehaviour != null && aBehaviour.m_Enabled && aBehaviour.m_Awoken)
						{
							Send(aComp, "OnDisable");
						}
					}
					else if (aGO.activeInHierarchy && m_Loading == null)
					{
						Wake(aComp);
					}
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour _Behaviour)
		{
			GameObject aGO = _Behaviour.gameObject;
			if ((object)aGO == null || aGO.m_IsAsset || !aGO.activeInHierarchy || !(_Behaviour is MonoBehaviour))
			{
				return;
			}
			if (_Behaviour.m_Enabled)
			{
				if (m_Loading == null)
				{
					Wake(_Behaviour);
				}
			}
			else if (((MonoBehaviour)_Behaviour).m_Awoken)
			{
				Send(_Behaviour, "OnDisable");
			}
		}

		private static List<GameObject> Hierarchy(GameObject _Root)
		{
			List<GameObject> aList = new List<GameObject> { _Root };
			for (int i = 0; i < aList.Count; i++)
			{
				foreach (Transform aChild in aList[i].transform.m_Children)
				{
					aList.Add(aChild.gameObject);
				}
			}
			return aList;
		}

		internal static void DestroyAtEndOfFrame(Object _Obj)
		{
			if ((object)_Obj != null && !m_ToDestroy.Contains(_Obj))
			{
				m_ToDestroy.Add(_Obj);
			}
		}

		internal static void DestroyNow(Object _Obj)
		{
			if ((object)_Obj == null || _Obj.m_Destroyed)
			{
				return;
			}
			GameObject aGO = _Obj as GameObject;
			if ((object)aGO == null)
			{
				Component aComp = _Obj as Component;
				if ((object)aComp != null && (object)aComp.gameObject != null)
				{
					// Destroying a Transform is ignored without any message here, whereas Unity
					// logs an error saying to destroy the GameObject instead.
					if (aComp is Transform)
					{
						return;
					}
					DestroyComponent(aComp);
					aComp.gameObject.m_Components.Remove(aComp);
				}
				_Obj.m_Destroyed = true;
				return;
			}
			List<GameObject> aAll = Hierarchy(aGO);
			foreach (GameObject aEach in aAll)
			{
				foreach (Component aComp in aEach.m_Components.ToArray())
				{
					DestroyComponent(aComp);
				}
			}
			foreach (GameObject aEach in aAll)
			{
				aEach.m_Destroyed = true;
				m_Objects.Remove(aEach);
			}
			if ((object)aGO.transform.m_Parent != null)
			{
				aGO.transform.m_Parent.m_Children.Remove(aGO.transform);
			}
		}

		private static void DestroyComponent(Component _Comp)
		{
			MonoBehaviour aBehaviour = _Comp as MonoBehaviour;
			if ((object)aBehaviour != null && !aBehaviour.m_Destroyed && aBehaviour.m_Awoken)
			{
				if (aBehaviour.m_Enabled && aBehaviour.gameObject.activeInHierarchy)
				{
					Send(aBehaviour, "OnDisable");
				}
				Send(aBehaviour, "OnDestroy");
			}
			_Comp.m_Destroyed = true;
		}

//****************************************************************************
// Instantiate: a deep copy of an object tree, references inside the tree pointing at the copy
//****************************************************************************
		internal static Object Clone(Object _Original)
		{
			if (_Original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component aComp = _Original as Component;
			GameObject aSource = (object)aComp != null ? aComp.gameObject : _Original as GameObject;
			if ((object)aSource == null)
			{
				Object aCopy = _Original.CloneAsset();
				aCopy.m_Destroyed = false;
				return aCopy;
			}
			Dictionary<Object, Object> aMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> aNew = new List<Component>();
			m_AssetDepth++;
			GameObject aRoot;
			try
			{
				aRoot = CopyTree(aSource, null, aMap, aNew);
			}
			finally
			{
				m_AssetDepth--;
			}
			aRoot.name = aSource.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> aPair in aMap)
			{
				if (aPair.Value is Component && !(aPair.Value is Transform))
				{
					CopyFields(aPair.Key, aPair.Value, aMap);
				}
			}
			foreach (GameObject aGO in Hierarchy(aRoot))
			{
				aGO.m_IsAsset = false;
				m_Objects.Add(aGO);
			}
			foreach (Component aEach in aNew)
			{
				if (aEach.gameObject.activeInHierarchy)
				{
					Wake(aEach);
				}
			}
			return (object)aComp != null ? aMap[aComp] : aRoot;
		}

		private static GameObject CopyTree(GameObject _Source, Transform _Parent, Dictionary<Object, Object> _Map, List<Component> _New)
		{
			GameObject aGO = new GameObject(_Source.name);
			aGO.tag = _Source.tag;
			aGO.m_ActiveSelf = _Source.m_ActiveSelf;
			_Map[_Source] = aGO;
			_Map[_Source.transform] = aGO.transform;
			aGO.transform.m_Parent = _Parent;
			if ((object)_Parent != null)
			{
				_Parent.m_Children.Add(aGO.transform);
			}
			aGO.transform.localPosition = _Source.transform.localPosition;
			aGO.transform.localScale = _Source.transform.localScale;
			aGO.transform.rotation = _Source.transform.rotation;
			foreach (Component aComp in _Source.m_Components)
			{
				if (aComp is Transform || aComp.m_Destroyed)
				{
					continue;
				}
				Component aCopy = (Component)Activator.CreateInstance(aComp.GetType(), true);
				aCopy.m_GameObject = aGO;
				aGO.m_Components.Add(aCopy);
				_Map[aComp] = aCopy;
				_New.Add(aCopy);
			}
			foreach (Transform aChild in _Source.transform.m_Children)
			{
				CopyTree(aChild.gameObject, aGO.transform, _Map, _New);
			}
			return aGO;
		}

		private static void CopyFields(Object _From, Object _To, Dictionary<Object, Object> _Map)
		{
			for (Type aType = _From.GetType(); aType != typeof(Component) && aType != null; aType = aType.BaseType)
			{
				// Every instance field is copied down to Component, private and non-serialized
				// ones included, while Unity's Instantiate copies only serialized fields, so a
				// private field without SerializeField keeps its default in Unity but carries its
				// value here.
				foreach (FieldInfo aField in aType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (aField.Name == "m_Awoken" || aField.Name == "m_Started")
					{
						continue;
					}
					object aValue = aField.GetValue(_From);
					Object aRef = aValue as Object;
					Object aMapped;
					if ((object)aRef != null && _Map.TryGetValue(aRef, out aMapped))
					{
						aValue = aMapped;
					}
					aField.SetValue(_To, aValue);
				}
			}
		}

//****************************************************************************
// Scenes
//****************************************************************************
		internal static void RequestLevel(string _Name)
		{
			m_PendingLevel = _Name;
		}

		private static void DoLoadLevel(string _Name)
		{
			Action aBuild;
			if (!m_Scenes.TryGetValue(_Name, out aBuild))
			{
				Debug.LogError("Level '" + _Name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject aGO in m_Objects.ToArray())
			{
				if (!aGO.transform.root.gameObject.m_KeepOnLoad && aGO.hideFlags != HideFlags.HideAndDontSave)
				{
					DestroyNow(aGO);
				}
			}
			m_Coroutines.RemoveAll(c => c.m_Owner == null);
			LoadedLevel = _Name;
			// As a scene's objects are read with their inspector fields before any Awake, the
			// builder's components wake once it is done.
			m_Loading = new List<Component>();
			try
			{
				aBuild();
			}
			finally
			{
				List<Component> aLoaded = m_Loading;
				m_Loading = null;
				foreach (Component aComp in aLoaded)
				{
					MonoBehaviour aBehaviour = aComp as MonoBehaviour;
					if ((object)aBehaviour != null && !aBehaviour.m_Awoken && !aComp.m_Destroyed && aComp.gameObject.activeInHierarchy)
					{
						Wake(aComp);
					}
				}
			}
			SendToAll("OnLevelWasLoaded", m_SceneOrder.IndexOf(_Name));
		}

//****************************************************************************
// Coroutines
//****************************************************************************
		internal static Coroutine StartCoroutine(MonoBehaviour _Owner, IEnumerator _Routine)
		{
			Coroutine aCoroutine = new Coroutine(_Owner, _Routine);
			Advance(aCoroutine);
			if (!aCoroutine.m_Done)
			{
				m_Coroutines.Add(aCoroutine);
			}
			return aCoroutine;
		}

		internal static void StopCoroutines(MonoBehaviour _Owner)
		{
			m_Coroutines.RemoveAll(c => ReferenceEquals(c.m_Owner, _Owner));
		}

		private static void Advance(Coroutine _Coroutine)
		{
			_Coroutine.m_Frame = Time.frameCount;
			try
			{
				if (!_Coroutine.m_Routine.MoveNext())
				{
					_Coroutine.m_Done = true;
					return;
				}
				object aCurrent = _Coroutine.m_Routine.Current;
				WaitForSeconds aWait = aCurrent as WaitForSeconds;
				if (aWait != null)
				{
					aWait.m_Until = Time.time + aWait.m_Seconds;
				}
				_Coroutine.m_Wait = aCurrent;
			}
			catch (Exception e)
			{
				_Coroutine.m_Done = true;
				Debug.LogException(e);
			}
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine aCoroutine in m_Coroutines.ToArray())
			{
				if (aCoroutine.m_Owner == null)
				{
					aCoroutine.m_Done = true;
				}
				if (aCoroutine.m_Done || aCoroutine.m_Frame >= Time.frameCount)
				{
					continue;
				}
				IYieldWait aWait = aCoroutine.m_Wait as IYieldWait;
				if (aWait == null || !aWait.KeepWaiting)
				{
					Advance(aCoroutine);
				}
			}
			m_Coroutines.RemoveAll(c => c.m_Done);
		}
	}

	/// <summary>A value a coroutine yields to wait on, until it says it is done.</summary>
	internal interface IYieldWait
	{
		bool KeepWaiting { get; }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction, IYieldWait
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal int m_Frame;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour _Owner, IEnumerator _Routine)
		{
			m_Owner = _Owner;
			m_Routine = _Routine;
		}

		bool IYieldWait.KeepWaiting { get { return !m_Done; } }
	}

	public sealed class WaitForSeconds : YieldInstruction, IYieldWait
	{
		internal float m_Seconds;
		internal float m_Until;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }

		bool IYieldWait.KeepWaiting { get { return Time.time < m_Until; } }
	}

	public class AsyncOperation : YieldInstruction
	{
	}
}
