/*
 * Defines a WCF contract for administering localization. It sets the UI culture by name, reports
 * through a flag whether a culture has been set, returns the culture name, and hands out a
 * localization service object.
 */
using WelbeLio.Localization;

namespace WelbeLio.WcfLocalization
{
	[System.ServiceModel.ServiceContract]
	public interface ILocalizationVCAdminServiceContract
	{

		/// <summary>
		/// カルチャ情報設定メソッド
		/// </summary>
		[System.ServiceModel.OperationContract]
		void SetUICultureInfo(string cultureName);

		/// <summary>
		/// カルチャ情報フラグメソッド
		/// </summary>
		[System.ServiceModel.OperationContract]
		bool GetCultureInfoSetFlag();

		/// <summary>
		/// カルチャ名取得メソッド
		/// </summary>
		[System.ServiceModel.OperationContract]
		string GetCultureName();

		/// <summary>
		///  サービスオブジェクト取得メソッド
		/// </summary>
		/// <returns>サービスオブジェクト(ILocalizationService)</returns>
		[System.ServiceModel.OperationContract]
		ILocalizationService GetLocalizationService();
		
	}
}
