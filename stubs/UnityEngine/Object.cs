// Stand-in for the Unity engine: Object (identity, Instantiate, Destroy, finding objects) and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object other)
		{
			// Equals is bare reference equality here, so a destroyed object does not equal null
			// through it, unlike Unity, whose Equals applies the same destroyed-is-null rule as
			// ==.
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		// Removed at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				Engine.doomed.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null)
			{
				go.keep = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// Live scene objects (active ones) of the type, in creation order; the array has that element type.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			Object[] result = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			found.CopyTo(result);
			return result;
		}
	}

	// Copies a GameObject tree for Instantiate.
	internal static class Cloner
	{
		private static Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			if (source == null)
			{
				// Other Object kinds, such as a material or a ScriptableObject, are refused in
				// this stub, unlike Unity, which can instantiate them.
				throw new ArgumentException("Only a GameObject or a component can be instantiated here.");
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			root.name = source.name + "(Clone)";
			root.transform.position = placed ? position : source.transform.position;
			root.transform.rotation = placed ? rotation : source.transform.rotation;
			Engine.Wake(root, true);
			return component != null ? map[component] : root;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.self = source.self;
			Transform from = source.transform;
			Transform to = go.transform;
			map[source] = go;
			map[from] = to;
			if (parent != null)
			{
				to.parentTransform = parent;
				parent.children.Add(to);
			}
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			for (int i = 1; i < source.components.Count; i++)
			{
				map[source.components[i]] = Engine.Create(go, source.components[i].GetType());
			}
			foreach (Transform child in from.children)
			{
				CopyTree(child.gameObject, to, map);
			}
			return go;
		}

		// The component's own fields, up to Behaviour; the engine's bookkeeping is not copied.
		private static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> fields;
			if (!fieldCache.TryGetValue(type, out fields))
			{
				fields = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				{
					if (t == typeof(MonoBehaviour))
					{
						continue;
					}
					// Private fields are copied here unless marked NonSerialized, unlike Unity's
					// Instantiate, which copies only public fields and those marked
					// SerializeField, leaving other private fields at the copy's initial values.
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsDefined(typeof(NonSerializedAttribute), false))
						{
							fields.Add(f);
						}
					}
				}
				fieldCache[type] = fields;
			}
			return fields;
		}

		// A field holding some other kind of object (a dictionary, a delegate...) keeps the value the
		// copy's constructor gave it instead of sharing the original's.
		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object value = f.GetValue(from);
				if (IsCopied(value))
				{
					f.SetValue(to, Copy(value, map));
				}
			}
		}

		private static bool IsCopied(object value)
		{
			if (value == null || value is Object || value is string || value is Array)
			{
				return true;
			}
			Type t = value.GetType();
			return t.IsValueType || IsList(t) || IsPlainSerializable(t);
		}

		private static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		private static bool IsPlainSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		// References into the copied tree point at the copies; arrays, lists and [Serializable]
		// classes are copied; materials are copied as Unity gives each renderer its own.
		private static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
			{
				return null;
			}
			Object o = value as Object;
			if (o != null)
			{
				Object copy;
				if (map.TryGetValue(o, out copy))
				{
					return copy;
				}
				if (o is Material)
				{
					copy = new Material((Material)o);
					map[o] = copy;
					return copy;
				}
				return o;
			}
			Type t = value.GetType();
			Array array = value as Array;
			if (array != null && array.Rank > 1)
			{
				return array.Clone();
			}
			if (array != null)
			{
				Array result = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					result.SetValue(Copy(array.GetValue(i), map), i);
				}
				return result;
			}
			if (IsList(t))
			{
				IList result = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					result.Add(Copy(item, map));
				}
				return result;
			}
			if (IsPlainSerializable(t))
			{
				object result = RuntimeHelpers.GetUninitializedObject(t);
				CopyPlain(value, result, t, map);
				return result;
			}
			return value;
		}

		private static void CopyPlain(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(to, Copy(f.GetValue(from), map));
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
