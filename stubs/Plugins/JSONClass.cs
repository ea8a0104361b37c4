// Stand-in for the SimpleJSON library: an object node, keys in insertion order. Not the library
// itself.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private readonly Dictionary<string, JSONNode> children = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get { return children.TryGetValue(key, out JSONNode n) ? n : new JSONLazyCreator(this, key); }
			set { children[key] = value ?? new JSONData(null); }
		}

		public override int Count { get { return children.Count; } }

		public override IEnumerable<string> Keys { get { return children.Keys; } }

		/// <summary>The JSON text of the object.</summary>
		public override string ToString()
		{
			return Encoding.UTF8.GetString(ToJsonBytes());
		}

		internal override void Write(Utf8JsonWriter w)
		{
			w.WriteStartObject();
			foreach (KeyValuePair<string, JSONNode> kv in children)
			{
				w.WritePropertyName(kv.Key);
				kv.Value.Write(w);
			}
			w.WriteEndObject();
		}
	}
}
