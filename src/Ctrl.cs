/*
 * Builds a tree of UI controls on top of shared static app services, plus an agreement scene and
 * two list-row helpers. Ctrl keeps a bounds rectangle, a child list and a pending notification ID
 * stored by btnNotified; scenes read and reset that ID when they paint. A move animation, driven
 * once per frame by doMove, shifts a control and all of its descendants. CtrlAgree advances the
 * app scene only when both of its checkboxes are ticked. _BandFriend and _Band register their
 * images and text with the parent list's clip, then load their pictures lazily across draw calls.
 */
using UnityEngine;
using System.Collections.Generic;


public class Ctrl : CustomObject
{
	/// <summary>
	/// These statics are shared by every control, so they must be assigned before any control uses
	/// them.
	/// </summary>
	public static MainApp theMainApp = null;
	public static RMS theRMS;
	public static MSR theMSR;
	public static TextFile theText;
	public static SoundManager theSoundMgr;
	
	public bool bVisible = true;
	public bool bEnabled = true;
	/// <summary>
	/// Defaults to 0; removeChild(int) matches children by this value.
	/// </summary>
	public long CTRL_ID;
	public List<Ctrl> child = new List<Ctrl>();
	
	public float x, y, w, h;
	public int nSelected = 0;
	public bool bHighlight = false;
	
	/// <summary>
	/// -1 means no notification is pending; handlers reset it to -1 after acting on it.
	/// </summary>
	public long nNotificationID = -1;
	private long tm = 0;
	
	public Ctrl parent;
	public CtrlNotify notification;
	
	//************* Move
	protected bool bMove = false;
	/// <summary>
	/// Holds the offset of the leg in progress. x and y change only when a leg ends, so a subclass
	/// that wants to draw mid-move must add this offset itself.
	/// </summary>
	protected Vector2 movingVector = Vector2.zero;
	private float moveSpeed = 10.0f;
	private float moveTime;
	private Vector2 moveVector = Vector2.zero;
	private Vector2 vBounce = Vector2.zero;
	private float tmStart;
	//*************

	public Ctrl ()
	{
	}
	
	public virtual void prepare()
	{
	}
	
	public virtual void release()
	{
		destroy();
	}

	public void setNotify(CtrlNotify noti)
	{
		CTRL_ID = noti.btnID;
		notification = noti;
	}

	public void setNotify(CtrlNotify noti, int nCtrlID)
	{
		CTRL_ID = nCtrlID;
		notification = noti;
	}
	
	public virtual void procNotification()
	{
	}

	//*********** Move
	public bool isMoving()
	{
		return bMove;
	}
	
	/// <summary>
	/// delay is in milliseconds and is compared against Time.time in seconds. With mx=100 and
	/// speed=200, the offset is 50 after 0.25 s and reaches 100 at 0.5 s. A nonzero bounce then
	/// runs one more leg at speed 100.
	/// </summary>
	public virtual void prepareMove(float mx, float my, float xBounce, float yBounce, float speed, float delay)
	{
		this.moveVector = new Vector2(mx, my);
		this.moveSpeed = speed;
		this.moveTime = 0;
		this.bMove = true;
		
		this.vBounce = new Vector2(xBounce, yBounce);
		
		this.tmStart = Time.time + delay / 1000;
	}

	/// <summary>
	/// Applies the same delta recursively to every descendant so that children keep their positions
	/// relative to this control.
	/// </summary>
	private void _move(float dx, float dy)
	{
		x += dx; y += dy;
		foreach (Ctrl cur in child)
		{
			if (cur != null)
			{
				cur._move(dx, dy);
			}
		}
	}
	
	/// <summary>
	/// Call once per frame. It returns true while a move is pending, including during the start
	/// delay.
	/// </summary>
	public virtual bool doMove()
	{
		if (bMove)
		{
			if (tmStart > Time.time)
				return bMove;
			
			moveTime += Time.deltaTime;
			movingVector = new Vector2(Mathf.MoveTowards(0, moveVector.x, moveSpeed * moveTime), Mathf.MoveTowards(0, moveVector.y, moveSpeed * moveTime));
			// Exact float comparison works here because MoveTowards returns the target itself once
			// the step reaches it.
			if (movingVector.x == moveVector.x && movingVector.y == moveVector.y)
			{
				_move(movingVector.x, movingVector.y);
				movingVector = Vector2.zero;
				// The bounce is cleared after use, so a move has at most one bounce leg, and that
				// leg runs at half the original speed.
				if (vBounce != Vector2.zero)
				{
					moveTime = 0;
					moveSpeed /= 2.0f;
					this.moveVector = new Vector2(vBounce.x, vBounce.y);
					vBounce = Vector2.zero;
				}
				else
				{			
					bMove = false;
				}
			}
		}
		return bMove;
	}
	//***********
	
	public virtual void btnNotified(long nBtnID)
	{
		nNotificationID = nBtnID;
	}
	
	protected void insertChild(Ctrl ctrl, int idx)
	{
		_insertChild(ctrl, this, idx);
	}
	protected void _insertChild(Ctrl ctrl, Ctrl parent, int idx)
	{
		ctrl.parent = parent;
		child.Insert(idx, ctrl);
	}

	public void addChild(Ctrl ctrl)
	{
		_addChild(ctrl, this);
	}
	protected void _addChild(Ctrl ctrl, Ctrl parent)
	{
		if (ctrl == null)
			return;
		
		ctrl.parent = parent;
		child.Add(ctrl);
	}
	
	public void removeChild(Ctrl ctrl)
	{
		if (ctrl == null)
			return;

		// Only the first match is removed, and it is released before it leaves the list.
		for (int i = 0; i < child.Count; i++)
		{
			// The match is made by reference, so children that share a CTRL_ID (0 when unset) are
			// told apart.
			if (ctrl == child[i])
			{
				ctrl.release();
				child.RemoveAt(i);
				return;
			}
		}
	}
	
	public void removeChild(int btnID)
	{
		// Negative IDs are ignored. Otherwise the first child with a matching CTRL_ID is released
		// and removed.
		if (btnID < 0)
			return;

		for (int i = 0; i < child.Count; i++)
		{
			if (btnID == child[i].CTRL_ID)
			{
				child[i].release();
				child.RemoveAt(i);
				return;
			}
		}
	}
	
	public void removeAllChild()
	{
		// Each child is released before the list is cleared.
		foreach (Ctrl cur in child)
		{
			cur.release();
		}
		child.Clear();
	}
	
	public virtual void setBounds(float x, float y, float w, float h)
	{
		this.x = x;
		this.y = y;
		this.w = w;
		this.h = h;
	}
	
	public virtual bool inBound(int px,int py)
	{
		// The test is half-open: with x=10 and w=20, px 10 through 29 hit and px 30 misses.
		return ((px >= x && px < x + w) && (py >= y && py < y + h));
	}
		
	/// <summary>
	/// Scales IMGUI from the virtual ASW-wide layout and centres it horizontally. For example, with
	/// Screen.width 1280, ASW 960 and xScale 1.2, the scaled width is 1152 and the leftover 128
	/// gives an x offset of 64.
	/// </summary>
	protected void setGUIMatrix()
	{
		float xScale = GameManager.xScale;
		float yScale = GameManager.yScale;
		
		float xSW = Screen.width - GameManager.ASW * xScale;
		GUI.matrix = Matrix4x4.TRS (new Vector3(xSW / 2, 0, 1), Quaternion.identity, new Vector3 (xScale, yScale, 1));
	}
		
	public virtual void onPaint()
	{
	}
	
	public virtual void updateData(int nType)
	{
	}
	public virtual void onGUI()
	{
	}
	
	public virtual bool onPressed(int px, int py)
	{
		return false;
	}
	
	public virtual bool onDragged(int px, int py)
	{
		return false;
	}
	
	public virtual bool onReleased(int px, int py)
	{
		return false;
	}
}

public class CtrlAgree : CtrlScene
{
	private int py = 0;
	
	public CtrlAgree()
	{
	}
	
	/// <summary>
	/// Lays out two columns 500 units apart, each built from one scene of text file "1". The
	/// checkbox IDs 10 and 11 are looked up again in procBtnNotification.
	/// </summary>
	public override void prepare()
	{
		theText.open("1");
		
		for (int i = 0; i < 2; i++)
		{
			theText.readScene(i);
			CtrlCheckBox chkBox = new CtrlCheckBox(15 + i * 500, py + 468, new Image2D(IMG.BTNS, "sign_box"), new Image2D(IMG.BTNS, "sign"));
			chkBox.CTRL_ID = (10 + i);
			addChild(chkBox);
			addChild(new CtrlGUITextBox(theText.readWholeSceneText(), 20 + i * 500, py + 100, 430, 330));
		}
		
		CtrlButton ctrlBtnNext = new CtrlButton(GameManager.ASW - 176, GameManager.ASH - 60, new Image2D(IMG.BTNS, "btnNext"));
		ctrlBtnNext.setNotify(new CtrlNotify(this, 100));
		addChild(ctrlBtnNext);
	}
	
	public override void onPaint()
	{		
		theMainApp.drawBG(0);
		
		cg.draw(-1, "agree", 0, py, 0);

		base.onPaint();
		procBtnNotification();
	}
	
	/// <summary>
	/// ID 100 is the Next button. The scene changes only when both boxes are checked; otherwise the
	/// notification is dropped, and the user must press Next again.
	/// </summary>
	public override void procBtnNotification()
	{
		if (nNotificationID < 0)
			return;
		
		if (nNotificationID == 100 &&
			((CtrlCheckBox)getChildByID(10)).bChecked &&
			((CtrlCheckBox)getChildByID(11)).bChecked)
		{	
			theMainApp.nScene = nNotificationID;
		}
		
		nNotificationID = -1;
	}
}

public class _BandFriend
{
	/// <summary>
	/// The slots hold the background, a 53x53 profile picture slot, and the invite icon.
	/// </summary>
	public Image2D[] imgs = new Image2D[3];
	public MSFont[] txts = new MSFont[2];
	public bool bMsgAllowed = false;
	/// <summary>
	/// Step 0 requests the picture, step 1 waits for the texture to appear in friendImages, and
	/// step 2 draws it.
	/// </summary>
	public int nLoadImgStep = 0;
	
	public string userKey;
	public string strName;
	public string strProfileImgURL;
	
	CtrlBandFriendList parent;
	
	public _BandFriend(CtrlBandFriendList p, BandFriend b)
	{
		parent = p;

		if (def.isBandApp())
		{
			imgs[0] = new Image2D("P/Band/bg_friends");
		}
		else
		{
			imgs[0] = Image2D.createEmpty(377, 61);
			imgs[0].setTexture("P/Band/bg_friends");
		}

		// Messaging is allowed only when the friend allows it and the device is supported.
		bMsgAllowed = b.bMsgAllowed && b.bSupportedDevice;
		imgs[1] = Image2D.createEmpty(53, 53);
		imgs[2] = new Image2D(bMsgAllowed ? "P/Band/invite_on" : "P/Band/invite_off");
		txts[0] = new MSFont(b.strName);

		if (def.isBandApp())
		{
			// The prefix keeps keys from each source apart within friendImages.
			userKey = "BAND_" + b.strUserKey;
		}
		else
		{
			userKey = "FK_" + b.strUserKey;
		}
		strName = b.strName;
		strProfileImgURL = b.strProfileImgURL;
		
		if (p != null)
		{
			for (int i = 0; i < imgs.Length; i++)
			{
				if (imgs[i] != null)
					parent.add2Clip(imgs[i]);
			}
			for (int i = 0; i < txts.Length; i++)
			{
				if (txts[i] != null)
					parent.add2Clip(txts[i]);
			}
		}
	}

	public void destroy()
	{
		for (int i = 0; i < imgs.Length; i++)
		{
			if (imgs[i] != null)
				imgs[i].destroy();
		}
		for (int i = 0; i < txts.Length; i++)
		{
			if (txts[i] != null)
				txts[i].destroy();
		}
	}

	public void setAlpha(float a)
	{
		imgs[2].setAlpha(a);
	}
	
	public void draw(float x, float y)
	{
		imgs[0].draw(x, y, 0);
		switch (nLoadImgStep)
		{
		case 0:
			// The picture is requested only when the row's y lies between 0 and ASW, so rows
			// outside that range make no request.
			if (y > 0 && y < GameManager.ASW)
			{
				if (strProfileImgURL != null && strProfileImgURL.Length > 0)
				{
					// A "?type=s75" suffix is appended to the URL. An empty or null URL falls back
					// to the key-only overload.
					Ctrl.theMainApp.g_SceneMainGame.LoadPicture(userKey, strProfileImgURL + "?type=s75");
				}
				else
				{
					Ctrl.theMainApp.g_SceneMainGame.LoadPicture(userKey);
				}
				nLoadImgStep = 1;
			}
			break;
		case 1:
			if (Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(userKey))
			{
				imgs[1].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[userKey];
				nLoadImgStep = 2;
			}
			break;
		case 2:
			imgs[1].draw(x + 5, y + 5, 0);
			break;
		}

		txts[0].drawString(x + 80, y + 20, 0);
		if (def.isBandApp())
		{
			imgs[2].draw(x + 200, y + 15, 0);
		}
		else
		{
			imgs[2].draw(x + 310, y + 15, 0);
		}
	}
	
	/// <summary>
	/// Only the invite icon counts for hit testing, not the whole row.
	/// </summary>
	public bool inBound(int px, int py)
	{
		return imgs[2].inBound(px, py);
	}
}

public class _Band
{
	public Image2D[] imgs = new Image2D[2];
	public MSFont[] txts = new MSFont[2];
	public string bandKey;
	
	public bool bLoadImg = false;
	public bool bOn = false;

	CtrlBandList parent;
	
	public _Band(CtrlBandList p, BandClass b)
	{
		parent = p;

		imgs[0] = new Image2D("P/Band/list_band");
	
		imgs[1] = Image2D.createEmpty(48, 48);
		
		txts[0] = new MSFont(b.strName);
		bandKey = b.strBandKey;
		// Unlike friend rows, band cover images are requested as soon as the row is constructed.
		Ctrl.theMainApp.g_SceneMainGame.LoadBandImg(bandKey, b.strCoverImgURL);
		
		if (p != null)
		{
			for (int i = 0; i < imgs.Length; i++)
			{
				if (imgs[i] != null)
					parent.add2Clip(imgs[i]);
			}
			for (int i = 0; i < txts.Length; i++)
			{
				if (txts[i] != null)
					parent.add2Clip(txts[i]);
			}
		}
	}

	public void destroy()
	{
		for (int i = 0; i < imgs.Length; i++)
		{
			if (imgs[i] != null)
				imgs[i].destroy();
		}
		for (int i = 0; i < txts.Length; i++)
		{
			if (txts[i] != null)
				txts[i].destroy();
		}
	}
	
	public void setAlpha(float a)
	{
		for (int i = 0; i < imgs.Length; i++)
		{
			if (imgs[i] != null)
				imgs[i].setAlpha(a);
		}
		for (int i = 0; i < txts.Length; i++)
		{
			if (txts[i] != null)
				txts[i].setAlpha(a);
		}
	}
	
	public void hide()
	{
		for (int i = 0; i < imgs.Length; i++)
		{
			if (imgs[i] != null)
				imgs[i].hide();
		}
		for (int i = 0; i < txts.Length; i++)
		{
			if (txts[i] != null)
				txts[i].hide();
		}
	}

	public void draw(float x, float y)
	{
		imgs[0].draw(x, y, 0);
		// The texture is assigned once, when it first appears in bandImages. bLoadImg then stops
		// reassignment and allows the picture to be drawn.
		if (!bLoadImg && Ctrl.theMainApp.g_SceneMainGame.bandImages.ContainsKey(bandKey))
		{
			imgs[1].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.bandImages[bandKey];
			bLoadImg = true;
		}
		
		if (bLoadImg)
		{
			imgs[1].draw(x + 12, y + 6, 0);
		}
		
		txts[0].drawString(x + 37, y + 50, exPlane.Anchor.TopCenter, 0);
	}
	
	public bool inBound(int px, int py)
	{
		return imgs[0].inBound(px, py);
	}
	
	/// <summary>
	/// Flags the parent list to refresh its friends for the selected band.
	/// </summary>
	public void onSelect()
	{
		bOn = true;
		parent.bRefreshFriends = true;
	}
}
