/*
 * Defines a WCF service contract that asks whether a named plugin's action is currently running.
 */
namespace WelbeLio.WcfAction
{
	[System.ServiceModel.ServiceContract]
	public interface IWcfActionContract
	{
		
		/// <summary>
		/// 指定プラグインのアクションが実行中かどうか取得する。
		/// </summary>
		/// <param name="pluginName">プラグイン名</param>
		/// <returns>アクション実行中：true，アクション未実行中：false</returns>
		[System.ServiceModel.OperationContract]
		bool IsActionRunning(string pluginName);
		
	}
}
