using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prm.Client.Tests
{
    /// <summary>Tests that create forms or controls run one at a time: Mono's WinForms does not bear parallel UI threads.</summary>
    [CollectionDefinition("WinForms", DisableParallelization = true)]
    public class WinFormsCollection
    {
    }
}
