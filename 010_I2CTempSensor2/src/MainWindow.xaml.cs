/*
 * Creates a TMP102 sensor object on a background thread and shows its readiness in txtStatus; the
 * read button then fills the Celsius and Fahrenheit boxes only once the sensor exists and reports
 * ready.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Ixnorel.TMP102;
using System.Threading;

namespace I2CTempSensor2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        TMP102 myTemp;

        public MainWindow()
        {
            InitializeComponent();

            // Setup runs off the UI thread so the window appears without waiting for the
            // two-second pause.
            Thread setupTempThread = new Thread(TempSetup);
            setupTempThread.Start();
        }

        void TempSetup()
        {
            myTemp = new TMP102("I2C1", false, 72);

            Thread.Sleep(2000);

            if (myTemp.TMP102Status() == true)
            {
                // Controls can only be changed on the UI thread, so the update goes through
                // Dispatcher.Invoke.
                this.Dispatcher.Invoke(() => txtStatus.Text = "Temp Sensor is Ready");
            }
            else
            {
                this.Dispatcher.Invoke(() => txtStatus.Text = "Temp Sensor is NOT Ready: " + myTemp.connectionError);

            }
        }

        private void btnReadTemp_Click(object sender, RoutedEventArgs e)
        {
            // myTemp stays null until TempSetup assigns it, so earlier clicks do nothing.
            if (myTemp != null && myTemp.TMP102Status() == true)
            {
               txtTempCReading.Text = myTemp.ReadTempC().ToString();
               txtTempFReading.Text = myTemp.ReadTempF().ToString();

            }
        }
    }
}
