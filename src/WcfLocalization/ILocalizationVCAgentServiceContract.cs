/*
 * Defines a WCF contract for an agent's localization. It sets the current culture name and region
 * in a single call and reads each of them back separately.
 */
using WelbeLio.Localization;

namespace WelbeLio.WcfLocalization
{
	[System.ServiceModel.ServiceContract]
	public interface ILocalizationVCAgentServiceContract
	{

		/// <summary>
		/// カレントカルチャ設定メソッド
		/// </summary>
		[System.ServiceModel.OperationContract]
		void SetCurrentCultureInfo(string cultureName, string currentRegion);

		/// <summary>
		/// カレントカルチャ取得メソッド
		/// </summary>
		[System.ServiceModel.OperationContract]
		string GetCurrentCultureName();

		/// <summary>
		/// カレントリージョン取得メソッド
		/// </summary>
		[System.ServiceModel.OperationContract]
		string GetCurrentRegion();
		
	}
}
