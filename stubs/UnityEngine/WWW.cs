// Stand-in for the Unity engine: WWW. file:// and jar:file://ARCHIVE!/ENTRY (an entry of a zip,
// or ARCHIVE/ENTRY when ARCHIVE is a folder) are read at once; http(s) stays pending, as a new
// request is in Unity (error null, isDone false); it is never sent.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW
	{
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://") || url.StartsWith("https://")) return;
			isDone = true;
			try { bytes = Fetch(url); }
			catch (Exception e) { error = e.Message; bytes = new byte[0]; }
		}

		static byte[] Fetch(string url)
		{
			if (url.StartsWith("jar:file://"))
			{
				string rest = url.Substring("jar:file://".Length);
				int bang = rest.IndexOf('!');
				string archive = rest.Substring(0, bang);
				string entry = rest.Substring(bang + 1).TrimStart('/');
				if (Directory.Exists(archive)) return File.ReadAllBytes(Path.Combine(archive, entry));
				using (ZipArchive zip = ZipFile.OpenRead(archive))
				{
					ZipArchiveEntry e = zip.GetEntry(entry);
					if (e == null) throw new FileNotFoundException("Couldn't open file " + entry + " in " + archive);
					using (Stream s = e.Open())
					using (MemoryStream m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
				}
			}
			if (url.StartsWith("file://")) return File.ReadAllBytes(Uri.UnescapeDataString(url.Substring("file://".Length)));
			throw new NotSupportedException("Unsupported URL");
		}
	}
}
