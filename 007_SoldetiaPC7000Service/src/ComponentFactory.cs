/*
 * Keeps one shared factory that builds Base components from a Types label, passing the label and
 * any arguments to the inherited CreateImplementation.
 */
using Soldetia.PC7000.Service.Components;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using System.Reflection;

namespace Soldetia.PC7000.Service
{
    public class ComponentFactory : Factory<Types, Base>
    {
        private static readonly ComponentFactory instance = new ComponentFactory();

        private ComponentFactory()
        {
            // Adds Base's assembly to the inherited search list once, when the static instance is
            // first built.
            SearchAssemblies.Add(typeof(Base).Assembly);
        }

        public static ComponentFactory Instance
        {
            get { return instance; }
        }

        public override Base Create(Types label)
        {
            return this.CreateImplementation(label);
        }

        public override Base Create(Types label, params object[] args)
        {
            return this.CreateImplementation(label, args);
        }
    }
}
