/*
 * Carries one integer sensor address, set at construction and still settable, to event handlers.
 */
namespace HydroLinkCore
{
    using System;

    public class HydroLinkMessageReceivedEventArgs : EventArgs
    {
        public int Address { get; set; }

        public HydroLinkMessageReceivedEventArgs(int sensorAddress)
        {
            this.Address = sensorAddress;
        }
    }
}
