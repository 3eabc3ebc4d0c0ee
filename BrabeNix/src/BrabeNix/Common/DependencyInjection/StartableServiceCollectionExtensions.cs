using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace BrabeNix.Common.DependencyInjection
{
    /// <summary>
    /// Registration helpers. A startable singleton is one instance resolvable as its service type
    /// and as IStartable, so the host starts every one with
    /// <c>foreach (var s in provider.GetServices&lt;IStartable&gt;()) await s.StartAsync();</c>.
    /// The IStartable entries are kept ordered so a service comes after the startable services its
    /// constructor takes, otherwise in registration order.
    /// </summary>
    public static class StartableServiceCollectionExtensions
    {
        public static void AddStartableSingleton<TService, TImpl>(this IServiceCollection services)
            where TService : class
            where TImpl : class, TService, IStartable
        {
            services.TryAddSingleton<TImpl>();
            services.AddSingleton<TService>(provider => provider.GetRequiredService<TImpl>());
            services.Add(new StartableDescriptor(typeof(TService), typeof(TImpl)));
            SortStartables(services);
        }

        public static void EnsureRegistered<TService, TImpl>(this IServiceCollection services)
            where TService : class
            where TImpl : class, TService
        {
            services.TryAddSingleton<TService, TImpl>();
        }

        /// <summary>
        /// The registered TService as it would be resolved now, or a new TDefault when none is
        /// registered.
        /// </summary>
        public static TService GetWithDefault<TService, TDefault>(this IServiceCollection services)
            where TService : class
            where TDefault : TService, new()
        {
            using (var provider = services.BuildServiceProvider())
                return provider.GetService<TService>() ?? new TDefault();
        }

        private static void SortStartables(IServiceCollection services)
        {
            var pending = services.OfType<StartableDescriptor>().ToList();
            foreach (var d in pending)
                services.Remove(d);
            while (pending.Count > 0)
            {
                // The first one that takes no service another pending one still provides.
                var next = pending.FirstOrDefault(d => !pending.Any(o => o != d && d.Needs(o.ProvidedType))) ?? pending[0];
                pending.Remove(next);
                services.Add(next);
            }
        }

        private sealed class StartableDescriptor : ServiceDescriptor
        {
            public StartableDescriptor(Type serviceType, Type implType)
                : base(typeof(IStartable), provider => provider.GetRequiredService(implType), ServiceLifetime.Singleton)
            {
                ProvidedType = serviceType;
                _needs = implType.GetConstructors()
                    .SelectMany(c => c.GetParameters())
                    .Select(p => p.ParameterType.IsGenericType && p.ParameterType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                        ? p.ParameterType.GetGenericArguments()[0]
                        : p.ParameterType)
                    .ToList();
            }

            private readonly List<Type> _needs;
            public Type ProvidedType { get; }
            public bool Needs(Type type) => _needs.Contains(type);
        }
    }
}
