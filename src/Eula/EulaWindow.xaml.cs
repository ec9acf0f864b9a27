/*
 * Code-behind for the agreement dialog. It takes an EulaViewModel as its data context and fills
 * the read-only RichTextBox once that control has loaded. Accept records acceptance and closes
 * with true. Decline and OK close with false, after a localized confirmation for the mapped type
 * when the dialog is not view-only. Print loads a fresh copy of the document and sends it to the
 * chosen printer.
 */
using System.Windows;
using System.Windows.Controls;

using WelbeLio.App;
using WelbeLio.Localization;
using System.Windows.Documents;

namespace WelbeLio.Eula
{
    /// <summary>
    /// Interaction logic for EulaWindow.xaml
    /// </summary>
    public partial class EulaWindow : Window
    {
        private EulaViewModel _viewModel;
        /// <summary>
        /// The setter also sets DataContext, so XAML bindings and converters see the new view
        /// model.
        /// </summary>
        public EulaViewModel ViewModel
        {
            set
            {
                _viewModel = value;
                DataContext = _viewModel;
            }
            get { return _viewModel; }
        }
        public EulaWindow(EulaViewModel viewModel)
        {
            InitializeComponent();
            // When the work area is narrower than the window's set width, centering would push the
            // window off screen, so it is placed at the work area's left edge instead.
            double workAreaWidth = SystemParameters.WorkArea.Width;
            if (workAreaWidth < Width)
            {
                //If width of WorkArea is less than width of the window
                //We should adjust windows size for it to get correct layout and fit it for resolution 1024x768
                WindowStartupLocation = WindowStartupLocation.Manual;

                //Move window to left of screen resolution
                Left = SystemParameters.WorkArea.Left;
            }
            ViewModel = viewModel;
            
        }

        /// <summary>
        /// The document loads only after the RichTextBox exists, into the control's own document.
        /// </summary>
        private void rtbEula_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadEulaDocument(rtbEula.Document);
        }

        /// <summary>
        /// Also handles the OK button in the XAML, so OK closes with a false result too.
        /// </summary>
        private void btnDecline_Click(object sender, RoutedEventArgs e)
        {
            //Show confirmation dialog if the window is decline window
            if (ViewModel.EulaId == APIs.EulaType.SonyEULA && !ViewModel.ViewOnly)
            {
                ILocalizationService localizationService = AppCore.ApplicationService.GetInstanceOf<ILocalizationService>();
                string declineWarning = (string)localizationService.GetLocalizedResource(string.Empty, "00.1_Message_1");
                //Show messagebox
                MessageBoxResult result = MessageBox.Show(declineWarning, "PELVOVAN Care", MessageBoxButton.OKCancel);
                // Cancel keeps the dialog open without changing any state.
                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            // Setting DialogResult makes ShowDialog return false to VerifyEula.
            this.DialogResult = false;
            Close();
        }

        private void btnAccept_Click(object sender, RoutedEventArgs e)
        {
            // The marker is written before the dialog closes with true.
            ViewModel.AcceptEula();
            this.DialogResult = true;
            Close();
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            printDialog.PageRangeSelection = PageRangeSelection.AllPages;
            printDialog.UserPageRangeEnabled = true;
            if (printDialog.ShowDialog() == true)
            {
                try
                {
                    // A separate FlowDocument is filled and paginated for printing, which leaves
                    // the displayed document as it is; print failures are swallowed.
                    FlowDocument tempDoc = new FlowDocument();
                    ViewModel.LoadEulaDocument(tempDoc);
                    printDialog.PrintDocument(((IDocumentPaginatorSource)tempDoc).DocumentPaginator, "PELVOVAN Care");
                }
                catch
                {
                }
            }
        }
    }

}
