/*
 * Creates the pressure sensor on a worker thread so the window opens without waiting. When setup
 * finishes, it posts the sensor's status to the UI. The button shows pressure in kPa and inHg only
 * after the sensor exists and reports ready.
 */
using System.Windows;
using System.Windows.Controls;

// For the sensor project
using Ixnorel.MPL115A1;
using System.Threading;


namespace SPIPressure2
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Stays null until the setup thread assigns it.
        /// </summary>
        private MPL115A1 myPressureSensor;

        public MainWindow()
        {
            InitializeComponent();


            Thread t = new Thread(new ThreadStart(PressureSensorSetup));
            t.Start();

        }

        private void PressureSensorSetup()
        {

            myPressureSensor = new MPL115A1("SPI2", 8000000, 0, false);

            Thread.Sleep(1000);
            if (myPressureSensor.MPL115A1Status())
            {
                // Text boxes belong to the UI thread, so the worker thread must marshal the update
                // through the dispatcher.
                App.Current.Dispatcher.Invoke(() => txtStatus.Text = "Preasure Sensor is Ready");
            }
            else
            {
                App.Current.Dispatcher.Invoke(() => txtStatus.Text = "Preasure Sensor is NOT Ready: " + myPressureSensor.connectionError);
            }

        }

        private void btnGetPressure_Click(object sender, RoutedEventArgs e)
        {
            // The null check covers clicks that come before the setup thread has created the
            // sensor.
            if (myPressureSensor != null && myPressureSensor.MPL115A1Status())
            {
                txtPressure.Text = myPressureSensor.ReadPressure_kPa().ToString();
                txtPressureinHg.Text = myPressureSensor.ReadPressure_inHg().ToString();
            }
        }
    }
}
