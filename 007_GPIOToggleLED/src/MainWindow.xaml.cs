using System;
using System.Windows;
using Windows.Devices.Gpio;

namespace GPIO_ToggleLED
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        private GpioPin myPin;
        /// <summary>
        /// The LED is active-low: it lights when this pin is driven Low.
        /// </summary>
        private const int GPIO_LED_PIN = 0;

        public MainWindow()
        {
            InitializeComponent();

            // Must follow InitializeComponent, since setup writes to txtStatus.
            GPIOSetUp();
        } // end constructor

        // configure LED pin for a Digital Output (Pin defaults HIGH = LED OFF)
        public void GPIOSetUp()
        {
            GpioController myController = GpioController.GetDefault();

            // GetDefault returns null on machines with no GPIO controller.
            if (myController == null)    // check for valid controller
            {
                txtStatus.Text = "GPIO controller NOT found";
                return;
            }

            // acquire GPIO pin object for LED
            try { myPin = myController.OpenPin(GPIO_LED_PIN); }
            catch (Exception e) { txtStatus.Text = "Error!: " + e.ToString(); }

            // Also reached when OpenPin threw, which leaves myPin null and replaces the exception
            // text with this message.
            if (myPin == null)   // check for valid gpio pin
            {
                txtStatus.Text = "GPIO " + GPIO_LED_PIN.ToString() + " not found";
                return;
            }

            // wrap in try/catch so can report any failures via exception message 
            try
            {
                // set GPIO for output
                myPin.SetDriveMode(GpioPinDriveMode.Output);


                // set GPIO pin HIGH (HIGH = OFF for LED)
                myPin.Write(GpioPinValue.High);


                // display GPIO setup complete message
                txtStatus.Text = "GPIO is ready";
            }
            catch (Exception e) { txtStatus.Text = "Error!: " + e.ToString(); }

        }// end GPIOSetUp


        // Toggle the GPIO output LED state when btnToggle_Click clicked
        private void btnToggle_Click(object sender, RoutedEventArgs e)
        {
            // myPin stays null when the controller or pin was not found, so clicks do nothing
            // instead of throwing.
            if (myPin == null)
            {
                return;
            }

            // toggle LED display with GPIO ON/Off when the Toggle button is clicked 
            if (myPin.Read() == GpioPinValue.High)
            {
                myPin.Write(GpioPinValue.Low);         // LOW = LED on
            }
            else
            {
                myPin.Write(GpioPinValue.High);       // HIGH = LED off
            }

        }  // end btnToggle_Click
    }
}
