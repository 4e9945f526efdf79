// Stand-in for UnityEngine (the engine): Texture and Texture2D; a texture keeps its size (read from PNG/JPEG data by LoadImage), no pixels.
namespace UnityEngine {

	public class Texture : Object {
		internal int m_Width;
		internal int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public sealed class Texture2D : Texture {
		public Texture2D (int width, int height) {
			name = "";
			m_Width = width;
			m_Height = height;
		}

		// Takes the size from PNG or JPEG bytes; false (texture unchanged) for other data.
		public bool LoadImage (byte[] data) {
			int w, h;
			if (!ImageSize(data, out w, out h)) return false;
			m_Width = w;
			m_Height = h;
			return true;
		}

		public void Apply () {
		}

		static bool ImageSize (byte[] d, out int w, out int h) {
			w = h = 0;
			if (d == null) return false;
			// PNG: 8-byte signature, then the IHDR chunk with big-endian width and height at 16 and 20.
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47) {
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			// JPEG: walk the segments to a start-of-frame marker (C0..CF except C4, C8, CC).
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8) {
				int i = 2;
				while (i + 9 < d.Length) {
					if (d[i] != 0xFF) return false;
					byte marker = d[i + 1];
					if (marker == 0xFF) { i++; continue; }
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) {
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}
}
