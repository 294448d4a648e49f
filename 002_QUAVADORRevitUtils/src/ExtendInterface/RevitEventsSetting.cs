using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace QUAVADOR.RevitUtils.ExtendInterface
{
    /// <summary>
    /// Finds the event handlers of the add-ins loaded in the host: one instance of each concrete
    /// class with a public parameterless constructor that implements the handler interface.
    /// </summary>
    public class RevitEventsSetting
    {
        /// <summary>
        /// Searches the assemblies loaded now, so handlers of an add-in loaded later are found by a
        /// later call. A class whose constructor throws is left out.
        /// </summary>
        public List<T> GetEventObjects<T>() where T : class
        {
            var handlers = new List<T>();
            var contract = typeof(T);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    // Only this library and the assemblies that reference it can implement T.
                    if (assembly != contract.Assembly &&
                        assembly.GetReferencedAssemblies().All(n => n.Name != contract.Assembly.GetName().Name))
                    {
                        continue;
                    }
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                catch
                {
                    continue;
                }
                foreach (var type in types)
                {
                    if (!type.IsClass || type.IsAbstract || type.ContainsGenericParameters ||
                        !IsContract(contract, type) || type.GetConstructor(Type.EmptyTypes) == null)
                    {
                        continue;
                    }
                    try
                    {
                        handlers.Add((T)Activator.CreateInstance(type));
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            return handlers;
        }

        /// <summary>
        /// A type whose fields cannot be loaded here (e.g. WPF types where WPF is missing) is no handler.
        /// </summary>
        private static bool IsContract(Type contract, Type type)
        {
            try
            {
                return contract.IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }
}
