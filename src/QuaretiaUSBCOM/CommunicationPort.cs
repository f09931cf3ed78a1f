/*
 * Wraps a SerialPort set to 8 data bits and one stop bit with the caller's baud rate and parity,
 * and resolves the port name once at construction. Open must come before reads and writes. Write
 * reports failure as false instead of throwing, ReadByte reports every missing byte as an
 * exception, and Dispose can be called repeatedly.
 */
using System;
using System.IO.Ports;
using System.Text.RegularExpressions;

namespace QuaretiaUSBCOM {
    internal class CommunicationPort : IDisposable {
        readonly SerialPort port;
        readonly string name;
        internal bool disposing = false;
        internal bool disposed = false;

        internal CommunicationPort(string portName, int baudRate, Parity parity) {
            port = new SerialPort();
            port.BaudRate = baudRate;
            port.Parity = parity;
            port.DataBits = 8;
            port.StopBits = StopBits.One;
            name = comPortNumber(portName);
        }

        //"USB Serial Device (COM7)" -> "COM7", "/dev/ttyUSB7" -> "/dev/ttyUSB7"
        internal string comPortNumber(string name) {
            if (string.IsNullOrEmpty(name)) { return ""; }
            // Only a COM name inside parentheses is extracted; any other non-empty name, such as a
            // device path, is kept with surrounding spaces trimmed.
            Match m = Regex.Match(name, @"\((COM\d+)\)");
            if (m.Success) { return m.Groups[1].Value; }
            return name.Trim();
        }

        internal string[] GetDeviceNames() {
            return SerialPort.GetPortNames() ?? new string[0];
        }

        internal string PortName { get { return name; } }
        /// <summary>
        /// Checks disposed first, so a disposed port is never queried.
        /// </summary>
        internal bool IsOpen { get { return !disposed && port.IsOpen; } }
        internal int ReadTimeout {
            get { return port.ReadTimeout; }
            set { port.ReadTimeout = value; }
        }

        internal void Open() {
            // The name is applied on every Open, so a port can be reopened after Close.
            port.PortName = name;
            port.Open();
        }

        internal void Close() {
            if (port.IsOpen) { port.Close(); }
        }

        internal bool Write(byte[] data, int offset, int count) {
            try {
                port.Write(data, offset, count);
                return true;
            } catch {
                return false;
            }
        }

        internal byte ReadByte() {
            int b = port.ReadByte();
            // End of stream (-1) becomes the same TimeoutException a read timeout throws, so
            // callers can stop reading on a single exception type.
            if (b < 0) { throw new TimeoutException(); }
            return (byte)b;
        }

        internal void flashReceivBuffer() {
            if (port.IsOpen) { port.DiscardInBuffer(); }
        }

        public void Dispose() {
            // The flags turn repeated or re-entrant calls into no-ops; errors from closing are
            // swallowed, and the port still counts as disposed.
            if (disposed || disposing) { return; }
            disposing = true;
            try {
                Close();
                port.Dispose();
            } catch {
            }
            disposed = true;
            disposing = false;
        }
    }
}
