/*
 * Command-line demo that writes a ServerConfig built from its arguments, or reads one back and
 * prints it, through ConfigManager. A trailing file argument picks the target file; without it the
 * parameterless overloads are used.
 */
using System;
using PRIRONOR.Framework.Configuration;

namespace ConfigDemo
{
    [ConfigSectionName("DemoSection")]
    [ConfigElementName("Server")]
    public class ServerConfig : AbstractConfigElement
    {
        [ConfigProperty]
        public string Host { get; set; }

        [ConfigProperty]
        public int Port { get; set; }
    }

    public class Program
    {
        public static int Main(string[] args)
        {
            // Write mode needs at least host and port; args[2] must be a whole number, since
            // int.Parse throws otherwise.
            if (args.Length >= 3 && args[0] == "write")
            {
                var config = new ServerConfig { Host = args[1], Port = int.Parse(args[2]) };
                if (args.Length > 3)
                {
                    ConfigManager.WriteConfig(args[3], config);
                }
                else
                {
                    ConfigManager.WriteConfig(config);
                }
                return 0;
            }
            if (args.Length >= 1 && args[0] == "read")
            {
                // Read mode takes an optional second argument as the file, mirroring the write
                // branch.
                var config = args.Length > 1 ? ConfigManager.ReadConfig<ServerConfig>(args[1]) : ConfigManager.ReadConfig<ServerConfig>();
                Console.WriteLine("Host = " + config.Host);
                Console.WriteLine("Port = " + config.Port);
                return 0;
            }
            // Any other argument shape, including none, ends here with exit code 1.
            Console.WriteLine("usage: ConfigDemo.exe write <host> <port> [file] | ConfigDemo.exe read [file]");
            return 1;
        }
    }
}
