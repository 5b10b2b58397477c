using System.Collections.Generic;

namespace Velrinex.Types
{
    /// <summary>
    /// Static catalogue of the three states; it is abstract only so that it is never instantiated.
    /// </summary>
    public abstract class cDEV_LuaAssemblyStates
    {
        static List<cDEV_LuaAssemblyState> _items;
        public static List<cDEV_LuaAssemblyState> Items => _items;

        public const string S = "fe242287-a135-47b2-9647-87b02763be9c";

        public const string A = "3f039bac-bfe5-4632-a9c3-1c452fd485f8";

        public const string B = "ebf55bae-7fb1-4464-81ac-060fcf49ed49";

        static cDEV_LuaAssemblyStates()
        {
            // Entries repeat the GUIDs of S, A and B literally, so changing a constant requires
            // changing its entry too.
            _items
                = new List<cDEV_LuaAssemblyState>
                {
                    new cDEV_LuaAssemblyState("fe242287-a135-47b2-9647-87b02763be9c", "S" ,"S"),
                    new cDEV_LuaAssemblyState("3f039bac-bfe5-4632-a9c3-1c452fd485f8", "A", "A"),
                    new cDEV_LuaAssemblyState("ebf55bae-7fb1-4464-81ac-060fcf49ed49", "B" ,"B")
                };
        }
    }
}
