/*
 * Unit tests of shared property and collection helpers: dynamic properties and their change
 * callbacks, the keyed list, the observable dictionary's XML round trip and removal during a walk
 * of its keys, a cutout item's cancellable property-changing event, and the debouncer. The dynamic
 * property test uses the process-wide Extender.Global, so it uses a fresh owner object to keep its
 * registrations apart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Collections;
using Soldetia.Shared.Common.Collections.KeyedList;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.WPF.Lib;
using Xunit;
using Assert = Xunit.Assert;

namespace Soldetia.Tests.Common
{
    public class CommonPropertiesAndCollectionsTests
    {
        [Fact]
        public void DynamicPropertyNotifiesEveryWriteWhenAskedAndChecksTypes()
        {
            var owner = new object();
            var property = new DynamicProperty<object, short>("Steps", 0);
            var calls = 0;
            // The final true makes the second Set(owner, 2) count, even though it writes the same
            // value.
            Extender.Global.RegisterOnChanged<object, short>(owner, property, (o, a) => calls++, true);
            // A callback for another value type does not apply to the property.
            Extender.Global.RegisterOnChanged<object, int>(owner, property, (o, a) => calls += 100, true);

            property.Set(owner, 2);
            property.Set(owner, 2);
            // One call on registration, one per write.
            Assert.Equal(3, calls);

            // A boxed int is not a short.
            Assert.Throws<InvalidCastException>(() => Extender.Global.SetProperty<object, object>(owner, property, 3));
            Assert.Equal(2, property.Get(owner));
        }

        [Fact]
        public void KeyedListLooksUpAndReplacesByKey()
        {
            var list = new KeyedList<int, OutputMessage>();
            var changes = 0;
            list.CollectionChanged += (s, e) => changes++;
            list.Add(new OutputMessage(4, "a"));
            list.Add(new OutputMessage(9, "b"));
            // Adding key 4 again replaces that entry in place, so the list keeps two items with
            // "c" first.
            list.Add(new OutputMessage(4, "c"));

            Assert.Equal(2, list.Count);
            Assert.True(list.TryGetValue(4, out var found));
            Assert.Equal("c", found.Message);
            Assert.Equal(new[] { "c", "b" }, list.Select(k => k.Message));

            Assert.True(list.Remove(4));
            Assert.False(list.Contains(4));
            Assert.False(list.Remove(4));
            // A bound list hears of every add, replace and remove, not of a key that was absent.
            Assert.Equal(4, changes);
        }

        [Fact]
        public void ObservableDictionaryRoundTripsThroughXml()
        {
            // "<&>" checks that markup characters are escaped on the way out and restored on the
            // way in.
            var source = new ObservableDictionary<PasswordSelType, string> { { PasswordSelType.PasswordStart, "1234" }, { PasswordSelType.PasswordOpCenter, "<&>" } };
            var target = new ObservableDictionary<PasswordSelType, string> { { PasswordSelType.PasswordStart, "" }, { PasswordSelType.PasswordSAPS, "keep" } };
            var resets = 0;
            target.CollectionChanged += (s, e) => resets++;

            // FromXml merges: keys in the XML overwrite, and keys absent from it stay, as
            // PasswordSAPS shows. The empty string changes nothing, so the single reset is the one
            // real load.
            target.FromXml(source.ToXml());
            target.FromXml("");

            Assert.Equal("1234", target[PasswordSelType.PasswordStart]);
            Assert.Equal("<&>", target[PasswordSelType.PasswordOpCenter]);
            Assert.Equal("keep", target[PasswordSelType.PasswordSAPS]);
            Assert.Equal(1, resets);
            // Text that is not XML throws, unlike the empty string, which is ignored.
            Assert.Throws<InvalidOperationException>(() => target.FromXml("no xml"));
        }

        [Fact]
        public void ObservableDictionaryEntriesCanBeRemovedWhileItsKeysAreWalked()
        {
            // As the diagnose viewer does when it is left: it removes each panel that lets it go.
            var panels = new ObservableDictionary<PasswordSelType, string> { { PasswordSelType.PasswordStart, "a" }, { PasswordSelType.PasswordOpCenter, "b" } };

            // Removing inside this loop would throw for a Dictionary's live key collection, so the
            // test passes only if Keys is a copy or tolerates changes.
            foreach (var key in panels.Keys)
            {
                panels.Remove(key);
            }

            Assert.Equal(0, panels.Count);
        }

        [Fact]
        public void SetExtendedLetsPropertyChangingHandlerVeto()
        {
            var cutout = new ItemInfo(ItemInfoType.Position);
            var changed = new List<string>();
            cutout.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            cutout.PropertyChanging += (s, e) =>
                ((PropertyChangingExtendedEventArgs<double>)e).Cancel = ((PropertyChangingExtendedEventArgs<double>)e).NewValue < 0;

            cutout.Length = -1;
            cutout.Length = 2;

            Assert.Equal(2, cutout.Length);
            Assert.Equal(new[] { "Length" }, changed);
        }

        [Fact]
        public void DebouncerRunsOnceAfterTheLastInvoke()
        {
            var runs = 0;
            // Each Invoke restarts the 100 ms wait, so the three calls within 30 ms give one run
            // about 100 ms after the last call.
            var debouncer = new Debouncer(TimeSpan.FromMilliseconds(100), () => Interlocked.Increment(ref runs));

            debouncer.Invoke();
            debouncer.Invoke();
            Thread.Sleep(30);
            debouncer.Invoke();
            Assert.Equal(0, runs);
            // Polls up to 3 s for the first run, so a slow machine does not fail the test; the
            // extra 200 ms then shows that no second run follows.
            for (var waited = 0; runs == 0 && waited < 3000; waited += 50)
            {
                Thread.Sleep(50);
            }
            Thread.Sleep(200);

            Assert.Equal(1, runs);
            // Keeps the debouncer reachable until here, so it cannot be collected before its run
            // is counted.
            GC.KeepAlive(debouncer);
        }
    }
}
