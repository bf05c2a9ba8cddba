// Stand-in for Crownwood DotNetMagic (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/Web/External/Checkout.cs, Patient.cs, Scheduler/Schedule.cs).
namespace Crownwood.DotNetMagic.Docking
{
    /// <summary>Where a docked content sits in the DockingManager's container.</summary>
    public enum State
    {
        DockTop,
        DockLeft
    }
}
