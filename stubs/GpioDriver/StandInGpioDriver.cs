// Stand-in for a GPIO chip driver (System.Device.Gpio's GpioDriver): a board without GPIO hardware.
// Every pin reads High, as the expansion board's pull-ups make its inputs, until a test drives it
// Low with SetInput. Compiled into tests/Tests.csproj.
using System;
using System.Collections.Generic;
using System.Device.Gpio;
using System.Threading;

namespace Stubs.Gpio
{
    public class StandInGpioDriver : GpioDriver
    {
        private readonly Dictionary<int, PinMode> modes = new Dictionary<int, PinMode>();
        private readonly Dictionary<int, PinValue> inputs = new Dictionary<int, PinValue>();

        /// <summary>Drives an input pin from outside, as the wiring would.</summary>
        public void SetInput(int pinNumber, PinValue value) => inputs[pinNumber] = value;

        protected override int PinCount => 54;

        protected override void OpenPin(int pinNumber) => modes[pinNumber] = PinMode.Input;

        protected override void ClosePin(int pinNumber) => modes.Remove(pinNumber);

        protected override void SetPinMode(int pinNumber, PinMode mode) => modes[pinNumber] = mode;

        protected override PinMode GetPinMode(int pinNumber) => modes[pinNumber];

        protected override bool IsPinModeSupported(int pinNumber, PinMode mode) => mode != PinMode.InputPullDown;

        protected override PinValue Read(int pinNumber) => inputs.TryGetValue(pinNumber, out PinValue value) ? value : PinValue.High;

        protected override void Write(int pinNumber, PinValue value) => inputs[pinNumber] = value;

        protected override WaitForEventResult WaitForEvent(int pinNumber, PinEventTypes eventTypes, CancellationToken cancellationToken)
            => throw new NotSupportedException();

        protected override void AddCallbackForPinValueChangedEvent(int pinNumber, PinEventTypes eventTypes, PinChangeEventHandler callback)
            => throw new NotSupportedException();

        protected override void RemoveCallbackForPinValueChangedEvent(int pinNumber, PinChangeEventHandler callback)
            => throw new NotSupportedException();
    }
}
