// Stands in for the Unity engine's immediate-mode GUI: UnityEngine.GUI, GUIStyle, GUIContent, GUISkin.
// Nothing is drawn; a label records its text and place for the screen listing (Host.Screen). Text is
// measured plainly: 7 pixels a character, 16 a line.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly GUISkin _skin = new GUISkin();
		internal static readonly Stack<Vector2> groups = new Stack<Vector2>();

		public static Matrix4x4 matrix { get; set; }
		public static GUISkin skin { get { return _skin; } }

		internal static Vector2 Origin() { return groups.Count > 0 ? groups.Peek() : Vector2.zero; }

		public static void BeginGroup(Rect position) { groups.Push(Origin() + new Vector2(position.x, position.y)); }
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

		public static void Label(Rect position, string text)
		{
			Vector2 o = Origin();
			Vector3 p = matrix.MultiplyPoint(new Vector3(o.x + position.x, o.y + position.y, 0));
			Host.GuiLabel(text, p.x, p.y);
		}

		// No dragging on a drawn scrollbar here: the value stays where the code puts it.
		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) { return value; }
		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) { return value; }
	}

	public class GUIContent
	{
		internal string text = string.Empty;
		internal GUIContent() { }
		public GUIContent(string text) { this.text = text ?? string.Empty; }
		public static GUIContent none { get { return new GUIContent(); } }
	}

	public class GUIStyle
	{
		internal float fixedWidth, fixedHeight;
		const float CharWidth = 7, LineHeight = 16;

		public Vector2 CalcSize(GUIContent content)
		{
			float w = 0;
			int lines = 0;
			foreach (string l in content.text.Split('\n')) { w = Math.Max(w, l.Length * CharWidth); lines++; }
			return new Vector2(fixedWidth > 0 ? fixedWidth : w, fixedHeight > 0 ? fixedHeight : lines * LineHeight);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			int lines = 0;
			foreach (string l in content.text.Split('\n'))
				lines += Math.Max(1, (int)Math.Ceiling(l.Length * CharWidth / Math.Max(width, CharWidth)));
			return lines * LineHeight;
		}
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle horizontalScrollbar = new GUIStyle { fixedHeight = 15 };
		public GUIStyle verticalScrollbar = new GUIStyle { fixedWidth = 15 };
	}
}
