/*
 * Wraps an NLua table behind ILuaTable and forwards keys, values, indexing, enumeration, disposal
 * and equality to it. VelrinexLua unwraps it again through the LuaTable property.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.Utility;
using NLua;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public class VelrinexLuaTable : ILuaTable
    {
        private readonly LuaTable luaTable;

        public LuaTable LuaTable => luaTable;

        public VelrinexLuaTable(LuaTable luaTable)
        {
            if (luaTable == null) throw new ArgumentNullException(nameof(luaTable));
            this.luaTable = luaTable;
        }

        /// <summary>
        /// The cast is checked at run time, so reading Keys or Values throws InvalidCastException
        /// if the underlying collection is not an ICollection&lt;object&gt;.
        /// </summary>
        public ICollection<object> Keys => (ICollection<object>) luaTable.Keys;

        public ICollection<object> Values => (ICollection<object>) luaTable.Values;

        /// <summary>
        /// Both indexers are explicit interface members, so they can be reached only through an
        /// ILuaTable reference, not a VelrinexLuaTable variable.
        /// </summary>
        object ILuaTable.this[object field]
        {
            get => luaTable[field];
            set => luaTable[field] = value;
        }

        object ILuaTable.this[string field]
        {
            get => luaTable[field];
            set => luaTable[field] = value;
        }

        public IDictionaryEnumerator GetEnumerator() => luaTable.GetEnumerator();

        public void Dispose() => luaTable.Dispose();

        public override string ToString() => luaTable.ToString();

        public override bool Equals(object obj) => luaTable.Equals(obj);

        public override int GetHashCode() => luaTable.GetHashCode();
    }
}
