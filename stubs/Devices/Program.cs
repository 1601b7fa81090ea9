// The device stand-ins' console program: dotnet run --project stubs/Devices -- <device> <port> [more]
// <device> is the name of a DeviceStandIn class in this project (any case); it prints what it receives and sends;
// lines typed at its input are changes made on the device itself (see each stand-in's Command).
using System;
using System.Linq;
using System.Threading;

namespace Devices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var types = typeof(Program).Assembly.GetTypes().Where(t => typeof(DeviceStandIn).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: <device> <port> [more, e.g. NanoleafPanel's mDNS port]   devices: " + string.Join(", ", types.Select(t => t.Name)));
                return 2;
            }
            var type = types.FirstOrDefault(t => string.Equals(t.Name, args[0], StringComparison.OrdinalIgnoreCase));
            if (type == null) { Console.Error.WriteLine("no such device: " + args[0]); return 2; }
            var device = (DeviceStandIn)Activator.CreateInstance(type);
            device.Log += line => Console.WriteLine(line);
            device.Start(int.Parse(args[1]), args.Skip(2).ToArray());
            Console.WriteLine("{0} listening on 127.0.0.1:{1}", type.Name, device.Port);
            string line;
            while ((line = Console.ReadLine()) != null)
                if (line.Trim().Length > 0) device.Command(line.Trim());
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
