// Stand-in for the web-view plug-in (a native web view laid over the Unity screen): nothing is shown.
// It records the pages it is asked to load and hands on the messages that a page sends, which the
// program that plays Unity's part feeds (feedMessage).
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public static readonly List<string> loadedUrls = new List<string>();
	static WebViewObject s_open;
	Action<string> m_callback;
	string m_url;

	public void Init(Action<string> callback) { m_callback = callback; s_open = this; }
	public void LoadURL(string url) { loadedUrls.Add(url); m_url = url; }
	public void SetMargins(int left, int top, int right, int bottom) { }
	public void SetVisibility(bool flag) { }
	public void close() { if (s_open == this) s_open = null; }
	public static string openUrl { get { return s_open?.m_url; } }	// 開いているページ (なければ null)

	// 代役: 開いているページからメッセージが届いたことにする
	public static bool feedMessage(string msg)
	{
		if (s_open == null) return false;
		s_open.m_callback(msg);
		return true;
	}
}
