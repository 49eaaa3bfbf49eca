// Stands in for the unity-webview plug-in's WebViewObject: it holds the page, margins and visibility;
// no page is shown; the page it loads is logged.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	internal string url;
	internal bool visible;
	internal int left, top, right, bottom;

	public void Init(Action<string> cb) { callback = cb; }
	public void LoadURL(string url) { this.url = url; Debug.Log("WebView: " + url); }
	public void EvaluateJS(string js) { }
	public void SetMargins(int left, int top, int right, int bottom) { this.left = left; this.top = top; this.right = right; this.bottom = bottom; }
	public void SetVisibility(bool v) { visible = v; }
}
