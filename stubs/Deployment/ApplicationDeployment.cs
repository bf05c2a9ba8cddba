// Stand-in for ClickOnce's System.Deployment.Application.ApplicationDeployment, which Mono's
// System.Deployment.dll lacks. This client is never started by ClickOnce, so it reports that.
using System;

namespace System.Deployment.Application
{
    /// <summary>The ClickOnce deployment of the running program: there is none.</summary>
    public class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        /// <summary>Throws, as ClickOnce does when the program was not network deployed.</summary>
        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidOperationException("The application was not deployed with ClickOnce."); }
        }

        public Uri UpdateLocation { get; private set; }
    }
}
