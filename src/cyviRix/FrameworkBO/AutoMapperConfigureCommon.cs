using AutoMapper;

namespace cyviRix.FrameworkBO
{
    /// <summary>The object mappings every container's mapper holds.</summary>
    public static class AutoMapperConfigureCommon
    {
        /// <summary>Adds the common mappings; this fragment maps no types.</summary>
        public static void AddCommonMappers(IMapperConfigurationExpression configuration)
        {
        }
    }
}
