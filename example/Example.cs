// Runs ComdConnClient's jobs in order against a device on PORT:
//   mono Example.exe PORT [ACTIVATIONCODE as 16 hex digits]
using System;
using CommUtility;
using SerialPortConnDll;

namespace Example
{
    public static class Program
    {
        // prints a step's result; every job returns 1 (or true) on success
        static int Step(string name, int result)
        {
            Console.WriteLine("{0}: {1}", name, result);
            if (result != 1)
                Console.WriteLine("{0} failed, stopping", name);
            // Maps the job's result to a process exit code, 0 on success and 1 otherwise, so Main
            // can return it directly and the callers below can test for non-zero.
            return result == 1 ? 0 : 1;
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: Example.exe PORT [ACTIVATIONCODE]");
                return 2;
            }
            byte[] activeCode = new byte[8];
            // Without a second argument a fixed 16-digit code is used. StrToHex packs the 16 hex
            // digits into the 8 bytes of activeCode.
            ConstHelper.StrToHex(args.Length > 1 ? args[1] : "0123456789ABCDEF", ref activeCode, 16);

            ComdConnClient client = new ComdConnClient(args[0], ConstParams.DEVICE_DEFAULT_RATE);
            // OpenCOMPort returns a bool, so it is mapped to 1 or 0 to pass through Step like the
            // int-returning jobs.
            if (Step("OpenCOMPort", client.OpenCOMPort() ? 1 : 0) != 0)
                return 1;

            byte[] machineCode = new byte[8];
            if (Step("StarCommunication", client.StarCommunication(ref machineCode)) != 0)
                return 1;
            Console.WriteLine("serial number: " + ConstHelper.ChangeByteToString(machineCode));

            // Because || short-circuits, LoginServer runs only after LoginTool has succeeded.
            if (Step("LoginTool", client.LoginTool()) != 0 || Step("LoginServer", client.LoginServer()) != 0)
                return 1;

            byte[] requestCode = new byte[8];
            byte[] seedKey = new byte[8];
            RequestCodeType codeType = RequestCodeType.MACHIFOURHEASER;
            // RequestCode overwrites codeType with the form it read, so the starting value only
            // fills the ref slot. The seedKey it fills is what WriteActiveCode takes below.
            if (Step("RequestCode", client.RequestCode(ref requestCode, ref seedKey, ref codeType)) != 0)
                return 1;
            Console.WriteLine("request code: {0} ({1})", ConstHelper.HexToString(requestCode), codeType);

            Console.WriteLine("activation code: " + ConstHelper.HexToString(activeCode));
            if (Step("WriteActiveCode", client.WriteActiveCode(activeCode, seedKey)) != 0)
                return 1;

            client.CloseCommunication();
            Console.WriteLine("CloseCommunication: done");
            // CloseCommunication returns nothing to check, so the exit code comes from closing the
            // port.
            return Step("CloseCOMPort", client.CloseCOMPort() ? 1 : 0);
        }
    }
}
