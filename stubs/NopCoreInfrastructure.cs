// Stands in for nopCommerce's Nop.Core.Infrastructure: the engine, the file provider, the type finder,
// the dependency registrars and the mapper that the host builds from the plugins' profiles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autofac;
using AutoMapper;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Configuration;

namespace Nop.Core.Infrastructure
{
    /// <summary>
    /// Resolves services from the current request, or from the host where there is no request
    /// </summary>
    public class NopEngine
    {
        private readonly IServiceProvider _serviceProvider;

        public NopEngine(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Resolves a service
        /// </summary>
        public T Resolve<T>() where T : class
        {
            var httpContext = _serviceProvider.GetService<IHttpContextAccessor>()?.HttpContext;
            return (httpContext?.RequestServices ?? _serviceProvider).GetService<T>();
        }
    }

    /// <summary>
    /// Gives access to the engine
    /// </summary>
    public static class EngineContext
    {
        /// <summary>
        /// Gets the engine
        /// </summary>
        public static NopEngine Current { get; private set; }

        /// <summary>
        /// Sets the engine that the host built
        /// </summary>
        public static void Replace(NopEngine engine)
        {
            Current = engine;
        }
    }

    /// <summary>
    /// File provider
    /// </summary>
    public interface INopFileProvider
    {
        /// <summary>
        /// Maps a virtual path ("~/...") to a physical path under the host's content root
        /// </summary>
        string MapPath(string path);
    }

    /// <summary>
    /// File provider of the host's content root
    /// </summary>
    public class NopFileProvider : INopFileProvider
    {
        private readonly string _root;

        public NopFileProvider(IWebHostEnvironment environment)
        {
            _root = environment.ContentRootPath;
        }

        /// <summary>
        /// Maps a virtual path ("~/...") to a physical path under the host's content root
        /// </summary>
        public string MapPath(string path)
        {
            return Path.Combine(_root, path.Replace("~/", "").TrimStart('/'));
        }
    }

    /// <summary>
    /// Finds types in the loaded assemblies
    /// </summary>
    public interface ITypeFinder
    {
        /// <summary>
        /// Finds the concrete classes that are assignable to T
        /// </summary>
        IEnumerable<Type> FindClassesOfType<T>();
    }

    /// <summary>
    /// Finds types in the given assemblies
    /// </summary>
    public class TypeFinder : ITypeFinder
    {
        private readonly Assembly[] _assemblies;

        public TypeFinder(params Assembly[] assemblies)
        {
            _assemblies = assemblies;
        }

        /// <summary>
        /// Finds the concrete classes that are assignable to T
        /// </summary>
        public IEnumerable<Type> FindClassesOfType<T>()
        {
            return _assemblies.SelectMany(a => a.GetTypes()).Where(t => t.IsClass && !t.IsAbstract && typeof(T).IsAssignableFrom(t));
        }
    }
}

namespace Nop.Core.Infrastructure.DependencyManagement
{
    /// <summary>
    /// Registers a plugin's services
    /// </summary>
    public interface IDependencyRegistrar
    {
        /// <summary>
        /// Registers services
        /// </summary>
        void Register(ContainerBuilder builder, ITypeFinder typeFinder, NopConfig config);

        /// <summary>
        /// Gets the order in which the registrars run
        /// </summary>
        int Order { get; }
    }
}

namespace Nop.Core.Infrastructure.Mapper
{
    /// <summary>
    /// An AutoMapper profile with an order
    /// </summary>
    public interface IOrderedMapperProfile
    {
        /// <summary>
        /// Gets the order in which the profiles are added
        /// </summary>
        int Order { get; }
    }

    /// <summary>
    /// The mapper that the host builds from the profiles
    /// </summary>
    public static class AutoMapperConfiguration
    {
        /// <summary>
        /// Gets the mapper
        /// </summary>
        public static IMapper Mapper { get; private set; }

        /// <summary>
        /// Sets the mapper from its configuration
        /// </summary>
        public static void Init(MapperConfiguration config)
        {
            Mapper = config.CreateMapper();
        }
    }
}
