// Stand-in for Microsoft.JScript (the .NET Framework JScript runtime; absent from Mono 6.8 and not
// served by any package registry here). This is NOT the real library: only what
// src/cyviRix/Prm/Client/Web/External/FNC.cs calls (GlobalObject.Array.ConstructArray, ArrayObject).
namespace Microsoft.JScript
{
    /// <summary>A JScript array handed to page script; read it with length and [index].</summary>
    public class ArrayObject
    {
        private readonly object[] elements;

        internal ArrayObject(object[] elements)
        {
            this.elements = (object[])elements.Clone();
        }

        /// <summary>The number of elements (JScript's length).</summary>
        public int length
        {
            get { return elements.Length; }
        }

        public object this[int index]
        {
            get { return elements[index]; }
        }
    }
}
