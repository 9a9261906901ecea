// The hub's start: the Unity player's part. Settings: --data DIR (persistentDataPath), --wordpress URL (the
// vendor's site), --target-port N (the Protobuf sender's target); each may also come from CONTROLROOM_DATA,
// CONTROLROOM_WORDPRESS and CONTROLROOM_TARGET_PORT. Runs the frame loop until Ctrl+C.
using System;
using System.Threading;
using UnityEngine;

namespace Hub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var settings = new HubSettings();
            settings.DataPath = Environment.GetEnvironmentVariable("CONTROLROOM_DATA") ?? settings.DataPath;
            settings.WordPressUrl = Environment.GetEnvironmentVariable("CONTROLROOM_WORDPRESS") ?? settings.WordPressUrl;
            settings.TargetPort = int.Parse(Environment.GetEnvironmentVariable("CONTROLROOM_TARGET_PORT") ?? settings.TargetPort.ToString());
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data": settings.DataPath = args[i + 1]; break;
                    case "--wordpress": settings.WordPressUrl = args[i + 1]; break;
                    case "--target-port": settings.TargetPort = int.Parse(args[i + 1]); break;
                    default: throw new ArgumentException("unknown setting " + args[i]);
                }
            }

            using var stop = new CancellationTokenSource();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Cancel(); };
            HubScene.Start(settings);
            Player.Run(stop.Token);
            Player.Quit();
        }
    }
}
