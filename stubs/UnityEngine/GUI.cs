// Stand-in for the Unity engine: immediate-mode GUI (labels recorded for the host, typed text), Event, KeyCode and Gizmos (which draw nothing).
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}

		public static void Label(Rect position, string text)
		{
			Engine.labels.Add(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Label(position, text);
		}

		// The text, plus what the host typed this frame.
		public static string TextField(Rect position, string text)
		{
			return Engine.typed == null ? text : text + Engine.typed;
		}

		public static void DragWindow(Rect position)
		{
		}
	}

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor;
	}

	[Serializable]
	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public enum EventType
	{
		KeyDown = 4,
		Repaint = 7
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13
	}

	[Flags]
	public enum EventModifiers
	{
		None = 0,
		Shift = 1,
		Control = 2,
		Alt = 4,
		Command = 8
	}

	public class Event
	{
		public EventType type;
		public KeyCode keyCode;
		public EventModifiers modifiers;
		public char character;

		// The event being handled in OnGUI (null outside it).
		public static Event current;

		// A key press from a name such as "None" or "return", after optional modifier marks
		// (& Alt, ^ Control, % Command, # Shift).
		public static Event KeyboardEvent(string key)
		{
			Event e = new Event { type = EventType.KeyDown };
			int i = 0;
			for (; i < key.Length && "&^%#".IndexOf(key[i]) >= 0; i++)
			{
				e.modifiers |= key[i] == '&' ? EventModifiers.Alt : (key[i] == '^' ? EventModifiers.Control : (key[i] == '%' ? EventModifiers.Command : EventModifiers.Shift));
			}
			KeyCode code;
			if (Enum.TryParse(key.Substring(i), true, out code))
			{
				e.keyCode = code;
			}
			return e;
		}

		// Key events are equal when their type, key and modifiers are.
		public override bool Equals(object obj)
		{
			Event other = obj as Event;
			return other != null && other.type == type && other.keyCode == keyCode && other.modifiers == modifiers;
		}

		public override int GetHashCode()
		{
			return (int)type ^ ((int)keyCode << 8) ^ ((int)modifiers << 24);
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
