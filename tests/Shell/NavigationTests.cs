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

        private static NavigationHistory Visited(params string[] names)
        {
            var history = new NavigationHistory();
            foreach (var name in names)
                history.Visit(name);
            return history;
        }

        [Fact]
        public void BackAndForwardWalkTheVisitsAndANewVisitDropsThePagesAhead()
        {
            var history = Visited("Main", "Param", "Service");
            history.Back();
            history.Back();
            Assert.Equal("Main", history.Current);
            Assert.False(history.CanGoBack);
            history.Forward();
            Assert.Equal("Param", history.Current);

            history.Visit("Backup");
            Assert.False(history.CanGoForward);
            history.Back();
            Assert.Equal("Param", history.Current);
        }

        [Fact]
        public void VisitingTheShownPageAgainAddsNoStep()
        {
            var history = Visited("Main", "Main");
            Assert.False(history.CanGoBack);
        }

        [Fact]
        public void UntrackedVisitsAreSkippedAndABatchIsOneStep()
        {
            var history = Visited("Main");
            using (history.PreventTracking())
                history.Visit("Language");
            history.Visit("Param");
            history.Back();
            Assert.Equal("Main", history.Current);

            using (history.Batch())
            {
                history.Visit("Service");
                history.Visit("Backup");
            }
            history.Back();
            Assert.Equal("Main", history.Current);
        }

        [Fact]
        public void EachPageRequestCreatesANewPage()
        {
            var navigation = new NavigationService();
            navigation.Initialize(null, new[] { new DirectorySearchCondition(AppDomain.CurrentDomain.BaseDirectory, "Soldetia.Tests.dll") });

            Assert.Contains("ShellTestPage", navigation.GetAllPageNames());
            var first = navigation.GetPageByName("ShellTestPage");
            Assert.IsType<TestPage>(first);
            Assert.NotSame(first, navigation.GetPageByName("ShellTestPage"));
            Assert.Null(navigation.GetPageByName("NoSuchPage"));
        }
    }
}
