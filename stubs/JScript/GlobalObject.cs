// Stand-in for Microsoft.JScript (the .NET Framework JScript runtime; absent from Mono 6.8 and not
// served by any package registry here). This is NOT the real library: only what
// src/cyviRix/Prm/Client/Web/External/FNC.cs calls (GlobalObject.Array.ConstructArray, ArrayObject).
namespace Microsoft.JScript
{
    /// <summary>The JScript global object: the built-in constructors.</summary>
    public static class GlobalObject
    {
        /// <summary>The JScript Array constructor.</summary>
        public static ArrayConstructor Array { get; } = new ArrayConstructor();
    }
}
