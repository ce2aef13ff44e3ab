// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm over real HTTP. The request is made when
// the WWW is created and waited for there, so that a frame-by-frame run always sees the same answers.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		internal HttpContent content() { return new FormUrlEncodedContent(m_fields); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		// 代役: 応答を待つ時間 (秒)
		public static double timeoutSeconds = 10;

		public string url { get; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public float progress { get { return isDone ? 1f : 0f; } }

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, form?.content()) { }

		WWW(string url, HttpContent content)
		{
			this.url = url;
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(content != null ? HttpMethod.Post : HttpMethod.Get, url) { Content = content };
				using (var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)))
				{
					HttpResponseMessage res = s_client.SendAsync(req, cts.Token).Result;
					bytes = res.Content.ReadAsByteArrayAsync().Result;
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
			isDone = true;
		}

		public void Dispose() { }
	}
}
