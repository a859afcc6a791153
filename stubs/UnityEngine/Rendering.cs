// Stand-in for UnityEngine (the Unity engine host): rendering, physics, GUI, gizmos and Game Center; they keep values and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		byte[] png;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Only PNG data is accepted, and it is not decoded: width and height are read from the
		/// header, and JPEG data gives false, though Unity's LoadImage loads JPEG too.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			png = (byte[])data.Clone();
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}

		/// <summary>
		/// A loaded PNG is returned byte for byte; otherwise the image is all black RGB at the
		/// texture's size, whereas Unity encodes the texture's actual pixels.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			if (png != null) return (byte[])png.Clone();
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 3]);
			MemoryStream file = new MemoryStream();
			file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			Put(header, 0, width);
			Put(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(file, "IHDR", header);
			Chunk(file, "IDAT", raw.ToArray());
			Chunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}

		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(MemoryStream s, string type, byte[] data)
		{
			byte[] b = new byte[data.Length + 12];
			Put(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ crc >> 1 : crc >> 1;
			}
			Put(b, data.Length + 8, (int)~crc);
			s.Write(b);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public Material(string shader) { name = shader; }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.clear; }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;

		Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { Instance(); return shared; }
			set { shared = value; instanced = true; }
		}
		void Instance()
		{
			if (instanced) return;
			shared = Array.ConvertAll(shared, m => m ? new Material(m) : m);
			instanced = true;
		}
		internal override void OnCloned() { shared = (Material[])shared.Clone(); instanced = false; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float maxEnergy = 3f;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera mainCamera
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in UnityHost.objects)
				{
					if (!go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (!c || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					if (!first) first = c;
				}
				return first;
			}
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GUI
	{
		/// <summary>
		/// Never reports a click, and Toggle returns its input unchanged, since nothing is drawn;
		/// Unity returns true or the new state when the user clicks.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		// not signed in unless a test sets signedIn (and sets it back); reports counts the calls
		public static bool signedIn;
		public static int reports;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { reports++; callback(signedIn); }
		// the board's scores, best first; empty unless a test fills it
		public static readonly List<IScore> scores = new List<IScore>();
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { callback(scores.ToArray()); }

		// signing in answers on a later frame, as the service does
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get { return signedIn; } }
			public void Authenticate(Action<bool> callback) { NativeAnswer.Later(() => callback(signedIn)); }
		}

		public sealed class Score : IScore
		{
			public string userID { get; set; }
			public long value { get; set; }
			public int rank { get; set; }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(System.Action<bool> callback);
	}

	public interface IScore
	{
		string userID { get; }
		long value { get; }
		int rank { get; }
	}
}
