using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Lua;

namespace Velrinex.Client.Common.Lua.Database;

/// <summary>
/// Represents a conjunction in a database expression.
/// </summary>
public interface IDBConjunction
{
    /// <summary>
    /// The content that needs to be added to the database query.
    /// </summary>
    public ILuaTable Content { get; }
}

/// <summary>
/// AND expression that conjunctives an SQL statement.
/// </summary>
public class And : IDBConjunction
{
    /// <inheritdoc cref="IDBConjunction.Content" />
    public ILuaTable Content => _content;

    /// <summary>
    /// The table is converted once in the constructor and never replaced, so Content always returns
    /// the same instance.
    /// </summary>
    private readonly ILuaTable _content;

    /// <summary>
    /// Initializes a new instance of the <see cref="And"/> class.
    /// </summary>
    /// <param name="content">Creation content.</param>
    public And(object content)
    {
        // Conversion happens eagerly, so a content value that cannot be cast surfaces when the And
        // is created, not when the query is built.
        _content = LuaEngine.ConvertToILuaTable(content);
    }
}

/// <summary>
/// OR expression that conjunctives an SQL statement.
/// </summary>
public class Or : IDBConjunction
{
    /// <inheritdoc cref="IDBConjunction.Content" />
    public ILuaTable Content { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Or"/> class.
    /// </summary>
    /// <param name="content">Creation content.</param>
    public Or(object content)
    {
        // The private setter keeps Content fixed after construction, matching And even though it
        // uses a property rather than a field.
        Content = LuaEngine.ConvertToILuaTable(content);
    }
}
