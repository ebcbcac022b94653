// Stand-in for Windows.Devices.Pwm (Windows device API); see Board.cs. Its fixed pin count and
// frequency range are those of the NXP PCA9685, a 16-channel PWM chip: a 25 MHz clock over 4096
// steps with a prescale of 3 to 255 gives about 24 Hz to 1526 Hz.
using System;
using System.Threading.Tasks;

namespace Windows.Devices.Pwm
{
    public class PwmController
    {
        public int PinCount { get; } = 16;
        public double MinFrequency { get; } = 24;
        public double MaxFrequency { get; } = 1526;
        public double ActualFrequency { get; private set; }

        public static string GetDeviceSelector(string friendlyName)
        {
            return friendlyName;
        }

        public static Task<PwmController> FromIdAsync(string deviceId)
        {
            return Task.FromResult(new PwmController());
        }

        /// <summary>
        /// Keeps the frequency within the chip's range and returns the one set.
        /// </summary>
        public double SetDesiredFrequency(double desiredFrequency)
        {
            ActualFrequency = Math.Clamp(desiredFrequency, MinFrequency, MaxFrequency);
            return ActualFrequency;
        }

        public PwmPin OpenPin(int pinNumber)
        {
            return new PwmPin();
        }
    }

    /// <summary>
    /// The stand-in drives no output, so Start and Stop have nothing to switch.
    /// </summary>
    public class PwmPin
    {
        private double dutyCycle;

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void SetActiveDutyCyclePercentage(double dutyCyclePercentage)
        {
            dutyCycle = dutyCyclePercentage;
        }

        public double GetActiveDutyCyclePercentage()
        {
            return dutyCycle;
        }
    }
}
