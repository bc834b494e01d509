// Stand-in for UnityScript.Lang.UnityBuiltins, the parseFloat global of UnityScript.
namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static float parseFloat(int value) => value;
    }
}
