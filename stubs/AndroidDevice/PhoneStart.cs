// How the device program starts the app: the device folder, the device's accounts and granted permissions, the
// launch (the launcher, or the deep link with a user name) and where the account authenticator signs in.
using System;
using System.Collections.Generic;

namespace DeviceProgram
{
    public sealed class PhoneStart
    {
        public const string Usage = "dotnet run --project stubs/AndroidDevice [-- options]\n"
            + "  --home <folder>                    the device folder (default: ANDROID_DEVICE_HOME or .device)\n"
            + "  --reset                            start with an empty device folder (a new phone)\n"
            + "  --account <name> <password>        a device account (type no.qualeria.account) added before the start\n"
            + "  --authenticator <name> <password>  an account the authenticator app adds when the app asks it for one\n"
            + "  --deep-link <user name>            start by the app's deep link (<app_data_scheme>://startup, USERNAME extra)\n"
            + "  --grant <permission>               a permission the user granted before (e.g. android.permission.CAMERA)\n"
            + "  --identity <url>                   the identity service the authenticator signs in at (default: the app's config)\n"
            + "  --reverse <device port>:<port>     the phone's 127.0.0.1:<device port> reaches this machine's <port> (adb reverse)\n"
            + "commands: tap <text or id> [#n], type <field> <text>, draw <x,y> <x,y>..., back, network <wifi|mobile|none>, notification <id>, screen, quit";

        /// <summary>The device folder; null keeps the device's (ANDROID_DEVICE_HOME or .device).</summary>
        public string Home { get; set; }
        public bool Reset { get; set; }
        public string AccountName { get; set; }
        public string AccountPassword { get; set; }
        /// <summary>False: the account is not on the device yet; the authenticator app adds it when the app asks for one.</summary>
        public bool AccountOnDevice { get; set; } = true;
        public string DeepLinkUser { get; set; }
        public List<string> Granted { get; } = new List<string>();
        /// <summary>The identity service the authenticator signs in at; null: the one in the app's own config.</summary>
        public Uri Identity { get; set; }
        /// <summary>Ports of the phone's loopback forwarded to ports of this machine.</summary>
        public Dictionary<int, int> Reverse { get; } = new Dictionary<int, int>();

        public static PhoneStart Parse(string[] args)
        {
            var start = new PhoneStart();
            for (var i = 0; i < args.Length; i++)
            {
                string Next() => ++i < args.Length ? args[i] : throw new ArgumentException(args[i - 1] + " needs a value");
                switch (args[i])
                {
                    case "--home": start.Home = Next(); break;
                    case "--reset": start.Reset = true; break;
                    case "--account":
                    case "--authenticator":
                        start.AccountOnDevice = args[i] == "--account";
                        start.AccountName = Next();
                        start.AccountPassword = Next();
                        break;
                    case "--deep-link": start.DeepLinkUser = Next(); break;
                    case "--grant": start.Granted.Add(Next()); break;
                    case "--identity": start.Identity = new Uri(Next()); break;
                    case "--reverse":
                        var ports = Next().Split(':');
                        start.Reverse[int.Parse(ports[0])] = int.Parse(ports[1]);
                        break;
                    default: throw new ArgumentException("Unknown option " + args[i]);
                }
            }
            return start;
        }
    }
}
