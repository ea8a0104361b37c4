// Stand-in for the Apex Path plug-in's service locator (only its message bus). Not the plug-in
// itself.
namespace Apex.Services
{
	public static class GameServices
	{
		public static readonly MessageBus messageBus = new MessageBus();
	}
}
