/*
 * Registers TestDataPlugin in the Autofac container as a single shared instance for the whole
 * application. Order 10 sets where this registrar runs among the other registrars.
 */
using Autofac;
using MelveVo.Plugin.Misc.CountdownTimer.Logger;
using Nop.Core.Configuration;
using Nop.Core.Infrastructure;
using Nop.Core.Infrastructure.DependencyManagement;

namespace MelveVo.Plugin.Misc.CountdownTimer.Infrastructure
{
    public class DependencyRegistrar : IDependencyRegistrar
    {
        public void Register(ContainerBuilder builder, ITypeFinder typeFinder, NopConfig config)
        {
            builder.RegisterType<TestDataPlugin>().As<TestDataPlugin>().SingleInstance();
        }

        public int Order { get { return 10; } }
    }
}
