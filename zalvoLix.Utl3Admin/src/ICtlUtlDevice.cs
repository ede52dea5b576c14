/*
 * Exposes a tab control's device and an event when it changes.
 */
using System;
using zalvoLix.Utl3Lib.UtlDevice;

namespace zalvoLix.Utl3Admin
{
    public interface ICtlUtlDevice
    {
        IUtlDevice UtlDevice { get; set; }
        event EventHandler<EventArgs> UtlDeviceChanged;
    }
}
