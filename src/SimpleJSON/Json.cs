/*
 * Exposes JSON.Parse, which simply returns JSONNode.Parse of the given string.
 */
using System.Dynamic;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
