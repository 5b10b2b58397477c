/*
 * Builds the objects that Lua scripts work with (devices, UI handlers, server connectors,
 * conditional formatting conditions and styles, data rows and engines) by handing each request to
 * a creator delegate. Each Create method checks three places in turn: the instance's own delegate
 * property, then the static delegate stored by Init, and otherwise it throws
 * ShouldBeInitializedException. The static delegates are shared by every instance, so Init has to
 * run before any instance that lacks its own override is used. Engine creation is the exception:
 * with no creator at all, it builds a LuaEngine itself, but only for a VelrinexDesktop host.
 * Engines always receive this factory, so they resolve objects through the same overrides.
 */
using System;
using System.Collections.Generic;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Exceptions;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.ConditionalFormatting;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Controls.Dashboard.Interfaces;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public class LuaFactory : ILuaFactory
    {
        /// <summary>
        /// Passed to every ShouldBeInitializedException so the error names this factory's type.
        /// </summary>
        static readonly Type _Type = typeof(LuaFactory);

        /// <summary>
        /// Process-wide creators shared by all instances and written only by Init. Each Init call
        /// replaces all nine, so an optional creator left out of a later call goes back to null.
        /// </summary>
        static Func<IDevice> _createDeviceFunc;
        static Func<LuaEngine, IUserInterface> _createUiHandlerFunc;
        static Func<IServerConnector> _getConnectorFunc;
        static Func<string, FormatConditionOperator, string, IStyle, ISimpleCondition> _createSimpleConditionFunc;
        static Func<string, IStyle, IConditionWithExpression> _createConditionWithExpressionFunc;
        static Func<FormatConditionConjunction, IStyle, IEnumerable<IConditionBase>?, IEmbeddedCondition> _createEmbeddedConditionFunc;
        static Func<bool, string, LuaColor, LuaColor, IStyle> _createStyleFunc;
        /// <summary>
        /// Optional in Init, so after Init without it, CreateLuaDataRow still throws unless the
        /// instance sets CreateLuaDataRowFunc.
        /// </summary>
        static Func<Dictionary<string, object>, IDataRow>? _createLuaDataRowFunc;
        /// <summary>
        /// Optional in Init. While it is null, CreateLuaEngine builds the engine directly and
        /// accepts only a VelrinexDesktop.
        /// </summary>
        static Func<IParent, string, LuaFactory, LuaEngine>? _createLuaEngineFunc;

        /// <summary>
        /// Per-instance override. When it is set, the static creator is not consulted. When it is
        /// null, the call falls through to the static one.
        /// </summary>
        public Func<IDevice> CreateDeviceFunc { get; set; }

        public IDevice CreateDevice()
        {
            // Checking the instance override first lets one factory replace a creator without
            // changing the shared static state used by the others.
            if (CreateDeviceFunc != null) return CreateDeviceFunc();

            if (_createDeviceFunc == null) throw new ShouldBeInitializedException(_Type);

            return _createDeviceFunc();
        }

        public Func<LuaEngine, IUserInterface> CreateUiHandlerFunc { get; set; }

        public IUserInterface CreateUiHandler(LuaEngine luaEngine)
        {
            if (CreateUiHandlerFunc != null) return CreateUiHandlerFunc(luaEngine);

            if (_createUiHandlerFunc == null) throw new ShouldBeInitializedException(_Type);

            return _createUiHandlerFunc(luaEngine);
        }

        public Func<IServerConnector> GetConnectorFunc { get; set; }

        public IServerConnector GetConnector()
        {
            if (GetConnectorFunc != null) return GetConnectorFunc();

            if (_getConnectorFunc == null) throw new ShouldBeInitializedException(_Type);

            return _getConnectorFunc();
        }

        public Func<string, FormatConditionOperator, string, IStyle, ISimpleCondition> CreateSimpleConditionFunc { get; set; }

        public ISimpleCondition CreateSimpleCondition(string fieldName, FormatConditionOperator operatorParam,
            string value, IStyle style)
        {
            if (CreateSimpleConditionFunc != null) return CreateSimpleConditionFunc(fieldName, operatorParam, value, style);

            if (_createSimpleConditionFunc == null) throw new ShouldBeInitializedException(_Type);
            return _createSimpleConditionFunc(fieldName, operatorParam, value, style);
        }

        public Func<string, IStyle, IConditionWithExpression> CreateConditionWithExpressionFunc { get; set; }

        public IConditionWithExpression CreateConditionWithExpression(string expression, IStyle style)
        {
            if (CreateConditionWithExpressionFunc != null) return CreateConditionWithExpressionFunc(expression, style);

            if (_createConditionWithExpressionFunc == null) throw new ShouldBeInitializedException(_Type);

            return _createConditionWithExpressionFunc(expression, style);
        }

        public Func<FormatConditionConjunction, IStyle, IEnumerable<IConditionBase>?, IEmbeddedCondition> CreateEmbeddedConditionFunc { get; set; }

        /// <summary>
        /// When conditions is omitted, the creator receives null, not an empty sequence, so every
        /// creator has to accept null.
        /// </summary>
        public IEmbeddedCondition CreateEmbeddedCondition(FormatConditionConjunction conjunction, IStyle style, IEnumerable<IConditionBase>? conditions = null)
        {
            if (CreateEmbeddedConditionFunc != null)
            {
                return CreateEmbeddedConditionFunc(conjunction, style, conditions);
            }

            if (_createEmbeddedConditionFunc == null) throw new ShouldBeInitializedException(_Type);

            return _createEmbeddedConditionFunc(conjunction, style, conditions);
        }

        public Func<bool, string, LuaColor, LuaColor, IStyle> CreateStyleFunc { get; set; }

        /// <summary>
        /// Omitted colours reach the creator as default(LuaColor). Any meaning given to that value
        /// is up to the creator.
        /// </summary>
        public IStyle CreateStyle(bool applyToRow, string fieldName, LuaColor foreground = default(LuaColor), LuaColor background = default(LuaColor))
        {
            if (CreateStyleFunc != null)
            {
                return CreateStyleFunc(applyToRow, fieldName, foreground, background);
            }

            if (_createStyleFunc == null) throw new ShouldBeInitializedException(_Type);

            return _createStyleFunc(applyToRow, fieldName, foreground, background);
        }

        public Func<Dictionary<string, object>, IDataRow> CreateLuaDataRowFunc { get; set; }

        public IDataRow CreateLuaDataRow(Dictionary<string, object> values)
        {
            if (CreateLuaDataRowFunc != null)
            {
                return CreateLuaDataRowFunc(values);
            }

            if (_createLuaDataRowFunc == null) throw new ShouldBeInitializedException(_Type);

            return _createLuaDataRowFunc(values);
        }

        /// <summary>
        /// The creator also receives this factory, so the engine it builds resolves devices, styles
        /// and conditions through the same instance overrides.
        /// </summary>
        public Func<IParent, string, LuaFactory, LuaEngine> CreateLuaEngineFunc { get; set; }

        public LuaEngine CreateLuaEngine(IParent parentDesktop, string caption)
        {
            if (CreateLuaEngineFunc != null)
            {
                // Passes this instance rather than a new factory, so the per-instance overrides
                // stay in effect for the new engine.
                return CreateLuaEngineFunc(parentDesktop, caption, this);
            }

            // The static creator also receives this instance, so it sees the instance's overrides.
            if (_createLuaEngineFunc != null) return _createLuaEngineFunc(parentDesktop, caption, this);

            // Without any creator, the engine can only be built for a VelrinexDesktop. A null
            // desktop also fails this pattern, and the message then shows an empty type name.
            if (parentDesktop is not VelrinexDesktop desktop) throw new ArgumentException($"{nameof(parentDesktop)} must be {nameof(VelrinexDesktop)} but is {parentDesktop?.GetType().FullName}", nameof(parentDesktop));

            // The pattern match has already narrowed the host to VelrinexDesktop, and that typed
            // value goes to the constructor.
            return new LuaEngine(this, desktop, caption);
        }

        /// <summary>
        /// Builds a plain LuaEngine for any host, or none, without the creators and without the
        /// VelrinexDesktop check of CreateLuaEngine. Engine creators use it for the hosts their own
        /// engine type does not serve, so the call does not come back to them.
        /// </summary>
        public LuaEngine CreateInstance(IParent? parentDesktop, string caption)
        {
            return new LuaEngine(this, parentDesktop, caption);
        }

        /// <summary>
        /// Sets the process-wide creators. The first six are required, and the last three default
        /// to null. For example, a call that passes only the six required creators leaves data rows
        /// unavailable, sends engines to direct construction and makes GetConnector use the current
        /// connector.
        /// </summary>
        public static void Init(Func<IDevice> createDeviceFunc, Func<LuaEngine, IUserInterface> createUiHandlerFunc,
            Func<string, FormatConditionOperator, string, IStyle, ISimpleCondition> createSimpleConditionFunc,
            Func<string, IStyle, IConditionWithExpression> createConditionWithExpressionFunc,
            Func<FormatConditionConjunction, IStyle, IEnumerable<IConditionBase>?, IEmbeddedCondition> createEmbeddedConditionFunc,
            Func<bool, string, LuaColor, LuaColor, IStyle> createStyleFunc, Func<Dictionary<string, object>, IDataRow>? createLuaDataRowFunc = null,
            Func<IServerConnector>? getConnectorFunc = null, Func<IParent, string,LuaFactory, LuaEngine>? createLuaEngineFunc = null)
        {
            _createDeviceFunc = createDeviceFunc;
            _createUiHandlerFunc = createUiHandlerFunc;
            _createSimpleConditionFunc = createSimpleConditionFunc;
            _createConditionWithExpressionFunc = createConditionWithExpressionFunc;
            _createEmbeddedConditionFunc = createEmbeddedConditionFunc;
            _createStyleFunc = createStyleFunc;
            _createLuaDataRowFunc = createLuaDataRowFunc;
            // When no connector creator is given, GetConnector falls back to the current server connector.
            // After Init, GetConnector therefore never throws.
            _getConnectorFunc = getConnectorFunc ?? (() => Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector);
            _createLuaEngineFunc = createLuaEngineFunc;
        }

        /// <summary>
        /// Explicit implementation, reachable only through an ILuaFactory reference. It maps the
        /// interface call onto CreateLuaEngine, so overrides and static creators apply to it as
        /// well.
        /// </summary>
        ILuaEngine ILuaFactory.Create(IServerConnector? connector, object? desktop, string desktopHeader)
        {
            // The desktop is cast with "as", so any object that is not a VelrinexDesktop arrives
            // here as null. A creator can still accept that null, but the direct construction path
            // then throws. The connector argument is not passed on.
            return CreateLuaEngine(desktop as VelrinexDesktop, desktopHeader);
        }
    }
}
