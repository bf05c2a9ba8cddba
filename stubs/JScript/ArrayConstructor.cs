// Stand-in for Microsoft.JScript (the .NET Framework JScript runtime; absent from Mono 6.8 and not
// served by any package registry here). This is NOT the real library: only what
// src/cyviRix/Prm/Client/Web/External/FNC.cs calls (GlobalObject.Array.ConstructArray, ArrayObject).
namespace Microsoft.JScript
{
    /// <summary>The JScript Array constructor (GlobalObject.Array).</summary>
    public class ArrayConstructor
    {
        internal ArrayConstructor()
        {
        }

        /// <summary>A JScript array holding args as its elements, in order.</summary>
        public ArrayObject ConstructArray(params object[] args)
        {
            return new ArrayObject(args);
        }
    }
}
