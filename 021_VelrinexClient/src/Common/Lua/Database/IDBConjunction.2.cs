namespace Velrinex.Client.Common.Lua.Database
{
    using Velrinex.Client.Common.Lua.LuaInterfaces;

    /// <summary>
    /// The DBConjunction interface.
    /// </summary>
    public interface IDBConjunction
    {

        /// <summary>
        /// Gets the content.
        /// </summary>
        ILuaTable Content { get; }
    }
}
