/*
 * Checks CommunicationPort against one module object that xUnit's class fixture builds once and
 * hands to every test in the class. The tests cover a status request written and its reply read
 * back, a read that times out when nothing answers, an open refused for a display name, and the
 * conversion from a port's display name to the name it opens with. The first test also checks that
 * Dispose leaves the port closed and marks it disposed.
 */
using System;
using System.IO.Ports;
using JaltaNex;
using QuaretiaUSBCOM;
using Xunit;

namespace GTOMP.Tests
{
    public class CommunicationPortTests : IClassFixture<StandInModule>
    {
        readonly StandInModule module;

        public CommunicationPortTests(StandInModule module)
        {
            this.module = module;
        }

        [Fact]
        public void DisplayStatusSendReadsTheTypeFromTheModule()
        {
            var gt = new GTModule("GT800X480A-C903PA", 0);
            var com = new CommunicationPort(module.PortName, 38400, Parity.None);
            try
            {
                com.Open();
                Assert.True(com.IsOpen);
                // With a 2000 ms limit, a module that never replies makes ReadByte throw instead
                // of blocking the test.
                com.ReadTimeout = 2000;
                Assert.True(com.Write(gt.DisplayStatusSend(0x30, out int length), 0, length));
                // The first three reply bytes are skipped; the next 15 are read one at a time as
                // characters and compared with the model name passed in, without its last two
                // characters.
                for (int n = 0; n < 3; n++) com.ReadByte();
                string type = "";
                for (int n = 0; n < 15; n++) type += (char)com.ReadByte();
                Assert.Equal("GT800X480A-C903", type);
            }
            finally
            {
                com.Dispose();
            }
            Assert.True(com.disposed);
            Assert.False(com.IsOpen);
        }

        [Fact]
        public void ReadByteThrowsWhenTheModuleDoesNotAnswer()
        {
            using (var com = new CommunicationPort(module.PortName, 38400, Parity.None))
            {
                com.Open();
                // Bytes still buffered, such as a reply another test on the shared module left
                // unread, are flushed first; otherwise they could satisfy the read and no timeout
                // would occur.
                com.flashReceivBuffer();
                com.ReadTimeout = 50;
                Assert.Throws<TimeoutException>(() => com.ReadByte());
            }
        }

        [Fact]
        public void OpenThrowsOnANameThatIsNoPort()
        {
            using (var com = new CommunicationPort("USB Serial Device (COM7)", 38400, Parity.None))
            {
                Assert.ThrowsAny<Exception>(() => com.Open());
                Assert.False(com.IsOpen);
            }
        }

        [Fact]
        public void ComPortNumber()
        {
            var com = new CommunicationPort("", 38400, Parity.None);
            // Only the part inside the parentheses is kept; a device path without parentheses and
            // the empty string come back as given.
            Assert.Equal("COM7", com.comPortNumber("USB Serial Device (COM7)"));
            Assert.Equal("/dev/ttyUSB7", com.comPortNumber("/dev/ttyUSB7"));
            Assert.Equal("", com.comPortNumber(""));
        }
    }
}
