// Stand-in for the input framework's registration: an Autofac container filled from the [Register]
// attributes of the assemblies beside the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autofac;

namespace SRInputDeviceLib
{
    /// <summary>
    /// Marks a class to be registered as the service under the key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute(Type service, string key)
        {
            Service = service;
            Key = key;
        }

        public Type Service { get; }

        public string Key { get; }
    }

    public static class DependencyInjection
    {
        private static IContainer container;

        /// <summary>
        /// Built on first use. Each resolve gives a new instance; the container itself resolves as
        /// IContainer.
        /// </summary>
        public static IContainer Container
        {
            get { return container ??= Build(); }
        }

        private static IContainer Build()
        {
            ContainerBuilder builder = new ContainerBuilder();
            foreach (Type type in PlugInAssemblies().SelectMany(assembly => assembly.GetTypes()))
            {
                foreach (RegisterAttribute register in type.GetCustomAttributes<RegisterAttribute>(false))
                {
                    builder.RegisterType(type).Keyed(register.Key, register.Service);
                }
            }
            IContainer built = null;
            builder.Register(context => built).As<IContainer>().ExternallyOwned();
            built = builder.Build();
            return built;
        }

        /// <summary>
        /// The assemblies in the application's folder that are built against this framework.
        /// </summary>
        private static IEnumerable<Assembly> PlugInAssemblies()
        {
            string framework = typeof(RegisterAttribute).Assembly.GetName().Name;
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.Load(AssemblyName.GetAssemblyName(file));
                }
                catch (Exception)
                {
                    // Not a managed assembly, or one this runtime cannot load: no plug-in.
                    continue;
                }
                if (assembly.GetReferencedAssemblies().Any(reference => reference.Name == framework))
                {
                    yield return assembly;
                }
            }
        }
    }
}
