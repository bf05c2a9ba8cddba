// Stand-in for Owin.IAppBuilder (third-party OWIN package, not served by any registry here).
// Written from its one caller, src/Startup.cs: the application is configured only through the
// extension methods in AppBuilderExtensions, so the interface has no members of its own.
namespace Owin
{
    public interface IAppBuilder
    {
    }
}
