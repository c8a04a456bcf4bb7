// Stand-in for Unity's WWW: fetches a URL (http(s) or file://) on a worker thread; the coroutine that yields it resumes when done.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		/// <summary>Set by the host (env GAME_WEB_ROOT): a folder or a loopback server that stands for every remote host the
		/// game names. Unset, the device is offline: only file:// and loopback addresses answer.</summary>
		public static string WebRoot = Environment.GetEnvironmentVariable("GAME_WEB_ROOT");

		volatile bool mDone;
		byte[] mBytes = new byte[0];
		string mError;
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			var t = new Thread(Fetch) { IsBackground = true };
			t.Start();
		}

		void Fetch()
		{
			try
			{
				var uri = new Uri(url);
				if (!uri.IsFile && !uri.IsLoopback)
				{
					if (string.IsNullOrEmpty(WebRoot)) throw new WebException("Could not resolve host: " + uri.Host);
					var root = WebRoot.TrimEnd('/');
					uri = new Uri(root.Contains("://") ? root + uri.PathAndQuery : "file://" + Path.GetFullPath(root) + uri.AbsolutePath);
				}
				if (uri.IsFile) mBytes = File.ReadAllBytes(uri.LocalPath);
				else using (var client = new WebClient()) mBytes = client.DownloadData(uri);
			}
			catch (WebException e)
			{
				var r = e.Response as HttpWebResponse;
				mError = r != null ? ((int)r.StatusCode) + " " + r.StatusDescription : e.Message;
			}
			catch (Exception e) { mError = e.Message; }
			mDone = true;
		}

		public bool isDone { get { return mDone; } }
		public float progress { get { return mDone ? 1f : 0f; } }
		public string error { get { return mDone ? mError : null; } }
		public byte[] bytes { get { return mDone ? mBytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		public Texture2D textureNonReadable { get { return texture; } }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}
}
