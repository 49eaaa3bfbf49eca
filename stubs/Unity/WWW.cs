// Stands in for the Unity engine's UnityEngine.WWW: a real HTTP GET through HttpClient, through the
// proxy that the http_proxy setting names (for every URL) when it is set; through it, https URLs take
// the proxy's own certificate.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction
	{
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
		volatile bool _done;
		byte[] _bytes = new byte[0];
		string _error;
		Texture2D _texture;

		public WWW(string url)
		{
			HttpClient client = Client();
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage r = await client.GetAsync(url))
					{
						_bytes = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					_error = e.GetBaseException().Message;
				}
				_done = true;
			});
		}

		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? string.Empty;
			lock (clients)
			{
				HttpClient c;
				if (!clients.TryGetValue(proxy, out c))
				{
					HttpClientHandler h = new HttpClientHandler();
					// Through the proxy every URL reaches the resource web server stand-in, https ones
					// with its own certificate.
					if (proxy.Length > 0) { h.Proxy = new WebProxy(proxy); h.UseProxy = true; h.ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator; }
					else h.UseProxy = false;
					c = new HttpClient(h) { Timeout = TimeSpan.FromSeconds(30) };
					clients[proxy] = c;
				}
				return c;
			}
		}

		public bool isDone { get { return _done; } }
		public float progress { get { return _done ? 1 : 0; } }
		public string error { get { return _done ? _error : null; } }
		public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		// A blank texture of the PNG's size (read from its header); 64x64 when the bytes are no PNG.
		public Texture2D texture
		{
			get
			{
				if (_texture != null) return _texture;
				byte[] b = bytes;
				int w = Resources.PlaceholderSize, h = Resources.PlaceholderSize;
				if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				{
					w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
					h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				}
				Texture2D t = new Texture2D(w, h);
				if (_done) _texture = t;
				return t;
			}
		}

		// Form-style escaping: a space becomes '+'.
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
