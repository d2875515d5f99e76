/*
 * Contracts between a socket handler and its owner: the owner receives byte queues and state
 * changes, and the handler starts, stops and sends.
 */
namespace Pridelio.ExternalApplicationUtil
{
	public interface IExternalUtilSocketOwnerInterface
	{
		void ReceiveData(DynamicByteQueue dataQueue, ref int utilId);
		void ConnectionStatusChanged(ExtUtilConnectionCommons.ConnectionState conState);
	}
    
  public interface IExtUtilSocketInterface
  {

    void Start();

    void Stop();

    void Stop(int utilType);

    bool Send(byte[] data, int length, int type);

    bool IsStarted();
  }
}
