using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Soldetia.Shared.WPF.Lib.Helpers
{
    /// <summary>
    /// Version and build information of assemblies and of the installed .NET Framework.
    /// </summary>
    public static class VersionHelper
    {
        private const string NetFrameworkSubKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";

        // Lowest "Release" value of each .NET Framework 4.5+ version, newest first.
        private static readonly Tuple<int, string>[] NetFrameworkReleases =
        {
            Tuple.Create(533320, "4.8.1"),
            Tuple.Create(528040, "4.8"),
            Tuple.Create(461808, "4.7.2"),
            Tuple.Create(461308, "4.7.1"),
            Tuple.Create(460798, "4.7"),
            Tuple.Create(394802, "4.6.2"),
            Tuple.Create(394254, "4.6.1"),
            Tuple.Create(393295, "4.6"),
            Tuple.Create(379893, "4.5.2"),
            Tuple.Create(378675, "4.5.1"),
            Tuple.Create(378389, "4.5")
        };

        /// <summary>
        /// Product and file version of <paramref name="assembly"/>: read from its file's version
        /// resource, or, with <paramref name="fromFile"/> false, from its version attributes.
        /// Both fall back to the assembly version.
        /// </summary>
        public static void GetAssemblyVersions(Assembly assembly, ref string productVersion, ref string fileVersion, bool fromFile = true)
        {
            var assemblyVersion = assembly.GetName().Version?.ToString();

            if (fromFile && !assembly.IsDynamic && File.Exists(assembly.Location))
            {
                var info = FileVersionInfo.GetVersionInfo(assembly.Location);
                productVersion = info.ProductVersion ?? assemblyVersion;
                fileVersion = info.FileVersion ?? assemblyVersion;
                return;
            }

            productVersion = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? assemblyVersion;
            fileVersion = assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version ?? assemblyVersion;
        }

        /// <summary>
        /// The build time the linker wrote into the PE header of the file, in local time.
        /// </summary>
        public static DateTime GetLinkerTimestamp(string assemblyPath)
        {
            const int peHeaderOffset = 60;
            const int linkerTimestampOffset = 8;

            var buffer = new byte[2048];
            using (var stream = new FileStream(assemblyPath, FileMode.Open, FileAccess.Read))
            {
                stream.Read(buffer, 0, buffer.Length);
            }

            var peHeader = BitConverter.ToInt32(buffer, peHeaderOffset);
            var secondsSince1970 = BitConverter.ToUInt32(buffer, peHeader + linkerTimestampOffset);

            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(secondsSince1970).ToLocalTime();
        }

        /// <summary>
        /// The installed .NET Framework 4.5 or later, by its "Release" registry value.
        /// </summary>
        public static string Get45VersionFromRegistry()
        {
            using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(NetFrameworkSubKey))
            {
                var release = key?.GetValue("Release") as int?;
                if (release == null)
                {
                    return "No 4.5 or later version detected";
                }

                foreach (var entry in NetFrameworkReleases)
                {
                    if (release >= entry.Item1)
                    {
                        return entry.Item2;
                    }
                }

                return "No 4.5 or later version detected";
            }
        }
    }
}
