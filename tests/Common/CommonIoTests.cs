using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using FileAccess = Soldetia.Shared.Common.IO.FileAccess;
using Soldetia.Shared.Common.Registry;
using Soldetia.Shared.Interfaces.Composition;
using Xunit;

namespace Soldetia.Tests.Common
{
    public class TestSettings : IFileBase
    {
        public string Language { get; set; } = "de";
        public double Width { get; set; } = 3000;
        public void SetDefault() { }
    }

    public class TestSettingsFile : FileBase<TestSettings>
    {
        public TestSettingsFile()
        {
            FileName = "Settings.xml";
            FileType = "SettingsFile";
        }
    }

    public class TestSettingsFileHandler : FileHandler<TestSettingsFile, TestSettings>
    {
        public TestSettingsFileHandler(string dataPath)
        {
            ApplicationDataPath = dataPath;
            ApplicationFolderName = "Settings";
        }
    }

    /// <summary>Like the handlers that keep their own format: plain text in a folder chosen in InitializeFile.</summary>
    public class TextSettingsFileHandler : FileHandler<TestSettingsFile, TestSettings>
    {
        private readonly string _dataPath;

        public TextSettingsFileHandler(string dataPath)
        {
            _dataPath = dataPath;
            ApplicationFolderName = "Text";
        }

        protected override void InitializeFile()
        {
            ApplicationDataPath = _dataPath;
            base.InitializeFile();
        }

        protected override TestSettingsFile LoadInner()
        {
            var file = new TestSettingsFile();
            file.FileContent.Language = File.ReadAllText(FileInfo.FullName);
            return file;
        }

        protected override void SaveInner(TestSettingsFile file)
        {
            File.WriteAllText(FileInfo.FullName, file.FileContent.Language);
        }
    }

    public interface ITestService : IService
    {
        string Name { get; }
    }

    [Export(typeof(ITestService))]
    public class TestService : ITestService
    {
        public string Name => "exported";
    }

    public class TestServiceUser
    {
        [Import]
        public ITestService Service { get; set; }
    }

    [Collection("ApplicationServices")]
    public class CommonIoTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommonIoTests" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void SettingsFileSurvivesSaveAndLoad()
        {
            var file = new TestSettingsFile();
            file.FileContent.Language = "en";
            file.FileContent.Width = 2800.5;
            new TestSettingsFileHandler(_folder).Save(file);

            var loaded = new TestSettingsFileHandler(_folder).Load();

            Assert.True(File.Exists(Path.Combine(_folder, "Settings", "Settings.xml")));
            Assert.False(loaded.IsDefault);
            Assert.Equal("en", loaded.FileContent.Language);
            Assert.Equal(2800.5, loaded.FileContent.Width);
            Assert.Equal("SettingsFile", loaded.FileType);
        }

        [Fact]
        public void MissingFileGivesDefaultsAndLoadNewReportsIt()
        {
            var handler = new TestSettingsFileHandler(_folder);

            var old = handler.Load();
            var fresh = handler.LoadNew();

            Assert.True(old.IsDefault);
            Assert.False(old.NewFileNotFound);
            Assert.Equal("de", old.FileContent.Language);
            Assert.True(fresh.NewFileNotFound);
            Assert.False(File.Exists(handler.FileInfo.FullName));
        }

        [Fact]
        public void OverriddenInitializeLoadAndSaveAreUsed()
        {
            var file = new TestSettingsFile();
            file.FileContent.Language = "fr";
            new TextSettingsFileHandler(_folder).Save(file);

            var path = Path.Combine(_folder, "Text", "Settings.xml");
            Assert.Equal("fr", File.ReadAllText(path));
            Assert.Equal("fr", new TextSettingsFileHandler(_folder).Load().FileContent.Language);
        }

        [Fact]
        public void ApplicationServicesResolvesExportedService()
        {
            ApplicationServices.Initialize(new CompositionContainer(new TypeCatalog(typeof(TestService))));
            var user = new TestServiceUser();

            ApplicationServices.ComposeParts(user);

            Assert.Equal("exported", ApplicationServices.GetService<ITestService>().Name);
            Assert.Single(ApplicationServices.GetServices<ITestService>());
            Assert.Same(ApplicationServices.GetService<ITestService>(), user.Service);
            Assert.Null(ApplicationServices.GetService<IDisposable>());
        }

        [Fact]
        public void RegistryValueIsReadBackAfterWrite()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_folder, "registry"));
            var registry = new ModifyRegistry { SubKey = @"Software\CommonIoTests\" + Guid.NewGuid().ToString("N") };

            Assert.Null(registry.Read("Configuration"));
            Assert.True(registry.Write("Configuration", "<xml/>"));
            Assert.Equal("<xml/>", registry.Read("Configuration"));
        }

        [Fact]
        public void ConvertGoesToInchOnlyWhenAsked()
        {
            Assert.Equal(1.0, 25.4.Convert(2, true));
            Assert.Equal(25.4, 1.0.Convert(2, false));
        }

        [Fact]
        public void MoveFileIntoFolderKeepsName()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "working"));
            var source = Path.Combine(_folder, "plan.txt");
            File.WriteAllText(source, "plan");

            FileAccess.MoveFile(source, Path.Combine(_folder, "working"));

            Assert.False(File.Exists(source));
            Assert.Equal("plan", File.ReadAllText(Path.Combine(_folder, "working", "plan.txt")));
        }
    }
}
