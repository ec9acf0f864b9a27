/*
 * Drives the agreement dialog for one agreement type. It checks acceptance through EulaBL, opens
 * EulaWindow when an answer is needed, and records acceptance. It also loads the chosen document
 * into a FlowDocument for display or printing, with the data format picked from the file
 * extension.
 */
using System;
using System.Windows;
using System.IO;
using System.Windows.Controls;
using System.Windows.Documents;

using WelbeLio.APIs;
using WelbeLio.Eula;
using WelbeLio.App;
using WelbeLio.Localization;
using WelbeLio.AuditMode;

namespace WelbeLio.Eula
{
    public class EulaViewModel
    {
        private readonly IEula _eula;

        private string _eulaPath;

        public EulaViewModel(EulaType type = EulaType.SonyEULA, bool viewOnly = false)
        {
            EulaId = type;
            ViewOnly = viewOnly;
            // Constructed directly rather than imported, so this view model gets its own EulaBL;
            // the state it reads is still in the shared marker files.
            _eula = new EulaBL();
        }

        public EulaType EulaId { get; set; }
        public bool ViewOnly { get; set; }

        public bool IsEulaAccepted
        {
            get
            {
                return _eula.GetEulaState(EulaId) == APIs.EulaState.Accepted;
            }
        }

        /// <summary>
        /// Returns true without a dialog in audit mode or when the agreement is already accepted;
        /// otherwise it returns the dialog's result.
        /// </summary>
        public bool VerifyEula(bool check = true)
        {
            AuditMode.AuditMode auditMode = new AuditMode.AuditMode();
            //If we are in Audit mode
            //No longer need check of sony eula in audit mode
            if (check && auditMode.IsInAuditMode())
            {
                return true;
            }

            // With check false, both the audit shortcut and the accepted test are skipped, so the
            // dialog always opens, for example to view an agreement that was already accepted.
            if (!IsEulaAccepted || !check)
            {
                EulaWindow window = new EulaWindow(this);
                return window.ShowDialog().Value;
            }
            else return true;

        }

        public void AcceptEula()
        {
            _eula.SetEulaState(true, EulaId);
        }

        public void LoadEulaDocument(FlowDocument doc)
        {
            // The path is resolved once and cached, so later loads, including the print copy, use
            // the same file even if the culture changes.
            if (string.IsNullOrEmpty(_eulaPath))
            {
                _eulaPath = _eula.GetEulaPath(EulaId);
            }

            // Nothing is loaded when the resolved file is missing or the path is empty, leaving
            // the document blank.
            if (!File.Exists(_eulaPath)) return;

            // Create a dataformat object based on the file extension.
            string fileExt = Path.GetExtension(_eulaPath).ToUpperInvariant();
            // Any extension other than .txt, .xaml or .rtf is read as plain text.
            string fileDataFormat = DataFormats.Text;
            if (fileExt == ".TXT")
                fileDataFormat = DataFormats.Text;
            else if (fileExt == ".XAML")
                fileDataFormat = DataFormats.Xaml;
            else if (fileExt == ".RTF")
                fileDataFormat = DataFormats.Rtf;


            // Open the document file for reading.
            using (FileStream eulaFile = File.OpenRead(_eulaPath))
            {
                // Load the contents of the file into the flow document.
                TextRange textRange = new TextRange(doc.ContentStart, doc.ContentEnd);
                // The range spans the whole document, so loading replaces any earlier content.
                if (textRange.CanLoad(fileDataFormat))
                {
                    textRange.Load(eulaFile, fileDataFormat);
                }
            }
        }
    }

}
