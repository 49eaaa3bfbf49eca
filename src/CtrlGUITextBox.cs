/*
 * Shows a string in an immediate-mode GUI scroll view that is scrolled by touch with momentum.
 * Dragging sets a velocity from the last vertical move, and onPaint adds that velocity to the
 * scroll position each frame while slowing it toward zero. onGUI draws the view, measuring the
 * text height once on first use.
 */
using UnityEngine;

public class CtrlGUITextBox : Ctrl
{
	#region   
	private Vector2					scrollPosition		= Vector2.zero;		//捲動位置
	string str;																	//存放GUI上面顯示的文字
	Rect region;																//區域	
	float nTotalHeight;															//文字內容加起來總長度
	int BAR_W = 15;																//捲軸寬度
	
	int ly;																		//先前的點壓的Y座標
	bool bGrab;																	//是否被抓住
	#endregion
	
	#region   
	public CtrlGUITextBox(string s, int x, int y, int w, int h)
	{
		str = s;
		setBounds(x,y,w,h);
		// -1 marks the height as not yet measured; onGUI measures it on first draw, because text
		// measurement needs the GUI skin.
		nTotalHeight = -1;
	}
	
	//<<<功能方法>>>
	//設定邊界
	public override void setBounds(float x, float y, float w, float h)
	{
		base.setBounds(x,y,w,h);
		region = new Rect(x, y, w, h);
	}
	public override void prepare()
	{
		
	}
	public override void release()
	{
		
	}
	
	float damperScroll = 12.5f;												//回彈係數的控制參數
	Vector2 dScrollV = Vector2.zero;											//回彈剩餘的速度
	
	public override void onPaint()
	{
		// The velocity shrinks by 12.5 per second toward zero. At 60 frames per second, a drag
		// velocity of 20 loses about 0.21 per frame.
		dScrollV = new Vector2(Mathf.MoveTowards(dScrollV.x, 0, damperScroll * Time.deltaTime), Mathf.MoveTowards(dScrollV.y, 0, damperScroll * Time.deltaTime));		//把剩餘的速度做回彈處理
		scrollPosition	+= dScrollV;	 										//把剩餘速度加上捲軸移動的位置
		
	}
	
	public override void onGUI()
	{
		setGUIMatrix();
		if (nTotalHeight == -1)
			nTotalHeight = calcHeight(str, region.width - BAR_W);											//第一次先算出文字長度
		
		scrollPosition = GUIX.BeginScrollView (region, scrollPosition, new Rect(0,0,region.width,nTotalHeight), false, true);
		// The label is narrowed by the bar width, so the text measured at that width fits beside
		// the scroll bar.
		GUI.Label(new Rect(0,0,region.width - BAR_W,nTotalHeight), str);
		GUIX.EndScrollView ();
	}
	
	float calcHeight(string str, float width)
	{
		return GUI.skin.label.CalcHeight(new GUIContent(str), width);
	}
	
	public bool inRect(int px, int py)
	{
		// Edges are excluded, so a touch exactly on the border is not taken.
		return px > x && px < x+w && py > y && py < y + h;
	}
	
	//<<<觸控方法>>>
	//壓下.
	public override bool onPressed(int px, int py)
	{
		if (inRect (px, py))
		{
			dScrollV = Vector2.zero;
			ly		 = py;
			bGrab    = true;
			return true;
		}
		
		return false;
	}
	
	//<<<觸控方法>>>
	//拖拉.
	public override bool	onDragged(int px, int py)
	{
		if (bGrab)
		{
			if (py != ly)
			{
				// The velocity is the last vertical step, with the sign flipped so that dragging
				// up scrolls the content down.
				dScrollV = new Vector2(0, ly - py);
				ly		= py;
			}
			
			return true;
		}
		
		return false;
	}
	
	//<<<觸控方法>>>
	//釋放.
	public override bool onReleased(int px, int py)
	{
		if (bGrab)
		{
			ly = py;
			bGrab = false;
			return true;
		}
		
		return false;
	}
	#endregion
}
