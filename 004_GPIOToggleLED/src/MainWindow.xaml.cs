/*
 * Pulses GPIO pin 14 once while the window is built: after the XAML components load, the pin is
 * set low, the constructing thread sleeps two seconds, then the pin goes high.
 */
using System.Device.Gpio;
using System.Windows;

namespace GPIO_ToggleLED
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            GPIOSetUp();
        }

        public void GPIOSetUp()
        {
            PinValue[] mode = { PinValue.Low, PinValue.High };

            GpioController controller = new GpioController();

            const int GPIO = 14;

            controller.OpenPin(GPIO, PinMode.Output);

            int current = 0;

            controller.Write(GPIO, mode[current]);
            System.Threading.Thread.Sleep(2000);
            // With current at 0, 1 - current gives 1, so the opposite entry, High, is written.
            controller.Write(GPIO, mode[1 - current]);
        }
    }
}
