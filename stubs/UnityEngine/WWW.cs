// Stand-in for the Unity engine's WWW: reads file:// URLs at once, and jar:file://<dataPath>!/assets/<file>
// (a file inside the Android package) from the StreamingAssets folder; any other URL fails with an error.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public WWW(string url)
		{
			if (url.StartsWith("jar:file://")) url = url.Substring(4).Replace("!/assets/", "/StreamingAssets/");
			if (!url.StartsWith("file://")) { error = "Unsupported URL: " + url; return; }
			try { bytes = File.ReadAllBytes(url.Substring("file://".Length)); }
			catch (Exception e) { error = e.Message; }
		}

		public bool isDone { get { return true; } }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public void Dispose() { }
	}
}
