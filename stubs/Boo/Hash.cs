// Stand-in for Boo.Lang.Hash, the hashtable type used by compiled UnityScript.
namespace Boo.Lang
{
    public class Hash : System.Collections.Hashtable
    {
        public Hash() { }
    }
}
