namespace Velrinex.Client.Common.Lua.ConditionalFormatting
{
    using System;
    using System.Collections.Generic;
    using UserInterface;

    /// <summary>
    /// The FormatCondition conjunction enum.
    /// </summary>
    public enum FormatConditionConjunction
    {

        /// <summary>
        /// The and.
        /// </summary>
        AND,

        /// <summary>
        /// The or.
        /// </summary>
        OR
    }

    /// <summary>
    /// The FormatCondition operator enum.
    /// </summary>
    public enum FormatConditionOperator
    {

        /// <summary>
        /// The equal.
        /// </summary>
        Equal,

        /// <summary>
        /// The greater.
        /// </summary>
        Greater,

        /// <summary>
        /// The less.
        /// </summary>
        Less,

        /// <summary>
        /// The greator or equal.
        /// </summary>
        GreatorOrEqual,

        /// <summary>
        /// The less or equal.
        /// </summary>
        LessOrEqual
    }

    /// <summary>
    /// The ConditionBase interface.
    /// </summary>
    public interface IConditionBase
    {

        /// <summary>
        /// Gets the guid.
        /// </summary>
        string Guid { get; }

        /// <summary>
        /// Gets the style.
        /// </summary>
        IStyle Style { get; }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string ToString();
    }

    /// <summary>
    /// The ConditionWithExpression interface.
    /// </summary>
    public interface IConditionWithExpression : IConditionBase
    {

        /// <summary>
        /// Gets the expression.
        /// </summary>
        string Expression { get; }
    }

    /// <summary>
    /// The IEmbeddedCondition interface.
    /// </summary>
    public interface IEmbeddedCondition : IConditionBase
    {

        /// <summary>
        /// Gets the conditions.
        /// </summary>
        IEnumerable<IConditionBase> Conditions { get; }

        /// <summary>
        /// Gets the conjunction.
        /// </summary>
        FormatConditionConjunction Conjunction { get; }

        /// <summary>
        /// The add condition.
        /// </summary>
        /// <param name="condition">
        /// The condition.
        /// </param>
        /// <returns>
        /// The <see cref="IEmbeddedCondition"/>.
        /// </returns>
        void AddCondition(IConditionBase condition);
    }

    /// <summary>
    /// The ISimpleCondition interface.
    /// </summary>
    public interface ISimpleCondition : IConditionBase
    {

        /// <summary>
        /// Gets the field name.
        /// </summary>
        string FieldName { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        string Value { get; }

        /// <summary>
        /// Gets the operator.
        /// </summary>
        FormatConditionOperator Operator { get; }
    }

    /// <summary>
    /// The IStyle interface.
    /// </summary>
    public interface IStyle
    {

        /// <summary>
        /// Gets or sets the field name.
        /// </summary>
        string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the foreground.
        /// </summary>
        LuaColor Foreground { get; set; }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        LuaColor Background { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether apply to row.
        /// </summary>
        bool ApplyToRow { get; set; }
    }
}
