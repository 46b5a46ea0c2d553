// Stand-in for the Boo.Lang runtime library: Hash, RuntimeServices and the namespaces the compiled scripts import.
using System;
using System.Collections;

namespace Boo.Lang
{
    [Serializable]
    public class Hash : Hashtable { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static double UnboxDouble(object value) => Convert.ToDouble(value);
        public static int UnboxInt32(object value) => Convert.ToInt32(value);
        public static string op_Addition(string lhs, string rhs) => string.Concat(lhs, rhs);

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
            throw new InvalidCastException($"Cannot coerce {value.GetType()} to {toType}");
        }
    }
}

namespace Boo.Lang.Runtime.DynamicDispatching { internal static class Placeholder { } }
namespace Boo.Lang.Compiler { internal static class Placeholder { } }
namespace Boo.Lang.PatternMatching { internal static class Placeholder { } }
namespace Boo.Lang.Procedural { internal static class Placeholder { } }
namespace Boo.Lang.Serialization { internal static class Placeholder { } }
