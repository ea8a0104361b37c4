// Stand-in for the engine (UnityEngine): loads files of the Resources folder shipped next to the game. Not the engine itself.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, stem + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != stem)
					continue;
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					case ".txt": case ".csv": case ".json":
						return new TextAsset(File.ReadAllText(file)) { name = stem };
					case ".png": case ".jpg":
						byte[] b = File.ReadAllBytes(file);
						// A PNG gives its size in its header; other images are kept without one.
						bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
						return new Texture2D(png ? Big(b, 16) : 0, png ? Big(b, 20) : 0) { name = stem };
				}
			}
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		static int Big(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
	}
}
