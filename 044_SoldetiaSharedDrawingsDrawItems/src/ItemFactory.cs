/*
 * Single factory that builds a FrameworkElement for an ItemType, searching the assembly that holds
 * Ruler. Both Create overloads pass straight to the base CreateImplementation.
 */
using System.Windows;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Drawings.DrawItems.Items;

namespace Soldetia.Shared.Drawings.DrawItems
{
    public class ItemFactory : Factory<ItemType, FrameworkElement>
    {
        private ItemFactory()
        {
            this.SearchAssemblies.Add(typeof(Ruler).Assembly);
        }

        public static ItemFactory Instance
        {
            get { return instance; }
        }
        /// <summary>
        /// Created once by the static initializer; the private constructor means Instance is the
        /// only object.
        /// </summary>
        private static readonly ItemFactory instance = new ItemFactory();

        public override FrameworkElement Create(ItemType label)
        {
            return this.CreateImplementation(label);
        }

        public override FrameworkElement Create(ItemType label, params object[] args)
        {
            return this.CreateImplementation(label, args);
        }
    }
}
