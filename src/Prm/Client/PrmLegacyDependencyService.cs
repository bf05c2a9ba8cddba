/*
 * Resolves service interfaces to concrete implementations for the client. The constructor builds
 * one context factory and one XML attribute service and keeps them in a type-keyed dictionary, so
 * every GetInstance call for those two interfaces returns the same objects. Any other requested
 * interface goes through a chain of type checks that creates a new object on each call. An
 * interface missing from the chain raises NotSupportedException.
 */
using System;
using System.Collections.Generic;
using cyviRix.FrameworkBO.Interfaces;
using cyviRix.FrameworkBO.Interfaces.Util;
using cyviRix.FrameworkBO.Rx;
using cyviRix.FrameworkBO.Util.Surescripts.Epa;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Interfaces.Util;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Util;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc;

namespace Prm.Client
{
    public class PrmLegacyDependencyService : IPrmDependencyService
    {
        /// <summary>
        /// Holds only the two objects created in the constructor; nothing is added later, so this
        /// map alone fixes which types are shared.
        /// </summary>
        private readonly Dictionary<Type, object> _singletonInstances;

        public PrmLegacyDependencyService()
        {
            var prmObjectContextFactory = new PrmObjectContextFactory();
            var readXmlFindAttributesService = new PRMReadXmlFindAttributesService();

            _singletonInstances = new Dictionary<Type, object> {
                { typeof(IPrmObjectContextFactory), prmObjectContextFactory },
                { typeof(IReadXmlFindAttributesService), readXmlFindAttributesService }
            };
        }

        public T GetInstance<T>() where T : class
        {
            var type = typeof(T);

            // A hit returns the shared object. A miss goes to the chain below, whose result is
            // returned but not stored, so two requests for IRxDrugService yield two separate
            // objects.
            if (!_singletonInstances.TryGetValue(type, out object instance))
            {
                if (type == typeof(IHistoryRxService))
                {
                    instance = new PrmHistoryRxService();
                }
                else if (type == typeof(IRxDrugService))
                {
                    instance = new RxDrugService();
                }
                else if (type == typeof(ISigwriterService))
                {
                    instance = new PrmSigwriterService();
                }
                else if (type == typeof(IPrmChartAccessUtilities))
                {
                    instance = new ChartAccessUtilities();
                }
                else if (type == typeof(IPrmEpaCommonService))
                {
                    instance = new PrmEpaCommonService();
                }
                else if (type == typeof(IPrmEpaRequestService))
                {
                    // The request service gets its own PrmEpaCommonService, separate from any one
                    // returned for IPrmEpaCommonService.
                    instance = new PrmEpaRequestService(new EpaRequestService(), new PrmEpaCommonService());
                }
                else if (type == typeof(IPrmPatientHistoryUtil))
                {
                    instance = new PrmPatientHistoryUtil();
                }
                else if (type == typeof(IPrmTextControl))
                {
                    instance = new PrmTXTextControl();
                }
                else if (type == typeof(IVisitRxService))
                {
                    instance = new PrmVisitRxService();
                }
                else
                {
                    // The assembly-qualified name in the message identifies exactly which
                    // requested type has no branch.
                    throw new NotSupportedException("Unregistered type: " + type.AssemblyQualifiedName);
                }
            }

            return (T)instance;
        }
    }
}
