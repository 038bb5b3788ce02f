/*
 * Checks the shell's navigation service: its back and forward history, and page lookup through
 * composition. TestPage is exported under a name and is found by scanning the test assembly's
 * folder.
 */
using System;
using System.ComponentModel.Composition;
using PC7000.Navigation;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Page;
using Xunit;

namespace Soldetia.Tests.Shell
{
    public class NavigationTests
    {
        /// <summary>
        /// The Name metadata is the name the tests request this page by.
        /// </summary>
        [Export(typeof(IPage)), ExportMetadata("Name", "ShellTestPage")]
        public class TestPage : IPage
        {
            public void AttachModel(object model)
            {
            }

            public bool CanChange()
            {
                return true;
            }
        }

        [Fact]
        public void BackAndNextWalkThePagesVisitedAndANewVisitDropsThePagesAhead()
        {
            // The calls the shell's main view model makes on a page change, Back and Next.
            var navigation = new NavigationService();
            // The repeated Main is recorded once: after two steps back from Service, nothing comes
            // before Main.
            foreach (var name in new[] { "Main", "Main", "Param", "Service" })
                navigation.CurrentPage = name;
            navigation.PrevPage();
            navigation.PrevPage();
            Assert.Equal("Main", navigation.CurrentPage);
            Assert.False(navigation.HasPrevPages());
            navigation.NextPage();
            Assert.Equal("Param", navigation.CurrentPage);

            // Visiting a new page while Service lies ahead drops Service, so Backup has no next
            // page.
            navigation.CurrentPage = "Backup";
            Assert.False(navigation.HasNextPages());
            navigation.PrevPage();
            Assert.Equal("Param", navigation.CurrentPage);
        }

        [Fact]
        public void EachPageRequestCreatesANewPage()
        {
            var navigation = new NavigationService();
            navigation.Initialize(null, new[] { new DirectorySearchCondition(AppDomain.CurrentDomain.BaseDirectory, "Soldetia.Tests.dll") });

            Assert.Contains("ShellTestPage", navigation.GetAllPageNames());
            var first = navigation.GetPageByName("ShellTestPage");
            Assert.IsType<TestPage>(first);
            // Each request returns a new instance, and an unknown name gives null.
            Assert.NotSame(first, navigation.GetPageByName("ShellTestPage"));
            Assert.Null(navigation.GetPageByName("NoSuchPage"));
        }
    }
}
