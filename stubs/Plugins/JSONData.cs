// Stand-in for the SimpleJSON library: a leaf holding its value as text (numbers and booleans
// as their invariant text). Not the library itself.
namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private string value;

		public JSONData(string value)
		{
			this.value = value;
		}

		public override string Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
}
