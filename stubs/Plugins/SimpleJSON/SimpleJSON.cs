// Stand-in for the SimpleJSON plug-in (classic JSONNode/JSONClass/JSONArray API): parsing and writing are handed on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace SimpleJSON {

	public static class JSON {
		public static JSONNode Parse(string aJSON) {
			return JSONNode.Parse(aJSON);
		}
	}

	// A node holds an object, an array or a scalar kept as its raw text; a missing key or index gives a
	// JSONLazyCreator, which compares equal to null yet reads as 0 / empty.
	public abstract class JSONNode {

		public virtual JSONNode this[int aIndex] { get { return null; } }

		public virtual JSONNode this[string aKey] { get { return null; } }

		public virtual string Value { get { return ""; } }

		public virtual int Count { get { return 0; } }

		public virtual int AsInt {
			get {
				int v;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
			}
		}

		public virtual float AsFloat {
			get {
				float v;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
		}

		// true/false as text; a number reads as true unless it is 0; any other non-empty text reads as true.
		public virtual bool AsBool {
			get {
				bool v;
				if (bool.TryParse(Value, out v))
					return v;
				double d;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					return d != 0;
				return !string.IsNullOrEmpty(Value);
			}
		}

		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		internal abstract void Write(JsonWriter writer);

		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			using (StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture))
			using (JsonTextWriter writer = new JsonTextWriter(sw)) {
				writer.Formatting = Formatting.None;
				Write(writer);
			}
			return sb.ToString();
		}

		public static implicit operator JSONNode(string s) {
			return new JSONData(s);
		}

		public static implicit operator string(JSONNode d) {
			return (d == null) ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b) {
			if (b == null && a is JSONLazyCreator)
				return true;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) {
			return !(a == b);
		}

		public override bool Equals(object obj) {
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		// Empty text and a top-level scalar give null; malformed text throws.
		public static JSONNode Parse(string aJSON) {
			if (aJSON == null)
				return null;
			using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON))) {
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Decimal;
				if (!Next(reader))
					return null;
				if (reader.TokenType != JsonToken.StartObject && reader.TokenType != JsonToken.StartArray)
					return null;
				return ReadNode(reader);
			}
		}

		static bool Next(JsonTextReader reader) {
			while (reader.Read()) {
				if (reader.TokenType != JsonToken.Comment)
					return true;
			}
			return false;
		}

		static JSONNode ReadNode(JsonTextReader reader) {
			switch (reader.TokenType) {
			case JsonToken.StartObject: {
				JSONClass obj = new JSONClass();
				while (Next(reader) && reader.TokenType != JsonToken.EndObject) {
					string key = (string)reader.Value;
					if (!Next(reader))
						throw new JsonReaderException("Unexpected end of JSON");
					obj.Add(key, ReadNode(reader));
				}
				return obj;
			}
			case JsonToken.StartArray: {
				JSONArray arr = new JSONArray();
				while (Next(reader) && reader.TokenType != JsonToken.EndArray)
					arr.Add(ReadNode(reader));
				return arr;
			}
			case JsonToken.String:
				return new JSONData((string)reader.Value);
			case JsonToken.Integer:
			case JsonToken.Float:
				return new JSONData(Convert.ToString(reader.Value, CultureInfo.InvariantCulture), JSONData.Kind.Number);
			case JsonToken.Boolean:
				return new JSONData((bool)reader.Value ? "true" : "false", JSONData.Kind.Bool);
			case JsonToken.Null:
			case JsonToken.Undefined:
				return new JSONData("null", JSONData.Kind.Null);
			default:
				throw new JsonReaderException("Unexpected JSON token " + reader.TokenType);
			}
		}
	}

	// An object: keys kept in insertion order (obj[int] reads by position).
	public class JSONClass : JSONNode, IEnumerable {
		private List<KeyValuePair<string, JSONNode>> m_List = new List<KeyValuePair<string, JSONNode>>();
		private Dictionary<string, int> m_Index = new Dictionary<string, int>();

		public override JSONNode this[string aKey] {
			get {
				int i;
				if (aKey != null && m_Index.TryGetValue(aKey, out i))
					return m_List[i].Value;
				return new JSONLazyCreator();
			}
		}

		// Out of range gives a real null, as the classic plug-in does.
		public override JSONNode this[int aIndex] {
			get {
				if (aIndex < 0 || aIndex >= m_List.Count)
					return null;
				return m_List[aIndex].Value;
			}
		}

		public override int Count { get { return m_List.Count; } }

		// A repeated key replaces the value in its first place.
		public void Add(string aKey, JSONNode aItem) {
			if (aKey == null)
				aKey = Guid.NewGuid().ToString();
			int i;
			if (m_Index.TryGetValue(aKey, out i)) {
				m_List[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
			} else {
				m_Index[aKey] = m_List.Count;
				m_List.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
			}
		}

		// Yields KeyValuePair<string, JSONNode> in insertion order.
		public IEnumerator GetEnumerator() {
			foreach (KeyValuePair<string, JSONNode> p in m_List)
				yield return p;
		}

		internal override void Write(JsonWriter writer) {
			writer.WriteStartObject();
			foreach (KeyValuePair<string, JSONNode> p in m_List) {
				writer.WritePropertyName(p.Key);
				WriteChild(writer, p.Value);
			}
			writer.WriteEndObject();
		}

		internal static void WriteChild(JsonWriter writer, JSONNode n) {
			if (ReferenceEquals(n, null))
				writer.WriteNull();
			else
				n.Write(writer);
		}
	}

	public class JSONArray : JSONNode, IEnumerable {
		private List<JSONNode> m_List = new List<JSONNode>();

		// Out of range gives a missing node, so short rows read as 0.
		public override JSONNode this[int aIndex] {
			get {
				if (aIndex < 0 || aIndex >= m_List.Count)
					return new JSONLazyCreator();
				return m_List[aIndex];
			}
		}

		public override int Count { get { return m_List.Count; } }

		public void Add(JSONNode aItem) {
			m_List.Add(aItem);
		}

		public IEnumerator GetEnumerator() {
			foreach (JSONNode n in m_List)
				yield return n;
		}

		internal override void Write(JsonWriter writer) {
			writer.WriteStartArray();
			foreach (JSONNode n in m_List)
				JSONClass.WriteChild(writer, n);
			writer.WriteEndArray();
		}
	}

	// A scalar, kept as its raw text; numbers, bools and null are written back unquoted.
	public class JSONData : JSONNode {
		internal enum Kind { String, Number, Bool, Null }

		private string m_Data;
		private Kind m_Kind;

		public JSONData(string aData) {
			m_Data = aData;
			m_Kind = Kind.String;
		}

		internal JSONData(string aData, Kind aKind) {
			m_Data = aData;
			m_Kind = aKind;
		}

		public override string Value { get { return m_Data; } }

		public override bool AsBool { get { return m_Kind == Kind.Null ? false : base.AsBool; } }

		internal override void Write(JsonWriter writer) {
			switch (m_Kind) {
			case Kind.Number:
				writer.WriteRawValue(m_Data);
				break;
			case Kind.Bool:
				writer.WriteValue(m_Data == "true");
				break;
			case Kind.Null:
				writer.WriteNull();
				break;
			default:
				writer.WriteValue(m_Data);
				break;
			}
		}
	}

	// A missing key or index: equal to null, yet chainable and readable as 0 / false / empty.
	internal class JSONLazyCreator : JSONNode {

		public override JSONNode this[int aIndex] { get { return new JSONLazyCreator(); } }

		public override JSONNode this[string aKey] { get { return new JSONLazyCreator(); } }

		public override JSONClass AsObject { get { return new JSONClass(); } }

		public override JSONArray AsArray { get { return new JSONArray(); } }

		public override string ToString() {
			return "";
		}

		internal override void Write(JsonWriter writer) {
			writer.WriteValue("");
		}
	}
}
