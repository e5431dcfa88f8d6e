// Stand-in for the two UnityScript runtime helpers that the scripts call (not the real runtime
// libraries): string concatenation, array length and a number's conversion.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string a, char b) => a + b;
        public static string op_Addition(string a, string b) => a + b;
    }
}

namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(Array a) => a.Length;
    }

    public static class UnityBuiltins
    {
        public static float parseFloat(int value) => value;
    }
}
