using System;
using System.Threading.Tasks;
using CommUtility;
using SerialPortConnDll;
using Xunit;

namespace Tests
{
    public class ComdConnClientTests
    {
        [Theory]
        [InlineData("", 1)]
        [InlineData("--answer-write no", -1)]
        public void JobsRunInOrderAgainstTheStandIns(string options, int written)
        {
            using (DeviceStandIn device = new DeviceStandIn(options))
            {
                ComdConnClient client = new ComdConnClient(device.Port, ConstParams.DEVICE_DEFAULT_RATE);
                Assert.True(client.OpenCOMPort());

                byte[] machineCode = new byte[8];
                Assert.Equal(1, client.StarCommunication(ref machineCode));
                Assert.Equal("12345678", ConstHelper.ChangeByteToString(machineCode));
                Assert.Equal(1, client.LoginTool());
                Assert.Equal(1, client.LoginServer());

                byte[] requestCode = new byte[8];
                byte[] seedKey = new byte[8];
                RequestCodeType codeType = RequestCodeType.MACHTHREEHEADER;
                Assert.Equal(1, client.RequestCode(ref requestCode, ref seedKey, ref codeType));
                Assert.Equal(RequestCodeType.MACHIFOURHEASER, codeType);

                byte[] activeCode = { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };
                Assert.Equal(written, client.WriteActiveCode(activeCode, seedKey));
                Assert.Contains("recovered activation code: 1122334455667788", device.Output);

                client.CloseCommunication();
                Assert.True(client.CloseCOMPort());
            }
        }

        /// <summary>
        /// --split delays the second half of every reply by the given milliseconds. A 2025 ms gap
        /// must still be joined into one reply, while a 5000 ms gap must make StarCommunication
        /// give -1.
        /// </summary>
        [Theory]
        [InlineData("--split 2025", 1)]
        [InlineData("--split 5000", -1)]
        public void StarCommunicationJoinsAReplyInTwoPartsOrFails(string options, int expected)
        {
            using (DeviceStandIn device = new DeviceStandIn(options))
            {
                ComdConnClient client = new ComdConnClient(device.Port, ConstParams.DEVICE_DEFAULT_RATE);
                Assert.True(client.OpenCOMPort());
                byte[] machineCode = new byte[8];
                Assert.Equal(expected, client.StarCommunication(ref machineCode));
                client.CloseCOMPort();
            }
        }

        [Fact]
        public void LoginServerEndsBeforeLoginTool()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            {
                ComdConnClient client = new ComdConnClient(device.Port, ConstParams.DEVICE_DEFAULT_RATE);
                Assert.True(client.OpenCOMPort());
                byte[] machineCode = new byte[8];
                Assert.Equal(1, client.StarCommunication(ref machineCode));
                // Running the call in a task lets a hang fail the test after 30 seconds instead of
                // blocking the run. LoginTool is deliberately skipped here.
                Task<int> login = Task.Run(() => client.LoginServer());
                Assert.True(login.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(1, login.Result);
                client.CloseCOMPort();
            }
        }

        [Fact]
        public void PortThatDoesNotExistDoesNotOpen()
        {
            // A port that cannot be opened is reported as false rather than as an exception.
            Assert.False(new ComdConnClient("/dev/no-such-port", ConstParams.DEVICE_DEFAULT_RATE).OpenCOMPort());
        }
    }

    public class RequestCodeRuleTests
    {
        [Theory]
        [InlineData("--form partial", 1)]
        [InlineData("--count 11", 4)]
        [InlineData("--date 2099-01-01", 5)]
        [InlineData("--code-serial 87654321", 2)]
        public void RequestCodeReadsTheFormAndRefusesBadCodes(string options, int expected)
        {
            using (DeviceStandIn device = new DeviceStandIn(options))
            {
                ComdConnClient client = new ComdConnClient(device.Port, ConstParams.DEVICE_DEFAULT_RATE);
                Assert.True(client.OpenCOMPort());
                byte[] machineCode = new byte[8];
                Assert.Equal(1, client.StarCommunication(ref machineCode));
                Assert.Equal(1, client.LoginTool());
                Assert.Equal(1, client.LoginServer());

                byte[] requestCode = new byte[8];
                byte[] seedKey = new byte[8];
                RequestCodeType codeType = RequestCodeType.MACHIFOURHEASER;
                Assert.Equal(expected, client.RequestCode(ref requestCode, ref seedKey, ref codeType));
                if (expected == 1)
                    Assert.Equal(RequestCodeType.MACHTHREEHEADER, codeType);
                client.CloseCOMPort();
            }
        }
    }
}
