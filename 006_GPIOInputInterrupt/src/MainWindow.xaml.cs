/*
 * Opens two GPIO pins on the default controller, drives one as an output that starts high, and
 * watches the other as an input whose rising edges toggle the output. A change counter tracks
 * rising edges on the input, while a change reader records falling edges on the output pin. Setup
 * runs once from the constructor and reports progress or errors in txtStatus. Two button handlers
 * then show either the counter's total or the reader's records, and both do nothing if setup never
 * created those objects.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Windows.Devices.Spi;
using Windows.Devices.I2c;
using Windows.Devices.Gpio;

namespace GPIO_InputInterrupt
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        #region GPIO pins declarations
        private GpioPin myLedPin = null;
        private const int GPIO_LED_PIN = 0;
        private GpioPin myInterrupt = null;
        private const int GPIO_INT_PIN = 1;
        #endregion GPIO pins declarations
        #region Private Class variables

        private GpioChangeCounter myCounter = null;
        private GpioChangeReader myReader = null;
        #endregion Private Class variables
        

        public MainWindow()
        {
            InitializeComponent();
            // Setup writes to txtStatus, so it has to run after InitializeComponent has built the
            // controls.
            this.GPIOSetUp();
        }

        public void GPIOSetUp()
        {
            var controller = GpioController.GetDefault();

            if (null == controller)
            {
                this.txtStatus.Text = "GPIO controller NOT found";
                return;
            }

            try
            {
                myLedPin = controller.OpenPin(GPIO_LED_PIN);
                myInterrupt = controller.OpenPin(GPIO_INT_PIN);
                myCounter = new GpioChangeCounter(myInterrupt);
                myCounter.Polarity = GpioChangePolarity.Rising;
                myReader = new GpioChangeReader(myLedPin);
                myReader.Polarity = GpioChangePolarity.Falling;
                
            }
            catch (Exception ex)
            {
                this.txtStatus.Text = "Error!: " + ex.ToString();
            }
            // If OpenPin threw, that pin field is still null, so these checks end setup and
            // replace the exception text with a not-found message.
            if (null == myLedPin)
            {
                this.txtStatus.Text = "GPIO " + GPIO_LED_PIN.ToString() + " not found";
                return;
            }
            if (null == myInterrupt)
            {
                this.txtStatus.Text = "GPIO " + GPIO_INT_PIN.ToString() + " not found";
                return;
            }

            try
            {
                myLedPin.SetDriveMode(GpioPinDriveMode.Output);
                myLedPin.Write(GpioPinValue.High);
                myInterrupt.SetDriveMode(GpioPinDriveMode.Input);
                myInterrupt.ValueChanged += MyInterrupt_ValueChanged;
                myCounter.Start();
                myReader.Start();
                this.txtStatus.Text = "GPIO is ready";
            }
            catch(Exception ex)
            {
                this.txtStatus.Text = "Error!: " + ex.ToString();
            }   
        }

        /// <summary>
        /// Only rising edges act, and falling edges are ignored. The LED is toggled by reading its
        /// current level: starting high, the first rising edge writes low and the second writes
        /// high again.
        /// </summary>
        private void MyInterrupt_ValueChanged(GpioPin sender, GpioPinValueChangedEventArgs args)
        {
            if (GpioPinEdge.RisingEdge == args.Edge)
            {
                if (this.myLedPin.Read() == GpioPinValue.High)
                {
                    this.myLedPin.Write(GpioPinValue.Low);
                }
                else
                {
                    this.myLedPin.Write(GpioPinValue.High);
                }
            }


        }
        private void btnGetCount_Click(object sender, RoutedEventArgs e)
        {
            if (null == this.myCounter)
            {
                return;
            }
            // Read returns one snapshot holding the number of counted rising edges together with a
            // relative time.
            var count = this.myCounter.Read();
            this.txtStatus.Text = "Interrupt Count: " + count.Count.ToString()
                + " Relative time:  " + count.RelativeTime.ToString();
        }

        private void btnReadData_Click(object sender, RoutedEventArgs e)
        {
            if (null == this.myReader)
            {
                return;
            }
            var change = this.myReader.GetAllItems();
            // The status text is cleared first, so each press lists only the records returned by
            // this call.
            this.txtStatus.Text = "";
            foreach (GpioChangeRecord record in change)
            {
                this.txtStatus.Text += "Time: " + record.RelativeTime.ToString() + " Edge Type: " + record.Edge.ToString() + "\n";
            }
                
        }
    }
}
