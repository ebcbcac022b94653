using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;


using Ixnorel.SHTC3;

namespace I2CHumiditySensor
{
    using System.Windows.Threading;

    public partial class MainWindow : Window
    {

        private SHTC3 mySHTC3;

        public MainWindow()
        {
            InitializeComponent();
            // Create a new thread for the humidity sensor setup
            Thread humiditySensorThread = new Thread(HumiditySensorSetup);
            // Sensor setup sleeps over a second, so it runs off the UI thread to keep the window
            // responsive.
            humiditySensorThread.Start();
        }

        private void HumiditySensorSetup()
        {
            // Initialize the SHTC3 sensor
            mySHTC3 = new SHTC3("I2C1", false);

            // Wait 1.1 sec. This gives the sensor time to taken measurements
            Thread.Sleep(1100);

            // Attempt to get status from sensor
            if (mySHTC3.HTU21DStatus() == true)
            {
                // Invoke is needed because this runs on the setup thread, and WPF controls may
                // only be touched from the UI thread that created them.
                Application.Current.Dispatcher.Invoke(() => txtStatus.Text = "Humidity Sensor is Ready");
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => txtStatus.Text = "Humidity Sensor is NOT Ready: " + mySHTC3.connectionError);
            }
        }

        private void btnGetData_Click(object sender, RoutedEventArgs e)
        {
            // Until the setup thread has assigned the sensor it is null, so a click that early
            // does nothing rather than throw.
            if (mySHTC3 != null && mySHTC3.HTU21DStatus() == true)
            {
                txtHumidity.Text = mySHTC3.ReadHumidity().ToString();
                txtTemp.Text = mySHTC3.ReadTempC().ToString();
            }
        }
    }
}
