using UnityEngine;

public static class GUIX
{
	public static Vector2 BeginScrollView( Rect position, Vector2 scrollPosition, Rect contentRect, bool useHorizontal, bool useVertical, GUIStyle hStyle, GUIStyle vStyle) {
		// Horizontal bar height sits in x and vertical bar width in y.
		Vector2 scrollBarSize = new Vector2( hStyle.CalcSize(GUIContent.none).y, vStyle.CalcSize(GUIContent.none).x );
		Rect outterRect = position;
		if(useHorizontal){
			outterRect.height-= scrollBarSize.x;
		}
		if(useVertical){
			outterRect.width -= scrollBarSize.y;
		}
		if(useHorizontal){
			Rect r = new Rect(position.x, position.y+outterRect.height,outterRect.width,scrollBarSize.x);
			scrollPosition.x = GUI.HorizontalScrollbar(r, scrollPosition.x, outterRect.width, 0, contentRect.width );
		}
		if(useVertical){
			Rect r = new Rect(position.x+outterRect.width, position.y,scrollBarSize.y,outterRect.height);
			scrollPosition.y = GUI.VerticalScrollbar(r, scrollPosition.y, outterRect.height, 0, contentRect.height );
		}
		// Two groups are opened, so EndScrollView must be called once for each of these calls to
		// close both.
		GUI.BeginGroup (outterRect);
		// Offsets the content by the scroll amount, clipped by the outer group.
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
