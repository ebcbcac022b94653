/*
 * Drives one PWM output from a WPF window: on construction it finds the controller matching
 * "PWM3", opens its pin 0 and shows the controller's pin count and frequency range. The Start and
 * Stop buttons then run or halt that pin and display the duty cycle and frequency in effect.
 * Exceptions from each step are shown as text in the status box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Windows.Devices.Enumeration;
using Windows.Devices.Pwm;

namespace PWMMotor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        PwmController myPWMController;
        PwmPin myPWM;
        public MainWindow()
        {
            InitializeComponent();
            InitPWM();
        }

        public async void InitPWM()
        {
            try
            {
                string deviceSelector = PwmController.GetDeviceSelector("PWM3");

                var devices = await DeviceInformation.FindAllAsync(deviceSelector);
                // If no device matches, devices[0] throws and the catch below reports it.
                myPWMController = await PwmController.FromIdAsync(devices[0].Id);

                txtPinCount.Text = myPWMController.PinCount.ToString();
                txtMinFreq.Text = myPWMController.MinFrequency.ToString();
                txtMaxFreq.Text = myPWMController.MaxFrequency.ToString();

                myPWM = myPWMController.OpenPin(0); // 0 -Green- connector pin 12	GPIO18 	PWM0



            }
            catch (Exception ex)
            {
                txtStatus.Text = ex.ToString();
            }
        }
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                myPWM.Start();
                // The value is a fraction from 0 to 1, so 0.4 means the pin is high 40% of each
                // period.
                myPWM.SetActiveDutyCyclePercentage(0.4);




                // The frequency belongs to the controller and is shared by its pins.
                // ActualFrequency reports the rate the hardware settled on, which may differ from
                // 30.
                myPWMController.SetDesiredFrequency(30);

                txtDutyCycle.Text = myPWM.GetActiveDutyCyclePercentage().ToString();
                txtFreq.Text = myPWMController.ActualFrequency.ToString();

            }

            catch (Exception ex)
            { txtStatus.Text = ex.ToString(); }
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                myPWM.Stop();
                // Only the labels are reset here, and the controller keeps its frequency setting.
                txtDutyCycle.Text = "0";
                txtFreq.Text = "0";
            }
            catch (Exception ex)
            {
                txtStatus.Text = ex.ToString();
            }
        }
    }
}
