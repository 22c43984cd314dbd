/*
 * Declares two WCF service contracts of one-way operations: IC2SMessages for calls coming in from
 * a client and IS2CMessages for text sent out to one.
 */
using System;
using System.ServiceModel;

namespace SearchPictureTool_WPF.Util
{
	public class IPCUtil
	{
		/// <summary>
		/// 接受客户端双向通信的消息
		/// </summary>
		[ServiceContract(SessionMode = SessionMode.Allowed)]
		public interface IC2SMessages
		{
			/// <summary>
			/// A one-way call returns to the caller once the message is sent; no reply or fault
			/// comes back.
			/// </summary>
			[OperationContract(IsOneWay = true)]
			void Register(Guid clientID);//无返回值消息约定中只能出现无返回值方法

			[OperationContract(IsOneWay = true)]
			void DisplayCommandOnServer(string text);//将通信应用程序中的文本显示到内核应用程序中
		}

		/// <summary>
		/// 发送客户端双向通信的消息
		/// </summary>
		[ServiceContract(SessionMode = SessionMode.Allowed)]
		public interface IS2CMessages
		{
			[OperationContract(IsOneWay = true)]
			void CommandInClient(string text);//将内核应用程序中的文本显示到通信应用程序中
		}
	}
}
