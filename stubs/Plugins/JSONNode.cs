// Stand-in for the SimpleJSON library: a tree of string-keyed objects with text leaves, saved
// as JSON text (System.Text.Json) in Base64. Not the library itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		/// <summary>A missing key reads as an empty node that attaches itself when written.</summary>
		public virtual JSONNode this[string key]
		{
			get { return new JSONLazyCreator(this, key); }
			set { }
		}

		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual int Count { get { return 0; } }

		public virtual IEnumerable<string> Keys { get { return new string[0]; } }

		public int AsInt
		{
			get { return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public float AsFloat
		{
			get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public bool AsBool
		{
			// Text other than true or false reads as false in this stub, while SimpleJSON reads
			// any such non-empty text as true.
			get { return bool.TryParse(Value, out bool v) && v; }
			set { Value = value ? "true" : "false"; }
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public override string ToString()
		{
			return Value;
		}

		internal virtual void Write(Utf8JsonWriter w)
		{
			w.WriteStringValue(Value);
		}

		/// <summary>The tree as UTF-8 JSON text.</summary>
		internal byte[] ToJsonBytes()
		{
			MemoryStream ms = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
				Write(w);
			return ms.ToArray();
		}

		/// <summary>
		/// SimpleJSON encodes its own binary format here, while this stub encodes UTF-8 JSON text,
		/// so the two cannot read each other's output.
		/// </summary>
		public string SaveToBase64()
		{
			return Convert.ToBase64String(ToJsonBytes());
		}

		public static JSONNode LoadFromBase64(string base64)
		{
			using (JsonDocument doc = JsonDocument.Parse(Convert.FromBase64String(base64)))
				return FromElement(doc.RootElement);
		}

		private static JSONNode FromElement(JsonElement e)
		{
			if (e.ValueKind == JsonValueKind.String)
				return new JSONData(e.GetString());
			if (e.ValueKind != JsonValueKind.Object)
				return new JSONData(e.ValueKind == JsonValueKind.Null ? null : e.GetRawText());
			JSONClass c = new JSONClass();
			foreach (JsonProperty p in e.EnumerateObject())
				c[p.Name] = FromElement(p.Value);
			return c;
		}
	}
}
