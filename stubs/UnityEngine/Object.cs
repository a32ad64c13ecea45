// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, ScriptableObject): only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
//****************************************************************************
// Object: a destroyed object equals null
//****************************************************************************
	public class Object
	{
		internal bool m_Destroyed;
		private string m_Name = "";

		public string name { get { return GetName(); } set { SetName(value); } }

		public HideFlags hideFlags { get; set; }

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string _Name) { m_Name = _Name; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_Destroyed;
			bool yNull = (object)y == null || y.m_Destroyed;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return exists != null; }

		public override bool Equals(object _Other)
		{
			return (_Other == null || _Other is Object) && this == (Object)_Other;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object obj) { Engine.DestroyAtEndOfFrame(obj); }

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject aGO = target as GameObject;
			if ((object)aGO == null && target is Component)
			{
				aGO = ((Component)target).gameObject;
			}
			if ((object)aGO != null)
			{
				aGO.transform.root.gameObject.m_KeepOnLoad = true;
			}
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object aClone = Engine.Clone(original);
			GameObject aGO = aClone as GameObject;
			if ((object)aGO != null)
			{
				aGO.transform.position = position;
				aGO.transform.rotation = rotation;
			}
			return aClone;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

		internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }
	}

//****************************************************************************
// GameObject
//****************************************************************************
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_KeepOnLoad;

		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_IsAsset = Engine.IsBuildingAsset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type aType in components)
			{
				AddComponent(aType);
			}
		}

		public Transform transform { get { return m_Transform; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform aParent = m_Transform.parent;
				return m_ActiveSelf && !m_Destroyed && ((object)aParent == null || aParent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_ActiveSelf)
			{
				return;
			}
			bool aWasActive = activeInHierarchy;
			m_ActiveSelf = value;
			Engine.OnActiveChanged(this, aWasActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type aType = Engine.FindType(className);
			if (aType == null)
			{
				Debug.LogError("Can't add component because class '" + className + "' doesn't exist!");
				return null;
			}
			return AddComponent(aType);
		}

		public Component AddComponent(Type _Type)
		{
			Component aComp = (Component)Activator.CreateInstance(_Type, true);
			aComp.m_GameObject = this;
			m_Components.Add(aComp);
			Engine.OnComponentAdded(aComp);
			return aComp;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type _Type)
		{
			foreach (Component aComp in m_Components)
			{
				if (!aComp.m_Destroyed && _Type.IsInstanceOfType(aComp))
				{
					return aComp;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			Type aType = Engine.FindType(type);
			return aType == null ? null : GetComponent(aType);
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> aList = new List<T>();
			CollectInChildren(aList, includeInactive);
			return aList.ToArray();
		}

		private void CollectInChildren<T>(List<T> _List, bool _IncludeInactive) where T : Component
		{
			if (!_IncludeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component aComp in m_Components)
			{
				if (aComp is T && !aComp.m_Destroyed)
				{
					_List.Add((T)aComp);
				}
			}
			foreach (Transform aChild in m_Transform.m_Children)
			{
				aChild.gameObject.CollectInChildren(_List, _IncludeInactive);
			}
		}

		public static GameObject Find(string name) { return Engine.Find(name); }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

//****************************************************************************
// Component, Behaviour, MonoBehaviour, ScriptableObject
//****************************************************************************
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.transform; } }

		internal override string GetName() { return (object)m_GameObject == null ? base.GetName() : m_GameObject.name; }

		internal override void SetName(string _Name)
		{
			if ((object)m_GameObject == null) base.SetName(_Name); else m_GameObject.name = _Name;
		}

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }

		public Collider collider { get { return m_GameObject.collider; } }
		public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value == m_Enabled)
				{
					return;
				}
				m_Enabled = value;
				Engine.OnEnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

//****************************************************************************
// Transform
//****************************************************************************
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		/// <summary>
		/// Rotation is a plain field kept apart from the parent here: unlike Unity, it does not
		/// combine with the parent's rotation and does not turn any child.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		/// <summary>
		/// World position here is the sum of the local positions up the chain and ignores each
		/// parent's rotation and scale, which Unity applies. For example, with a parent at (1, 2,
		/// 0) scaled by 2, a local (1, 0, 0) gives (2, 2, 0) here but (3, 2, 0) in Unity.
		/// </summary>
		public Vector3 position
		{
			get { return (object)m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = (object)m_Parent == null ? value : value - m_Parent.position; }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 aWorld = position;
				if ((object)m_Parent != null)
				{
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if ((object)value != null)
				{
					value.m_Children.Add(this);
				}
				position = aWorld;
			}
		}

		public Transform root { get { return (object)m_Parent == null ? this : m_Parent.root; } }


		public Transform GetChild(int index) { return m_Children[index]; }

		public Transform FindChild(string name)
		{
			Transform aCurrent = this;
			foreach (string aPart in name.Split('/'))
			{
				aCurrent = aCurrent.m_Children.Find(t => !t.m_Destroyed && t.name == aPart);
				if ((object)aCurrent == null)
				{
					return null;
				}
			}
			return aCurrent;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }
	}

	public enum HideFlags
	{
		HideAndDontSave = 13
	}
}
