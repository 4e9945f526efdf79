// Stand-in for UnityEngine (the engine): WWW (real HTTP GET/POST through HttpClient; the host waits for it before each frame; text, headers, texture) and WWWForm (form-urlencoded fields).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		internal readonly Task task;
		string errorValue;
		string textValue = "";
		byte[] bytesValue = new byte[0];
		Dictionary<string, string> headersValue = new Dictionary<string, string>();

		public WWW (string url) : this(url, null, null) {
		}

		// With post data this is a POST carrying the given headers; otherwise a GET.
		public WWW (string url, byte[] postData, Dictionary<string, string> headers) {
			HttpRequestMessage request;
			try {
				request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				if (headers != null) {
					foreach (KeyValuePair<string, string> h in headers) {
						if (request.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) {
							request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
						} else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null) {
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
			} catch (Exception e) {
				errorValue = e.Message;
				task = Task.CompletedTask;
				return;
			}
			task = Run(request);
			Host.inFlight.Add(this);
		}

		async Task Run (HttpRequestMessage request) {
			try {
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false)) {
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					Encoding encoding = Encoding.UTF8;
					string charset = response.Content.Headers.ContentType == null ? null : response.Content.Headers.ContentType.CharSet;
					if (!string.IsNullOrEmpty(charset)) {
						try {
							encoding = Encoding.GetEncoding(charset.Trim('"'));
						} catch (Exception) {
						}
					}
					string text = encoding.GetString(body);
					if (text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);
					headersValue = headers;
					bytesValue = body;
					textValue = text;
					if ((int)response.StatusCode >= 400) errorValue = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				errorValue = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public bool isDone { get { return task.IsCompleted; } }

		// Null until the request fails (a network error or an HTTP status of 400 or more).
		public string error { get { return isDone ? errorValue : null; } }

		public string text { get { return isDone ? textValue : ""; } }

		// Upper-cased header names, plus "STATUS" holding the status line.
		public Dictionary<string, string> responseHeaders {
			get { return isDone ? headersValue : new Dictionary<string, string>(); }
		}

		// A new texture sized from the downloaded PNG or JPEG data.
		public Texture2D texture {
			get {
				Texture2D tex = new Texture2D(2, 2);
				if (isDone) tex.LoadImage(bytesValue);
				return tex;
			}
		}

		public void Dispose () {
		}

		// Space becomes '+'; control, non-ASCII and reserved bytes become lower-case %xx.
		public static string EscapeURL (string s) {
			if (s == null) return null;
			const string reserved = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s)) {
				if (b == (byte)' ') sb.Append('+');
				else if (b < 32 || b > 126 || reserved.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}
	}

	public class WWWForm {
		readonly List<string> names = new List<string>();
		readonly List<string> values = new List<string>();

		public void AddField (string fieldName, string value) {
			names.Add(fieldName);
			values.Add(value ?? "");
		}

		// A new dictionary on each read, already holding the form's Content-Type.
		public Dictionary<string, string> headers {
			get {
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data {
			get {
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < names.Count; i++) {
					if (i > 0) sb.Append('&');
					sb.Append(WWW.EscapeURL(names[i])).Append('=').Append(WWW.EscapeURL(values[i]));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
