using cyviRix.FrameworkBO.Interfaces.Util;
using cyviRix.Prm.Client.Interfaces;
using StructureMap;

namespace cyviRix.FrameworkBO
{
    /// <summary>The business-object framework's services for the client.</summary>
    public class FrameworkBOClientRegistry : Registry
    {
        public FrameworkBOClientRegistry()
        {
            // One instance keeps the loaded find tables for every form.
            For<IReadXmlFindAttributesService>().Use<PRMReadXmlFindAttributesService>().Singleton();
            For<Services.DrFirst.IPatientRxNotificationService>().Use<Services.DrFirst.PatientRxNotificationService>();
        }
    }
}
