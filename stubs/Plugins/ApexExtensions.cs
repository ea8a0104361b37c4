// Stand-in for the Apex Path plug-in's component helper. Not the plug-in itself.
using UnityEngine;

namespace Apex
{
	public static class ApexExtensions
	{
		/// <summary>The component on the same object that is (or implements) T, or null.</summary>
		public static T As<T>(this Component c) where T : class
		{
			return c.GetComponent(typeof(T)) as T;
		}
	}
}
