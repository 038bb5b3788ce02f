// Stand-in for the Windows Installer's custom-action host, which runs the installer classes of a
// setup's custom-action assembly. Mono's installutil cannot do it: it leaves each installer's
// Context unset and passes no parameters, and Mono's InstallContext reads none from a command line.
//
// Usage: InstallerHost.exe [/name=value ...] <assembly>
// Every [RunInstaller(true)] installer in <assembly> gets a Context whose Parameters hold the
// /name=value pairs (e.g. /assemblypath=<the installed program>), then Install and Commit, or
// Rollback when Install throws.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;

namespace InstallerHost
{
    public static class InstallerHost
    {
        public static int Main(string[] args)
        {
            var assemblyPath = args.LastOrDefault(a => !IsSwitch(a));
            if (assemblyPath == null)
            {
                Console.WriteLine("Usage: InstallerHost [/name=value ...] <assembly>");
                return 1;
            }

            var context = new InstallContext();
            foreach (var arg in args.Where(IsSwitch))
            {
                var split = arg.IndexOf('=');
                context.Parameters[arg.Substring(1, split - 1).ToLowerInvariant()] = arg.Substring(split + 1);
            }

            var installers = Assembly.LoadFrom(assemblyPath).GetTypes()
                .Where(t => typeof(Installer).IsAssignableFrom(t)
                            && t.GetCustomAttributes(typeof(RunInstallerAttribute), false).Cast<RunInstallerAttribute>().Any(r => r.RunInstaller));
            foreach (var type in installers)
            {
                var installer = (Installer)Activator.CreateInstance(type);
                installer.Context = context;
                var state = new Hashtable();
                try
                {
                    Console.WriteLine("Install " + type.FullName);
                    installer.Install(state);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Install failed, rolling back: " + ex.Message);
                    installer.Rollback(state);
                    return 1;
                }
                installer.Commit(state);
                Console.WriteLine("Committed " + type.FullName);
            }
            return 0;
        }

        private static bool IsSwitch(string arg) => arg.StartsWith("/") && arg.Contains("=");
    }
}
