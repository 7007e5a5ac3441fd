// The device program: starts the app on the phone (see PhoneStart for the options), prints the screen, then reads
// commands from standard input (tap <text or id>, type <field> <text>, draw <x,y>..., back, quit) and prints the
// screen after each.
// Lines starting with "* " are what the phone shows as it happens (dialogs, notifications, apps opened, crashes).
using System;

namespace DeviceProgram
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            PhoneStart start;
            try { start = PhoneStart.Parse(args); }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message + "\n" + PhoneStart.Usage);
                return 2;
            }
            Phone.Output += line => Console.WriteLine("* " + line);
            Phone.Start(start);
            Console.Write(Phone.Screen());
            for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
            {
                try
                {
                    if (!Phone.Command(line)) return 0;
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.Write(Phone.Screen());
            }
            return 0;
        }
    }
}
