// Stand-in for the SimpleJSON library: the empty node read for a missing key. Writing a value or
// a child through it adds it (and any missing levels above) to the tree. Not the library itself.
namespace SimpleJSON
{
	internal class JSONLazyCreator : JSONNode
	{
		private readonly JSONNode parent;
		private readonly string key;
		private JSONNode made;

		public JSONLazyCreator(JSONNode parent, string key)
		{
			this.parent = parent;
			this.key = key;
		}

		public override JSONNode this[string childKey]
		{
			get { return made != null ? made[childKey] : new JSONLazyCreator(this, childKey); }
			set
			{
				if (!(made is JSONClass))
				{
					made = new JSONClass();
					parent[key] = made;
				}
				made[childKey] = value;
			}
		}

		public override string Value
		{
			get { return made == null ? "" : made.Value; }
			set
			{
				if (!(made is JSONData))
				{
					made = new JSONData(value);
					parent[key] = made;
				}
				made.Value = value;
			}
		}
	}
}
