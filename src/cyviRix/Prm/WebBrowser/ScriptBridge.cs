using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using WebEngine;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>
    /// The browser's script object (window.external). Page script reaches each registered handler by
    /// its short class name and calls its public members by name: methods (an overload is chosen by
    /// the number of arguments), property and field reads and writes. The page's string, number and bool
    /// arguments are converted to the parameter types; a Task result is awaited and its value
    /// given back.
    /// </summary>
    public class ScriptBridge : IScriptObject
    {
        private readonly Dictionary<string, object> handlers = new Dictionary<string, object>(StringComparer.Ordinal);

        /// <summary>Makes the handler reachable as cyviRix.&lt;its class name&gt;.</summary>
        public void Add(IExternalHandler handler)
        {
            handlers[handler.GetType().Name] = handler;
        }

        public async Task<object> Invoke(string objectName, string memberName, object[] args, bool assign)
        {
            object handler;
            if (!handlers.TryGetValue(objectName, out handler))
            {
                throw new MissingMemberException("cyviRix", objectName);
            }
            Type type = handler.GetType();
            PropertyInfo property = type.GetProperty(memberName, BindingFlags.Public | BindingFlags.Instance);
            FieldInfo field = type.GetField(memberName, BindingFlags.Public | BindingFlags.Instance);
            object result;
            Type resultType;
            if (field != null)
            {
                // Public fields are script properties too, as COM interop gives them to the page.
                if (assign)
                {
                    field.SetValue(handler, ConvertArgument(args[0], field.FieldType));
                    return null;
                }
                return field.GetValue(handler);
            }
            if (property != null)
            {
                if (assign)
                {
                    property.SetValue(handler, ConvertArgument(args[0], property.PropertyType));
                    return null;
                }
                result = property.GetValue(handler);
                resultType = property.PropertyType;
            }
            else
            {
                MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == memberName && m.GetParameters().Length == args.Length);
                if (method == null)
                {
                    throw new MissingMemberException(objectName, memberName);
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = args.Select((arg, i) => ConvertArgument(arg, parameters[i].ParameterType)).ToArray();
                try
                {
                    result = method.Invoke(handler, values);
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }
                resultType = method.ReturnType;
            }
            Task task = result as Task;
            if (task == null)
            {
                return result;
            }
            await task;
            // A plain Task (whatever its runtime type) has no value for the page.
            return resultType.IsGenericType ? resultType.GetProperty("Result").GetValue(task) : null;
        }

        private static object ConvertArgument(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(Guid))
            {
                return new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}
