// Stand-in for UnityScript.Lang.UnityBuiltins, the parseFloat/parseInt globals of UnityScript.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static float parseFloat(int value) => value;
        public static float parseFloat(float value) => value;
        public static float parseFloat(string value)
        {
            float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float f);
            return f;
        }
        public static float parseFloat(object value)
        {
            if (value == null) return 0f;
            if (value is string s) return parseFloat(s);
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public static int parseInt(string value)
        {
            int.TryParse(value, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out int i);
            return i;
        }
        public static int parseInt(float value) => (int)value;
        public static int parseInt(int value) => value;
    }
}
