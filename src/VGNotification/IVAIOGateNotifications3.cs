/*
 * Declares the COM interop surface for adding, querying and removing notifications, plus an enum
 * naming four interface levels. The interface is IUnknown-based, so the runtime calls its methods
 * through vtable slots in declaration order. Strings cross as BSTRs. With PreserveSig, the
 * int-returning methods hand the raw HRESULT back to the caller instead of raising exceptions.
 * Each notification is identified by the string ID that an Add call returns through its out
 * parameter, and GetStatus and RemoveNotification take that ID back.
 */
using System;
using System.Runtime.InteropServices;

namespace WelbeLio.VGNotification
{
	/// <summary>
	/// Members take the values 0 to 3 in declaration order, so inserting one renumbers every member
	/// after it.
	/// </summary>
	public enum InterfaceType
	{
		NotificationInterface,
		NotificationInterface2,
		NotificationInterface3,
		NotificationInterface31
	}

	/// <summary>
	/// The GUID must match the native interface ID. Because slots are bound by position,
	/// reordering, inserting or removing methods below makes calls land on the wrong native
	/// function.
	/// </summary>
	[Guid("4ABB0E2C-9516-4a68-ADCB-4D2B7C599D23"),
	  ComImport,
	  InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	public interface IVAIOGateNotifications3
	{

		/// <summary>
		/// The display and click counters come back through out parameters, and the return value is
		/// the HRESULT for the lookup by ID.
		/// </summary>
		[PreserveSig]
		int GetStatus(
			[MarshalAs(UnmanagedType.BStr)]string strNotificationId,
			[MarshalAs(UnmanagedType.I4), Out]out int iNumberOfDisplays,
			[MarshalAs(UnmanagedType.I4), Out]out int iNumberOfClicks);
		
		[PreserveSig]
		int RemoveNotification(
			[MarshalAs(UnmanagedType.BStr)]string strNotificationId);

		/// <summary>
		/// Here bEndOnClick is marshalled as a 4-byte Win32 BOOL, while the later Add variants use
		/// VARIANT_BOOL. The ref parameters may be rewritten by the callee.
		/// </summary>
		[PreserveSig]
		int AddNotification(
			[MarshalAs(UnmanagedType.BStr)]string strApplication,
			[MarshalAs(UnmanagedType.BStr)]string strMessageText,
			[MarshalAs(UnmanagedType.BStr)]ref string strIconUrl,
			[MarshalAs(UnmanagedType.BStr)]ref string strTargetOperation,
			[MarshalAs(UnmanagedType.BStr)]ref string strTargetFile,
			[MarshalAs(UnmanagedType.BStr)]ref string strTargetParameters,
			[MarshalAs(UnmanagedType.BStr)]ref string strTargetDirectory,
			[MarshalAs(UnmanagedType.I4)]ref int iTargetDisplay,
			[MarshalAs(UnmanagedType.I4)]ref int iNumberOfDisplays,
			ref DateTime BeginDate,
			ref DateTime EndDate,
			[MarshalAs(UnmanagedType.Bool)]bool bEndOnClick,
			[MarshalAs(UnmanagedType.I4)]int iMinNumberOfSecondsBetweenDisplays,
			[MarshalAs(UnmanagedType.I4)]int iMinNumberOfRebootsBetweenDisplays,
			[MarshalAs(UnmanagedType.I4)]int iPriority,
			[MarshalAs(UnmanagedType.BStr)]out string strNotificationId);

		[PreserveSig]
		int RemoveAllNotifications(
			[MarshalAs(UnmanagedType.BStr)]string application);

		/// <summary>
		/// Compared with AddNotification, the end-on-click flag uses VARIANT_BOOL, and a
		/// current-user-only flag is added before the output ID.
		/// </summary>
		[PreserveSig]
		int AddNotification2(
			[MarshalAs(UnmanagedType.BStr)]string bstrApplication,
			[MarshalAs(UnmanagedType.BStr)]string bstrMessageText,
			[MarshalAs(UnmanagedType.BStr)]ref string pbstrIconURL,
			[MarshalAs(UnmanagedType.BStr)]ref string pbstrTargetOperation,
			[MarshalAs(UnmanagedType.BStr)]ref string pbstrTargetFile,
			[MarshalAs(UnmanagedType.BStr)]ref string pbstrTargetParameters,
			[MarshalAs(UnmanagedType.BStr)]ref string pbstrTargetDirectory,
			[MarshalAs(UnmanagedType.I4)]ref int plTargetDisplay,
			[MarshalAs(UnmanagedType.I4)]ref int plDisplayNum,
			ref DateTime pBeginDate,
			ref DateTime pEndDate,
			[MarshalAs(UnmanagedType.VariantBool)]bool varEndClick,
			[MarshalAs(UnmanagedType.I4)]int lMinSecond,
			[MarshalAs(UnmanagedType.I4)]int lMinReboot,
			[MarshalAs(UnmanagedType.I4)]int lPriority,
			[MarshalAs(UnmanagedType.VariantBool)]bool varForCurrentUserOnly,
			[MarshalAs(UnmanagedType.BStr)]out string pbstrNotificationID);

		/// <summary>
		/// Unlike AddNotification2, the icon URL and target file are passed by value, and
		/// description text and image parameters come before the output ID.
		/// </summary>
		[PreserveSig]
		void AddNotification3(
			[MarshalAs(UnmanagedType.BStr)]string bstrApplication,
			[MarshalAs(UnmanagedType.BStr)]string bstrMessageText,
			[MarshalAs(UnmanagedType.BStr)]string bstrIconURL,
			[MarshalAs(UnmanagedType.BStr)]ref string pbstrTargetOperation,
			[MarshalAs(UnmanagedType.BStr)]string bstrTargetFile,
			[MarshalAs(UnmanagedType.BStr)]ref string pbstrTargetParameters,
			[MarshalAs(UnmanagedType.BStr)]ref string pbstrTargetDirectory,
			[MarshalAs(UnmanagedType.I4)]ref int plTargetDisplay,
			[MarshalAs(UnmanagedType.I4)]ref int plDisplayNum,
			ref DateTime pBeginDate,
			ref DateTime pEndDate,
			[MarshalAs(UnmanagedType.VariantBool)]bool varEndClick,
			[MarshalAs(UnmanagedType.I4)]int lMinSecond,
			[MarshalAs(UnmanagedType.I4)]int lMinReboot,
			[MarshalAs(UnmanagedType.I4)]int lPriority,
			[MarshalAs(UnmanagedType.VariantBool)]bool varForCurrentUserOnly,
			[MarshalAs(UnmanagedType.BStr)]string bstrDescriptionText,
			[MarshalAs(UnmanagedType.BStr)]ref string pbstrDescriptionImage,
			[MarshalAs(UnmanagedType.BStr)]out string pbstrNotificationID);

	}
}
