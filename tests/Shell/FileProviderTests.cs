using System.IO;
using PC7000.Services;
using Xunit;

namespace Soldetia.Tests.Shell
{
    public class FileProviderTests
    {
        /// <summary>
        /// The pages ask for the folder of a provider that no plan has set yet (first start, no
        /// original folder) and take null as "none".
        /// </summary>
        [Fact]
        public void ProvidersNotYetSetNameNoFolder()
        {
            var file = new FileInfoProvider();
            Assert.Null(file.Directory);
            Assert.Null(new DirectoryInfoProvider().FullName);

            file.Init(Path.Combine(Path.GetTempPath(), "plan.txt"));
            Assert.Equal(Path.GetFullPath(Path.GetTempPath()).TrimEnd(Path.DirectorySeparatorChar), file.Directory.FullName);
        }
    }
}
