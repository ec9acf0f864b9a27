using System.ServiceModel;

namespace WelbeLio.WcfHelper
{
	public interface IWcfHost
	{
		/// <summary>
		/// ServiceHostクラスのOpen処理を行う。
		/// </summary>
		void Open();
		
		/// <summary>
		/// ServiceHostの開閉チェックを行う。
		/// </summary>
		bool IsOpen();

		/// <summary>
		/// ServiceHostの閉塞処理を行う。
		/// </summary>
		void Close();
		
	}
}
