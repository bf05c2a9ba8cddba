using Neo.Core;

namespace cyviRix.FrameworkBO.Interfaces
{
    /// <summary>The telehealth settings of the database: server address and licence.</summary>
    public interface IEmdsTelehealthConfigService
    {
        string GetTelehealthServerUrl(ObjectContext objectContext);

        bool IsTelehealthLicensed(ObjectContext objectContext);
    }
}
