using System;
using System.Windows;
using System.Threading;
using Ixnorel.SparkFunSerLCD;

namespace UART_SerLCD2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private SparkFunSerLCD mySerLCD;

        /// <summary>
        /// Setup runs on its own thread so the wait never blocks the window.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Connect to LCD via UART1
            Thread t1 = new Thread(LCDSetup);
            t1.Start();
        }

        private void LCDSetup()
        {
            mySerLCD = new SparkFunSerLCD("UART1");
            // The two-second pause comes before the status check, so readiness is never read
            // straight after construction.
            Thread.Sleep(2000);

            if (mySerLCD.LCDstatus())
            {
                // LCDSetup runs on a worker thread, so the status box can only be set through the
                // UI dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(() => txtStatus.Text = "LCD is Ready"));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() => txtStatus.Text = "LCD  is Not ready: " + mySerLCD.connectionError));
            }

        }
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // The null check covers a click before the worker thread has assigned mySerLCD.
            if(mySerLCD != null && mySerLCD.LCDstatus())
            {
                //Clear previously data display on LCD
                mySerLCD.ClearLCD();

                //Turn the Block Cursor ON and Start Blinking
                mySerLCD.LCDBlinkOn();

                //Display the txtMessage.Text
                mySerLCD.LCDWriteString(txtMessage.Text);

                txtStatus.Text = "Message Sent to LCD";
            }
        }
    }
}
