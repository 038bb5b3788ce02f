// Stand-in for the B&R PVI library (BR.AN.PviServices): the PVI service, root of the object tree.
// It always connects (there is no PVI manager process behind it) and reports this assembly's versions.
using System.Reflection;

namespace BR.AN.PviServices
{
    public class Service : PviObject
    {
        public Service(string name)
            : base(null, name)
        {
        }

        /// <summary>
        /// Gives the product and file version of this stand-in assembly.
        /// </summary>
        public void GetAssemblyVersions(ref string productVersion, ref string fileVersion)
        {
            var assembly = typeof(Service).Assembly;
            var version = assembly.GetName().Version.ToString();
            productVersion = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? version;
            fileVersion = assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version ?? version;
        }
    }
}
