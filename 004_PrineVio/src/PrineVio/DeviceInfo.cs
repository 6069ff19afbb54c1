using System;
using System.Collections;
using System.IO.Ports;

namespace PrineVio
{
    /// <summary>
    /// Lists the serial ports an instrument can be on: every port for a serial instrument, and
    /// the USB serial ports (virtual COM of a USB instrument) for a USB one.
    /// </summary>
    public class DeviceInfo
    {
        public ArrayList getSerialDevice(string deviceClass, string platformId, string productId)
        {
            ArrayList devices = new ArrayList();
            foreach (string port in SerialPort.GetPortNames())
                devices.Add(new deviceConnection(productId, port));
            return devices;
        }

        public ArrayList getUSBDevice(string deviceClass, string productId, bool singleInstrument)
        {
            ArrayList devices = new ArrayList();
            foreach (string port in SerialPort.GetPortNames())
                if (port.IndexOf("USB", StringComparison.OrdinalIgnoreCase) >= 0 || port.IndexOf("ACM", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    devices.Add(new deviceConnection(productId, port));
                    if (singleInstrument)
                        break;
                }
            return devices;
        }
    }
}
