#region "Namespaces"
using WelbeLio.APIs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using WelbeLio.Eula;
using WelbeLio.Recorder;
#endregion

namespace WelbeLio.Eula
{
    /// <summary>
    /// Interaction logic for SEULAPrompt.xaml
    /// </summary>
    public partial class SEULAPrompt : Window
    {
        private readonly IEula _eula;
        /// <summary>
        /// Sony EULA Result.
        /// </summary>
        public EULAResult Result { get; set; }

        /// <summary>
        /// Initializes the Sony EULA prompt.
        /// </summary>
        public SEULAPrompt()
        {
            this.InitializeComponent();
            _eula = new EulaBL();
            this.Result = EULAResult.none;
        }

        private void MyHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            EulaViewModel eulaViewModel = new EulaViewModel(EulaType.SonyEULA, true);
            eulaViewModel.VerifyEula(false);
        }

        /// <summary>
        /// Button1 Decline Click Event.
        /// </summary>
        /// <param name="sender">The object on which the method was called.</param>
        /// <param name="e">The event data.</param>
        private void Button1_Decline_Click(object sender, RoutedEventArgs e)
        {
            _eula.SetSEulaState(EULAStateFlag.NoAccepted);
            this.Result = EULAResult.NotAccepted;
            RecordEULAResult(EULAResult.NotAccepted);
            Close();
        }

        /// <summary>
        /// Button2 Accept Click Event.
        /// </summary>
        /// <param name="sender">The object on which the method was called.</param>
        /// <param name="e">The event data.</param>
        private void Button2_Accept_Click(object sender, RoutedEventArgs e)
        {
            _eula.SetSEulaState(EULAStateFlag.Accepted);
            this.Result = EULAResult.Accepted;
            RecordEULAResult(EULAResult.Accepted);
            Close();
        }

        /// <summary>
        /// Window Closed Event.
        /// </summary>
        /// <param name="sender">The object on which the method was called.</param>
        /// <param name="e">The event data.</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (this.Result == EULAResult.none)
            {
                _eula.SetSEulaState(EULAStateFlag.Closed);
                this.Result = EULAResult.Closed;
                RecordEULAResult(EULAResult.Closed);
            }
        }

        private void RecordEULAResult(EULAResult result)
        {
            string eulaResult = string.Empty;
          
            if (result == EULAResult.Accepted)
            {
                eulaResult = "Accepted";
            }
            else if (result == EULAResult.NotAccepted)
            {
                eulaResult = "Not Accepted";
            }
            else if (result == EULAResult.Closed)
            {
                eulaResult = "Closed";
            }

            if (!string.IsNullOrEmpty(eulaResult))
            {
                PELVOVANImprovement.Initialize("PELVOVAN Care");
                string[] eventArgs = new string[] { "8.4.5", "EULAState", eulaResult };
                PELVOVANImprovement.SubmitEventAsync("PELVOVAN Care", eventArgs.Length, eventArgs);
                PELVOVANImprovement.Finalize("PELVOVAN Care", 500);
            }
        }
    }
}
