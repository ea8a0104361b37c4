// Stand-in for the Apex Path plug-in: something that can be sent to a position. Not the plug-in
// itself.
using UnityEngine;

namespace Apex.Steering
{
	public interface IMovable
	{
		void MoveTo(Vector3 position, bool append);
	}
}
