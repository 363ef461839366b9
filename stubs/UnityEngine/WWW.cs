// Stand-in for Unity's WWW: http and https through HttpClient, file:// from disk. A failed request
// gives an empty body; the texture's width and height are read from the PNG header.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		static readonly List<WWW> s_Running = new List<WWW>();
		readonly string m_Url;
		Task<byte[]> m_Task;

		public WWW(string url)
		{
			m_Url = url;
			if (url.StartsWith("file://")) {
				string path = url.Substring("file://".Length);
				m_Task = Task.FromResult(File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
			} else {
				m_Task = s_Client.GetByteArrayAsync(url).ContinueWith(t => t.IsCompletedSuccessfully ? t.Result : new byte[0]);
				s_Running.Add(this);
			}
		}

		internal static bool Pending()
		{
			s_Running.RemoveAll(w => w.isDone);
			return s_Running.Count > 0;
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		public byte[] bytes { get { return isDone ? m_Task.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D textureNonReadable
		{
			get
			{
				byte[] b = bytes;
				Texture2D texture = new Texture2D { name = Path.GetFileName(m_Url) };
				if (b.Length >= 24) {
					texture.width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
					texture.height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				}
				return texture;
			}
		}

		// Lets go of the downloaded body.
		public void Dispose() { m_Task = Task.FromResult(new byte[0]); }
	}
}
