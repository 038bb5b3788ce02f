using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Collections;
using Soldetia.Shared.Common.Collections.KeyedList;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Ude;
using Xunit;
using Assert = Xunit.Assert;

namespace Soldetia.Tests.Common
{
    public enum Shape { Square, Circle, Line, Unknown }

    public abstract class Item
    {
        public string Name;
        public object Tag;
    }

    [FactoryLabel(Shape.Square)]
    [FactoryLabel(Shape.Line)]
    public class SquareItem : Item
    {
        public SquareItem() { }
        public SquareItem(string name, int size, object tag = null) { Name = name + size; Tag = tag; }
    }

    [FactoryLabel(Shape.Circle)]
    public class CircleItem : Item { }

    public class ItemFactory : Factory<Shape, Item>
    {
        public ItemFactory() { SearchAssemblies.Add(typeof(ItemFactory).Assembly); }
        public override Item Create(Shape label) { return CreateImplementation(label); }
        public override Item Create(Shape label, params object[] args) { return CreateImplementation(label, args); }
    }

    public class ItemTypeFactory : TypeFactory<int, Item>
    {
        public ItemTypeFactory() { Register<SquareItem>(1); Register<CircleItem>(2); }
        public void RegisterAgain() { Register<CircleItem>(1); }
    }

    public class Keyed : IKeyedItem<int>
    {
        public Keyed(int key, string text) { Key = key; Text = text; }
        public int Key { get; }
        public string Text { get; }
    }

    public class CommonPart2Tests
    {
        [Fact]
        public void FactoryCreatesLabelledClassWithMatchingConstructor()
        {
            var factory = new ItemFactory();

            Assert.IsType<CircleItem>(factory.Create(Shape.Circle));
            Assert.IsType<SquareItem>(factory.Create(Shape.Line));
            // A null argument fits a reference parameter; a missing one takes the default.
            Assert.Equal("a3", factory.Create(Shape.Square, "a", 3, null).Name);
            Assert.Equal("b4", factory.Create(Shape.Square, "b", 4).Name);
            Assert.Throws<MissingMethodException>(() => factory.Create(Shape.Square, 3, "a"));
        }

        [Fact]
        public void FactoryRejectsUnknownLabel()
        {
            Assert.Throws<ArgumentException>(() => new ItemFactory().Create(Shape.Unknown));
            Assert.Throws<ArgumentException>(() => new ItemTypeFactory().Create(3));
        }

        [Fact]
        public void TypeFactoryCreatesRegisteredTypeAndTakesEachKeyOnce()
        {
            var factory = new ItemTypeFactory();

            Assert.Equal("x7", Assert.IsType<SquareItem>(factory.Create(1, "x", 7)).Name);
            Assert.Throws<ArgumentException>(() => factory.RegisterAgain());
        }

        [Fact]
        public void DynamicPropertyChangeReachesCallbackWithOldAndNewValue()
        {
            var owner = new object();
            var property = new DynamicProperty<object, short>("Steps", 1);
            var calls = new List<string>();
            DynamicPropertyChangedCallback<object, short> callback = (o, a) => calls.Add(a.OldValue + ">" + a.NewValue);

            Assert.Equal(1, property.Get(owner));
            property.Set(owner, 3);
            // A late registration gets the current value at once.
            Extender.Global.RegisterOnChanged(owner, property, callback, false);
            property.Set(owner, 5);
            property.Set(owner, 5);
            Assert.Equal(5, (short)Extender.Global.GetProperty(owner, property));
            Assert.Equal(new[] { "3>3", "3>5" }, calls);

            Extender.Global.UnregisterOnChanged(owner, property, callback);
            property.Set(owner, 6);
            Assert.Equal(2, calls.Count);
        }

        [Fact]
        public void DynamicPropertyNotifiesEveryWriteWhenAskedAndChecksTypes()
        {
            var owner = new object();
            var property = new DynamicProperty<object, short>("Steps", 0);
            var calls = 0;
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
            var list = new KeyedList<int, Keyed>();
            var changes = 0;
            list.CollectionChanged += (s, e) => changes++;
            list.Add(new Keyed(4, "a"));
            list.Add(new Keyed(9, "b"));
            list.Add(new Keyed(4, "c"));

            Assert.Equal(2, list.Count);
            Assert.True(list.TryGetValue(4, out var found));
            Assert.Equal("c", found.Text);
            Assert.Equal(new[] { "c", "b" }, list.Select(k => k.Text));

            Assert.True(list.Remove(4));
            Assert.False(list.Contains(4));
            Assert.False(list.Remove(4));
            // A bound list hears of every add, replace and remove, not of a key that was absent.
            Assert.Equal(4, changes);
        }

        [Fact]
        public void ObservableDictionaryRoundTripsThroughXml()
        {
            var source = new ObservableDictionary<Shape, string> { { Shape.Square, "1234" }, { Shape.Circle, "<&>" } };
            var target = new ObservableDictionary<Shape, string> { { Shape.Square, "" }, { Shape.Line, "keep" } };
            var resets = 0;
            target.CollectionChanged += (s, e) => resets++;

            target.FromXml(source.ToXml());
            target.FromXml("");

            Assert.Equal("1234", target[Shape.Square]);
            Assert.Equal("<&>", target[Shape.Circle]);
            Assert.Equal("keep", target[Shape.Line]);
            Assert.Equal(1, resets);
            Assert.Throws<InvalidOperationException>(() => target.FromXml("no xml"));
        }

        [Fact]
        public void ObservableDictionaryEntriesCanBeRemovedWhileItsKeysAreWalked()
        {
            // As the diagnose viewer does when it is left: it removes each panel that lets it go.
            var panels = new ObservableDictionary<Shape, string> { { Shape.Square, "a" }, { Shape.Circle, "b" } };

            foreach (var key in panels.Keys)
            {
                panels.Remove(key);
            }

            Assert.Equal(0, panels.Count);
        }

        private class Owner : ISupportDoNotification
        {
            public readonly List<int> Offsets = new List<int>();
            public void DoNotification(ChangeSection changeSection) { Offsets.Add(changeSection.Section.Offset); }
        }

        [Fact]
        public void BitVectorExtNotifiesOnlyChangedSections()
        {
            var owner = new Owner();
            var callbacks = 0;
            var vector = new BitVectorExt(0);
            vector.AddSection(owner, () => callbacks++, 3, 2);
            vector.AddSection(owner, null, 1, 0);

            vector.SetValue(0x2);        // bit 1 belongs to no section
            vector.SetValue(0x2 | 0x8);  // bit 3 is the upper bit of the section at offset 2
            vector.SetValue(0x8 | 0x1);

            Assert.Equal(new[] { 2, 0 }, owner.Offsets);
            Assert.Equal(1, callbacks);
        }

        private class Cutout : ObservableObjectEx
        {
            private double _x;
            public double X { get { return _x; } set { SetExtended(() => X, ref _x, value); } }
        }

        [Fact]
        public void SetExtendedLetsPropertyChangingHandlerVeto()
        {
            var cutout = new Cutout();
            var changed = new List<string>();
            cutout.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            cutout.PropertyChanging += (s, e) =>
                ((PropertyChangingExtendedEventArgs<double>)e).Cancel = ((PropertyChangingExtendedEventArgs<double>)e).NewValue < 0;

            cutout.X = -1;
            cutout.X = 2;

            Assert.Equal(2, cutout.X);
            Assert.Equal(new[] { "X" }, changed);
        }

        [Fact]
        public void DebouncerRunsOnceAfterTheLastInvoke()
        {
            var runs = 0;
            var debouncer = new Debouncer(TimeSpan.FromMilliseconds(100), () => Interlocked.Increment(ref runs));

            debouncer.Invoke();
            debouncer.Invoke();
            Thread.Sleep(30);
            debouncer.Invoke();
            Assert.Equal(0, runs);
            for (var waited = 0; runs == 0 && waited < 3000; waited += 50)
            {
                Thread.Sleep(50);
            }
            Thread.Sleep(200);

            Assert.Equal(1, runs);
            GC.KeepAlive(debouncer);
        }

        [Fact]
        public void UDetectFindsUnicodeEncodings()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "Länge;Breite;Stück\r\nMöbelplatte;Größe\r\n", new UTF8Encoding(false));
                Assert.Equal(Encoding.UTF8.WebName, UDetect.DetectTextFileEncoding(file).WebName);

                File.WriteAllText(file, "Länge;Breite\r\n", Encoding.Unicode);
                Assert.Equal(Encoding.Unicode.WebName, UDetect.DetectTextFileEncoding(file).WebName);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
