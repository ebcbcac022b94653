// Stand-in for Windows.Devices.Gpio (Windows device API); see Board.cs. A pin holds the value
// last written to it, and a write that changes it raises ValueChanged, which the change counter
// and reader watch.
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace Windows.Devices.Gpio
{
    public enum GpioPinValue { Low, High }

    public enum GpioPinDriveMode { Input, Output }

    public enum GpioPinEdge { FallingEdge, RisingEdge }

    public enum GpioChangePolarity { Falling, Rising, Both }

    public class GpioController
    {
        public static GpioController GetDefault()
        {
            // A new controller on each call; the real GetDefault gives the one default controller,
            // or null on a board that has none.
            return new GpioController();
        }

        public GpioPin OpenPin(int pinNumber)
        {
            // pinNumber is ignored and each call gives a separate pin that starts Low, so two
            // opens of one number share no value or events.
            return new GpioPin();
        }
    }

    public class GpioPinValueChangedEventArgs
    {
        public GpioPinEdge Edge { get; }

        internal GpioPinValueChangedEventArgs(GpioPinEdge edge)
        {
            Edge = edge;
        }
    }

    public class GpioPin
    {
        private GpioPinValue value = GpioPinValue.Low;

        public event TypedEventHandler<GpioPin, GpioPinValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// The drive mode is ignored; Read and Write work the same in any mode.
        /// </summary>
        public void SetDriveMode(GpioPinDriveMode driveMode)
        {
        }

        public GpioPinValue Read()
        {
            return value;
        }

        public void Write(GpioPinValue newValue)
        {
            if (newValue != value)
            {
                value = newValue;
                GpioPinEdge edge = newValue == GpioPinValue.High ? GpioPinEdge.RisingEdge : GpioPinEdge.FallingEdge;
                ValueChanged?.Invoke(this, new GpioPinValueChangedEventArgs(edge));
            }
        }
    }

    public struct GpioChangeCount
    {
        public ulong Count;
        public TimeSpan RelativeTime;
    }

    public struct GpioChangeRecord
    {
        public TimeSpan RelativeTime;
        public GpioPinEdge Edge;
    }

    /// <summary>
    /// Counts the changes of its polarity on a pin since Start.
    /// </summary>
    public class GpioChangeCounter
    {
        private readonly GpioChangeReader changes;

        public GpioChangePolarity Polarity
        {
            get { return changes.Polarity; }
            set { changes.Polarity = value; }
        }

        public GpioChangeCounter(GpioPin pin)
        {
            changes = new GpioChangeReader(pin);
        }

        public void Start()
        {
            changes.Start();
        }

        public GpioChangeCount Read()
        {
            return new GpioChangeCount { Count = (ulong)changes.Records.Count, RelativeTime = GpioChangeReader.Now() };
        }
    }

    /// <summary>
    /// Records the changes of its polarity on a pin since Start, with the time since boot.
    /// </summary>
    public class GpioChangeReader
    {
        private readonly GpioPin pin;
        internal readonly List<GpioChangeRecord> Records = new();

        public GpioChangePolarity Polarity { get; set; }

        public GpioChangeReader(GpioPin pin)
        {
            this.pin = pin;
        }

        public void Start()
        {
            pin.ValueChanged += (sender, args) =>
            {
                bool rising = args.Edge == GpioPinEdge.RisingEdge;
                if (Polarity == GpioChangePolarity.Both || rising == (Polarity == GpioChangePolarity.Rising))
                {
                    Records.Add(new GpioChangeRecord { RelativeTime = Now(), Edge = args.Edge });
                }
            };
        }

        public IList<GpioChangeRecord> GetAllItems()
        {
            var items = new List<GpioChangeRecord>(Records);
            Records.Clear();
            return items;
        }

        internal static TimeSpan Now()
        {
            return TimeSpan.FromMilliseconds(Environment.TickCount64);
        }
    }
}
