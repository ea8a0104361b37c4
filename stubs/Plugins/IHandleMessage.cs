// Stand-in for the Apex Path plug-in: a receiver of messages of type T. Not the plug-in itself.
namespace Apex.Messages
{
	public interface IHandleMessage<T>
	{
		void Handle(T message);
	}
}
