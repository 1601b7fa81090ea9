// Stand-in for Crestron.SimplSharp.CrestronEnvironment: the processor's program-status, system and Ethernet
// events (raised by the host), its platform and clock (this machine's).
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>
    /// Only the program-status event can fire here, through RaiseProgramStatus: a C# event is
    /// invoked only inside its class, and nothing here raises the system or Ethernet events, which
    /// a processor's firmware raises. DevicePlatform is fixed at Appliance and RuntimeEnvironment
    /// at SimplSharpPro, whereas a server-hosted processor reports Server and a SIMPL# library runs
    /// as SimplSharp.
    /// </summary>
    public enum eDevicePlatform { Appliance = 0, Server = 1 }
    public enum eRuntimeEnvironment { SimplSharp = 0, SimplSharpPro = 1 }
    public enum eProgramStatusEventType { Stopping = 0, Paused = 1, Resumed = 2 }
    public enum eSystemEventType
    {
        DiskInserted = 0, DiskRemoved = 1, Rebooting = 2, BindStatusChanged, DeviceInitialized, DeviceOnline, HDCPState,
        ProjectDownload, ServiceStateChange, SleepStatus, SymbolListChanged
    }
    public enum eEthernetEventType { LinkDown = 0, LinkUp = 1 }

    public class EthernetEventArgs : EventArgs
    {
        public EthernetEventArgs(eEthernetEventType type, short adapter) { EthernetEventType = type; EthernetAdapter = adapter; }
        public eEthernetEventType EthernetEventType { get; private set; }
        public short EthernetAdapter { get; private set; }
    }

    public delegate void ProgramStatusEventHandler(eProgramStatusEventType programEventType);
    public delegate void SystemEventHandler(eSystemEventType systemEventType);
    public delegate void EthernetEventHandler(EthernetEventArgs ethernetEventArgs);

    public class OSVersionInfo
    {
        public string Firmware { get { return Environment.OSVersion.VersionString; } }
    }

    public class SystemInformation
    {
        /// <summary>This machine's id (CRESTRON_SERIAL, else /etc/machine-id): never made up.</summary>
        public string SerialNumber
        {
            get
            {
                var s = Environment.GetEnvironmentVariable("CRESTRON_SERIAL");
                if (!string.IsNullOrEmpty(s)) return s;
                try { return System.IO.File.ReadAllText("/etc/machine-id").Trim(); } catch { return ""; }
            }
        }
    }

    public class TimeZoneInformation
    {
        /// <summary>Offset from UTC in minutes.</summary>
        public int NumericOffset { get { return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes; } }
        public bool InDayLightSavings { get { return TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now); } }
    }

    public static class CrestronEnvironment
    {
        public static event ProgramStatusEventHandler ProgramStatusEventHandler;
        public static event SystemEventHandler SystemEventHandler;
        public static event EthernetEventHandler EthernetEventHandler;

        public static eDevicePlatform DevicePlatform { get { return eDevicePlatform.Appliance; } }
        public static eRuntimeEnvironment RuntimeEnvironment { get { return eRuntimeEnvironment.SimplSharpPro; } }
        public static OSVersionInfo OSVersion { get; } = new OSVersionInfo();
        public static SystemInformation SystemInfo { get; } = new SystemInformation();
        public static int TickCount { get { return Environment.TickCount; } }

        public static DateTime GetLocalTime() { return DateTime.Now; }
        public static TimeZoneInformation GetTimeZone() { return new TimeZoneInformation(); }
        public static void Sleep(int ms) { Thread.Sleep(ms); }
        public static void AllowOtherAppsToRun() { Thread.Yield(); }

        /// <summary>Host side: raises the program-status event.</summary>
        public static void RaiseProgramStatus(eProgramStatusEventType t) { ProgramStatusEventHandler?.Invoke(t); }
    }
}
