// Stand-in for Boo.Lang.Runtime.RuntimeServices, the helpers compiled UnityScript calls.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, toType);
        }

        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
        public static string op_Addition(string lhs, object rhs) => lhs + rhs;
        public static string op_Addition(object lhs, string rhs) => lhs + rhs;

        public static int UnboxInt32(object value) => Convert.ToInt32(value);
    }
}
