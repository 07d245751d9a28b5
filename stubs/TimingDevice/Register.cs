// Stands in for what Windows' device manager writes when the timing device's USB serial adapter is
// plugged in: HKLM\SYSTEM\CurrentControlSet\Enum\USB\<hardware key>\<instance>\Device Parameters
// with the value PortName ("COM4"). Form1.ComPortNames reads it from there; on Linux Mono keeps
// this registry in files (/etc/mono/registry as root). Without a port name it only makes sure the
// Enum key exists, which Form1's start needs even without a device.
// Usage: mono Register.exe [COMn [hardware key]]
using System;
using Microsoft.Win32;

class Register
{
    static void Main(string[] args)
    {
        RegistryKey en = Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Enum");
        if (args.Length > 0)
        {
            // Form1 never assigns VID, PID, VID1 and PID1, so ComPortNames looks for keys matching
            // "^VID_.PID_": "VID_" and "PID_" with one separator between them.
            string hardwareKey = args.Length > 1 ? args[1] : "VID_&PID_";
            RegistryKey dp = en.CreateSubKey("USB\\" + hardwareKey + "\\TimingDevice\\Device Parameters");
            dp.SetValue("PortName", args[0]);
            dp.Close();
            Console.WriteLine("registered " + args[0] + " under HKLM\\SYSTEM\\CurrentControlSet\\Enum\\USB\\" + hardwareKey);
        }
        en.Close();
    }
}
