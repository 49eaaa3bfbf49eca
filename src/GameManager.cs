/*
 * A base MonoBehaviour that sets up a 960x580 virtual screen, maps touches into it and forwards
 * per-frame work to virtual hooks that subclasses override. Update first drains a synchronized
 * queue of posted delegates. Then, unless paused, it handles Escape, press, release and drag, and
 * finally calls onDraw. OnGUI scales immediate-mode GUI to the real screen with a matrix built
 * once in onStart. Android calls go through the cached current UnityPlayer activity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{    
	/// <summary>
	/// Values of def.MARKET, as the app shell reports them (def.isBandApp and def.isKakaoApp
	/// have 7 and 8).
	/// </summary>
	public static class Market
	{
		public const int TSTORE = 1;
		public const int OLLEH = 2;
		public const int UPLUS = 3;
		public const int GOOGLE = 4;
		public const int NOVA = 5;
		public const int IPHONE = 6;
	}

	public static int cx, cy;
	public static int ASW, ASH;	/* active screen width,height */

	bool bPrepare=false;
	public delegate void _runOnUIthread();
	
	public static AndroidJavaObject _mainActivity;
	public static AndroidJavaObject UnityMainActivity
	{
		get
		{
			// The activity is looked up once and cached; later calls reuse the same object.
			if(_mainActivity == null)
			{
				AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				_mainActivity = cls.GetStatic<AndroidJavaObject>("currentActivity");
			}		
			return _mainActivity;
		}
	}
	
	Matrix4x4 matrix;
	void Start(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		onStart();
	}
	
	public static float xScale = 1;
	public static float yScale = 1;
	public static bool bPause = false;

	// Send Android Java Callback
	public static void CallAndroidFunc(string func, params object[] p)
	{
		UnityMainActivity.Call(func,p);
	}
	
	// Send Android Java Callback
	public static ReturnType CallAndroidFunc<ReturnType>(string func, params object[] p)
	{
		return UnityMainActivity.Call<ReturnType>(func,p);
	}
	
	/// <summary>
	/// The queue is synchronized so delegates can be enqueued from other threads; Update runs them
	/// on the main thread.
	/// </summary>
	private static Queue _uiQueue = Queue.Synchronized(new Queue());
	
	public static void RunOnUIThread(_runOnUIthread proc)
	{
		_uiQueue.Enqueue(proc);
	}
	
	void Update(){
		// The whole queue is drained before the pause check, so posted work still runs while
		// paused.
		while(_uiQueue.Count>0){
			((_runOnUIthread)(_uiQueue.Dequeue()))();
		}
		
		if(bPause) return;

		if(UnityEngine.Input.GetKey(KeyCode.Escape)){
			UnityMainActivity.Call("exitGameDialog");
			return;
		}

		if(Input.GetMouseButtonDown(0)){
			// bPressedMouse prevents a second press from starting another drag coroutine before a
			// release.
			if(!bPressedMouse){
				bPressedMouse = true;
				// Converts pixels to virtual coordinates with y flipped: on a 1920x1160 screen, a
				// tap at (960, 1160) becomes (480, 0).
				onPressed( (int) (ASW*Input.mousePosition.x/Screen.width), (int) (ASH-ASH*Input.mousePosition.y/Screen.height) );
				StartCoroutine("OnMouseCoroutine");
			}
		}	else if(Input.GetMouseButtonUp(0)){
			onReleased( (int) (ASW*Input.mousePosition.x/Screen.width), (int) (ASH-ASH*Input.mousePosition.y/Screen.height) );
			bPressedMouse = false;
		}
		
		onDraw();
	}
	
	private IEnumerator OnMouseCoroutine()
	{
	    // Reports drag positions every frame while the button is held, including the press frame
	    // itself, because the coroutine runs up to its first yield at once.
	    while (Input.GetMouseButton(0))	{
	        onDragged( (int) (ASW*Input.mousePosition.x/Screen.width), (int) (ASH-ASH*Input.mousePosition.y/Screen.height) );
	        yield return null;
	    }
	}
	

	void OnGUI(){
		GUI.matrix = matrix;
		onGUI();
	}

	// Pause
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus) onPause();
		else onResume();
	}
	
	void OnApplicationResume(bool pauseStatus)
	{
		onResume();
	}

	private bool bPressedMouse;
    public virtual void onStart(){
		// bPrepare makes this setup run only once, even if onStart is called again.
		if(!bPrepare)
		{
			// An orthographic size of 290 gives a virtual height of 580; multiplied by the aspect
			// 1.6551725, that gives a width of 960, so cx=480 and cy=290.
			Camera.main.orthographicSize = 290;	
			Camera.main.aspect = 1.6551725f;

			ASH = (int) (Camera.main.orthographicSize*2);
			ASW = (int) (ASH*Camera.main.aspect);
			cx = ASW/2;
			cy = ASH/2;

			Camera cam = GameObject.Find("_PopupCam").GetComponent<Camera>();
			cam.aspect = Camera.main.aspect;

			// The ratio of real pixels to virtual units, used to build the GUI matrix.
			xScale =  (float)Screen.width/((float)ASW);
			yScale =  (float)Screen.height/((float)ASH);

			matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(xScale, yScale, 1));

			// Any platform other than Android or iPhone counts as the editor.
			def.bEditor = !(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
			CallAndroidFunc("SetQuitTexts",def.getString(defText.Type.QUIT_TEXTS));
			CallAndroidFunc("SetAdsReleaseTexts",def.getString(defText.Type.ADS_RELEASE_TEXTS));

			bPrepare=true;
		}
	}

	public bool isPrepared(){return bPrepare;}

    public virtual void onGUI(){}
    public virtual void onDraw(){}
    public virtual void onPause(){}
    public virtual void onResume(){}

    public virtual bool onPressed( int px, int py ){ return false;}
    public virtual bool onDragged( int px, int py ){ return false;}
    public virtual bool onReleased( int px, int py ){ return false;}
};
