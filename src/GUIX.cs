/*
 * Builds a scroll view from explicit scrollbars and two nested GUI groups, so callers can choose
 * the scrollbar styles. Each BeginScrollView must be matched by one EndScrollView, which closes
 * both groups.
 */
using UnityEngine;

public static class GUIX
{
	public static Vector2 BeginScrollView( Rect position, Vector2 scrollPosition, Rect contentRect, bool useHorizontal, bool useVertical, GUIStyle hStyle, GUIStyle vStyle) {
		// The horizontal bar's height is stored in .x and the vertical bar's width in .y; each is
		// subtracted from the opposite dimension of the visible area.
		Vector2 scrollBarSize = new Vector2( hStyle.CalcSize(GUIContent.none).y, vStyle.CalcSize(GUIContent.none).x );
		Rect outerRect = position;
		if(useHorizontal){
			outerRect.height-= scrollBarSize.x;
		}
		if(useVertical){
			outerRect.width -= scrollBarSize.y;
		}
		if(useHorizontal){
			Rect r = new Rect(position.x, position.y+outerRect.height,outerRect.width,scrollBarSize.x);
			scrollPosition.x = GUI.HorizontalScrollbar(r, scrollPosition.x, outerRect.width, 0, contentRect.width );
		}
		if(useVertical){
			Rect r = new Rect(position.x+outerRect.width, position.y,scrollBarSize.y,outerRect.height);
			scrollPosition.y = GUI.VerticalScrollbar(r, scrollPosition.y, outerRect.height, 0, contentRect.height );
		}
		GUI.BeginGroup (outerRect);
		// The inner group is shifted by the negative scroll offset, so content drawn at its own
		// coordinates appears scrolled and is clipped by the outer group.
		contentRect.x = -scrollPosition.x;
		contentRect.y = -scrollPosition.y;
		GUI.BeginGroup(contentRect);
		
		return scrollPosition;
	}

	public static Vector2 BeginScrollView( Rect position, Vector2 scrollPosition, Rect contentRect, bool useHorizontal, bool useVertical) {
		return BeginScrollView( position, scrollPosition, contentRect, useHorizontal, useVertical, GUI.skin.horizontalScrollbar, GUI.skin.verticalScrollbar );
	}

	public static void EndScrollView() {
		GUI.EndGroup();
		GUI.EndGroup();
	}
}
