// Stand-in for the Neo ORM (third-party, not served by any registry): the Neo namespaces that
// src files import without using a type from them. A namespace exists in a compiled assembly
// only through a type, so each one holds an empty internal marker class.

namespace Neo
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neo.Framework
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neo.Framework.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neo.Core.Util
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neo.Core.Qualifiers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neo.Core.DB.Command
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neo.Core.DB.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neo.ExceptionHandling
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neo.ApplicationFramework.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neo.ApplicationFramework.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}
