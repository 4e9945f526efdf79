// Stand-in for UnityEngine (the engine): Material and Shader; a material keeps its named colours, textures and numbers.
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class Shader : Object {
		static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		internal Shader () {
		}

		// Every shader name is known here: the same name gives the same Shader.
		public static Shader Find (string name) {
			if (name == null) return null;
			Shader s;
			// Unity returns null for a shader name it cannot find, while this stub makes a shader
			// for any name that is not null.
			if (!s_Shaders.TryGetValue(name, out s)) {
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object {
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Shader shader;
		public int renderQueue = 2000;

		internal Material () : this(Shader.Find("Standard")) {
		}

		public Material (Shader shader) {
			this.shader = shader;
			name = "";
			m_Colors["_Color"] = Color.white;
		}

		public Material (Material source) {
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
		}

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture {
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor (string propertyName, Color color) {
			m_Colors[propertyName] = color;
		}

		public Color GetColor (string propertyName) {
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetTexture (string propertyName, Texture texture) {
			m_Textures[propertyName] = texture;
		}

		public Texture GetTexture (string propertyName) {
			Texture t;
			return m_Textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetFloat (string propertyName, float value) {
			m_Floats[propertyName] = value;
		}

		public float GetFloat (string propertyName) {
			float f;
			return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		// Unity keeps integer properties as floats.
		public void SetInt (string propertyName, int value) {
			SetFloat(propertyName, value);
		}

		public int GetInt (string propertyName) {
			return (int)GetFloat(propertyName);
		}

		/// <summary>
		/// This stub only knows properties that have been set, plus _Color, whereas Unity answers
		/// from the properties the shader declares.
		/// </summary>
		public bool HasProperty (string propertyName) {
			return m_Colors.ContainsKey(propertyName) || m_Textures.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName);
		}
	}
}
