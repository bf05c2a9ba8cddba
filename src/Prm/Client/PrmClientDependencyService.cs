/*
 * Builds the client's StructureMap container from a fixed list of registries and exposes lookups
 * through PrmClientDependencyService, which wraps that container in a StructureMapCompositionRoot.
 * The service hands itself to the container builder, and PrmClientRegistry registers it as the
 * ICompositionRoot instance, so any component that asks for ICompositionRoot gets this same
 * service. Lookups made through it then go to the wrapped root over the same container. One
 * IMapper is built per container and registered as a ready instance.
 */
using cyviRix.FrameworkBO.Util.DependencyResolver;
using System;
using System.Collections.Generic;
using Neo.Core;
using cyviRix.Prm.Client.Interfaces;
using AutoMapper;
using cyviRix.Prm.Client.Data;
using cyviRix.FrameworkBO;
using cyviRix.Framework;
using AppService.Core;
using cyviRix.Prm.Client.UI;
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.Prm.Client.UI.Mobile.BridgeEventListeners.OpenBridgeEvents;
using cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners;
using cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners.PatientFormsService;
using cyviRix.Framework.Context;
using cyviRix.FrameworkBO.Interfaces.IcPortal;
using AppService.Caching.InMemory;
using StructureMap;
using Prm.Client.ClientEndpoints;
using cyviRix.Prm.Client.UI.BaseControls;

namespace Prm.Client
{
    public class PrmClientDependencyService : ICompositionRoot, IDisposable, IPrmDependencyService
    {
        private readonly ICompositionRoot _compositionRoot;

        public IContainer Container { get; }

        public PrmClientDependencyService()
        {
            // The service passes itself in before _compositionRoot is assigned, so nothing may
            // resolve through this service while the container is being built; the wrapper is
            // created only after Container exists.
            Container = PrmClientIoC.CreateContainerForPrmClient(this);
            _compositionRoot = new StructureMapCompositionRoot(Container);
        }

        public T GetInstance<T>()
            where T : class
        {
            // Generic lookups go to the wrapped root, which reads from the container built in the
            // constructor.
            return _compositionRoot.GetInstance<T>();
        }

        object ICompositionRoot.GetInstance(Type type)
        {
            return _compositionRoot.GetInstance(type);
        }

        /// <summary>
        /// Disposal is explicit-only and goes to the wrapped composition root; the service holds no
        /// other resources.
        /// </summary>
        void IDisposable.Dispose()
        {
            ((IDisposable)_compositionRoot)?.Dispose();
        }
    }

    public static class PrmClientIoC
    {
        public static IContainer CreateContainerForPrmClient(ICompositionRoot compositionRoot)
        {
            // The registries run from framework and core layers through data and client to UI;
            // PrmClientRegistry is the only one given arguments.
            var registries = new List<Registry>()
            {
                new cyviRix.Framework.FrameworkRegistry(),
                new AppServiceCoreRegistry(),

                new FrameworkBORegistry(),
                new FrameworkBOClientRegistry(),

                new PrmClientDataRegistry(),
                new PrmClientRegistry(compositionRoot, InitAutoMapper()),

                new PrmClientUIBaseControlsRegistry(),
                new PrmClientUIRegistry()
            };

            var container = StructureMapResolver.CreateContainer(registries);
            return container;
        }

        /// <summary>
        /// Adds only the shared mappers from AutoMapperConfigureCommon; the configuration is built
        /// once and a single mapper comes from it.
        /// </summary>
        private static IMapper InitAutoMapper()
        {
            var config = new MapperConfiguration(cfg =>
            {
                AutoMapperConfigureCommon.AddCommonMappers(cfg);
            });
            return config.CreateMapper();
        }
    }

    public class PrmClientRegistry : Registry
    {
        public PrmClientRegistry(ICompositionRoot compositionRoot, IMapper mapper)
        {
            // These two use ready instances, so each lookup returns the service passed in and the
            // mapper built by InitAutoMapper, not new objects.
            For<ICompositionRoot>().Use(compositionRoot);
            For<IMapper>().Use(mapper);

            For<ISmsClientEndpoint>().Use<PrmSmsClientEndpoint>();
            For<INotificationClientEndpoint>().Use<PrmNotificationClientEndpoint>();
            For<IEmailClientEndpoint>().Use<PrmEmailClientEndpoint>();
            For<IConnectClientEndpoint>().Use<PrmConnectClientEndpoint>();
            For<IEmedixClientEndpoint>().Use<cyviRix.Prm.Client.UI.ClientEndpoints.PrmEmedixClientEndpoint>();
            For<IFinancialsClientEndpoint>().Use<PrmFinancialsClientEndpoint>();
            For<cyviRix.Framework.Interfaces.ILoggedInUserService>().Use<ClientRuntimeContextLoggedInUserService>();
            For<IPatientResponsibilityEstimatorEndpoint>().Use<PrmPatientResponsibilityEstimatorEndpoint>();
            For<IPrmBatchProcessClientEndpoint>().Use<PrmBatchProcessClientEndpoint>();
            For<ICustomChartPrintClientEndpoint>().Use<PrmCustomChartPrintClientEndpoint>();
            For<IBridgeOpenEventService>().Use<BridgeOpenEventService>();
            For<IBridgeOpenEventFactory>().Use<BridgeOpenEventFactory>();
            // PatientFormsService is the only registration here marked Singleton, so one instance
            // is shared across the container.
            For<IPatientFormsService>().Use<cyviRix.Prm.Client.UI.Mobile.BridgeEventListeners.PatientFormsService>().Singleton();
            For<IIcAuthenticationClientEndpoint>().Use<PrmIcAuthenticationClientEndpoint>();
            For<IIcPortalMessageClientEndpoint>().Use<PrmIcPortalMessageClientEndpoint>();
            For<IIcDeleteMessageClientEndpoint>().Use<PrmIcDeleteMessageClientEndpoint>();
            For<IIcClientServicesEndpoint>().Use<PrmIcClientServicesEndpoint>();
            For<IIcClientMessageLoggerEndpoint>().Use<PrmIcClientMessageLoggerEndpoint>();

            // Open generic mapping: any closed form resolves to the matching closed class, for
            // example IPrmSyncTaskManagerClient<IEmedixClientEndpoint>, which
            // PrmEmedixClientEndpoint asks for, becomes
            // PrmSyncTaskManagerClient<IEmedixClientEndpoint>.
            For(typeof(IPrmSyncTaskManagerClient<>)).Use(typeof(PrmSyncTaskManagerClient<>));

            For<IDralanoCache>().Use<DralanoCache>();
        }
    }
}
