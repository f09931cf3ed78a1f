/*
 * Terminal window on one serial port at 38400 baud with no parity: the port is open only while the
 * form is visible, Send writes the command box text, and a 100 ms timer drains whatever bytes have
 * arrived into the read box.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using QuaretiaUSBCOM;

namespace GTOMP
{
    public partial class Terminal : Form
    {
        private CommunicationPort cp;

        internal Terminal(string comName)
        {
            InitializeComponent();
            this.Text = "Terminal " + comName;
            cp = new CommunicationPort(comName, 38400, Parity.None);
        }

        // opened each time the dialog is shown, closed when it is hidden (CodeViewer shows it again)
        private void Terminal_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                // The timer stops before the port closes, so no tick reads from a closed port.
                timerRead.Stop();
                cp.Close();
                return;
            }
            try
            {
                cp.Open();
                // A 1 ms timeout lets each tick's read loop end almost at once when no bytes are
                // waiting.
                cp.ReadTimeout = 1;
                timerRead.Start();
            }
            catch
            {
                textBoxRead.AppendText("Fail to open " + cp.PortName + "\r\n");
            }
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            byte[] data = Encoding.Default.GetBytes(txtCMD.Text);
            // The text is sent as is, with no line ending added; a failed write is ignored.
            cp.Write(data, 0, data.Length);
        }

        private void timerRead_Tick(object sender, EventArgs e)
        {
            List<byte> received = new List<byte>();
            try
            {
                while (true)
                {
                    // The loop's only exit is the exception ReadByte throws once no byte arrives
                    // within the timeout.
                    received.Add(cp.ReadByte());
                }
            }
            catch
            {
                ;
            }
            if (received.Count > 0)
                textBoxRead.AppendText(Encoding.Default.GetString(received.ToArray()));
        }
    }
}
