using System;
using System.Collections.Specialized;
using Neo.Core;

namespace cyviRix.Prm.WebBrowser.Protocol
{
    /// <summary>A page-protocol request.</summary>
    public interface ICyviRixRequest
    {
        /// <summary>The decoded query values by name; null for a name the query lacks.</summary>
        NameValueCollection QueryString { get; }

        /// <summary>The object context of the browser that asks (null when it has none).</summary>
        ObjectContext ObjectContext { get; }

        /// <summary>The URL asked for.</summary>
        Uri Url { get; }
    }
}
