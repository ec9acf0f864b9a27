using System;
using System.Windows.Input;

namespace WelbeLio.APIs.VirusScanner
{
    public enum ProtectionState
    {
        Good,
        Poor,
        NotMonitored,
        NotInstalled,
        OutOfDate,
        Expired,
        NotActivated,
        Disabled
    }

    public enum ScanState
    {
        Started,
        InProgress,
        Complete,
        Error,
        Canceled
    }

    public class ParseResults
    {
        /// <summary>
        /// A summary of scan results.
        /// </summary>
        public string LocalizedMessage { get; set; }

        /// <summary>
        /// Command that executes a re-scan or a fix-it up-sell depending on the inner state object of the virus scanner.
        /// </summary>
        public ICommand FixItemCommand { get; set; }

        /// <summary>
        /// The number of viruses found during the scan.
        /// </summary>
        public int VirusCount { get; set; }
    }

    public class VirusScanEventArgs : EventArgs
    {
        private readonly ScanState _state;
        public VirusScanEventArgs(ScanState result)
        {
            _state = result;
        }

        public ScanState ScanStateResult
        {
            get
            {
                return _state;
            }
        }
    }

    public interface IVirusScanner
    {
        /// <summary>
        /// Raised when the status of the virus scan changes.
        /// </summary>
        event VirusScanStatusEventHandler VirusScanStatus;

        /// <summary>
        /// Instance containing the XML-parsed scan results.
        /// </summary>
        ParseResults Results { get; }

        /// <summary>
        /// The URL to acquire the full anti-virus product.
        /// </summary>
        string UpsaleURL { get; }

        /// <summary>
        /// Whether the full version of this virus scanner is installed.
        /// </summary>
        bool IsFullProductInstalled();

        bool RequiresInternetConnection();

        bool IsActivated();

        bool IsExpired();

        bool IsUpToDate();

        bool IsTrial();

        ICommand UpsaleCommand();

        ICommand RenewCommand();

        ICommand ActivateCommand();

        bool UpdateDataFiles();

        ProtectionState GetFirewallState();

        ProtectionState GetGeneralAntivirusState();

        ProtectionState GetPartnerAntivirusState();

        ProtectionState GetAntispywareState();

        void StartVirusScan();

        void CancelScan();

        void ParseScanResults();

        /// <summary>
        /// Shows a MessageBox describing an error, with "Retry" and "Cancel" buttons.
        /// </summary>
        /// <param name="caption">Caption of the dialog.</param>
        /// <param name="message">Message of the dialog.</param>
        int ShowRetryDialog(string caption, string message);
    }

    public delegate void VirusScanStatusEventHandler(object sender, VirusScanEventArgs e);
}
