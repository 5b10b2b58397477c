/*
 * Maps filter criteria to display text, to the tree-view model type that holds their operand, and
 * to the set of criteria offered for a field type. GetCriteriasToType builds lists of wrappers
 * from plain enum values through the implicit conversion. A caller can then show each entry
 * through ToString and pick its model class through GetModelType. Each wrapper carries only its
 * wrapped criterion, so the three members agree only because they switch over the same enum
 * values.
 */
using System;
using System.Collections.Generic;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Wrappers;

/// <summary>
/// Wraps one Criteria value held in the inherited Type property. It adds a display string, an
/// operand model type and per-field-type lists of allowed criteria.
/// </summary>
public class CriteriaWrapper : EnumerableWrapper<Enumerables.Criteria>
{
    /// <summary>
    /// Returns the CriteriaTexts entry for the wrapped criterion. EQUALS has no case of its own and
    /// reaches the default branch, as does any value without a case here.
    /// </summary>
    public override string ToString()
    {
        switch (Type)
        {
            case Criteria.GREATER:
                return CriteriaTexts.Greater;
            case Criteria.LESS:
                return CriteriaTexts.Less;
            case Criteria.GREATER_OR_EQUAL:
                return CriteriaTexts.GreaterOrEqual;
            case Criteria.LESS_OR_EQUAL:
                return CriteriaTexts.LessOrEqual;
            case Criteria.BEGINS_WITH:
                return CriteriaTexts.BeginsWith;
            case Criteria.BETWEEN:
                return CriteriaTexts.Between;
            case Criteria.CONTAINS:
                return CriteriaTexts.Contains;
            case Criteria.CONTAINS_TEXT:
                return CriteriaTexts.ContainsText;
            case Criteria.CONTAINS_WORD:
                return CriteriaTexts.ContainsWord;
            case Criteria.ENDS_WITH:
                return CriteriaTexts.EndsWith;
            case Criteria.EQUALS_CASE_SENSITIVE:
                return CriteriaTexts.EqualsCaseSensitive;
            case Criteria.FULL_TEXT:
                return CriteriaTexts.FullText;
            case Criteria.IN:
                return CriteriaTexts.In;
            case Criteria.IS_EMPTY:
                return CriteriaTexts.IsEmpty;
            case Criteria.IS_NOT_EMPTY:
                return CriteriaTexts.IsNotEmpty;
            case Criteria.NOT_BEGINS_WITH:
                return CriteriaTexts.NotBeginsWith;
            case Criteria.NOT_CONTAINS:
                return CriteriaTexts.NotContains;
            case Criteria.NOT_CONTAINS_TEXT:
                return CriteriaTexts.NotContainsText;
            case Criteria.NOT_CONTAINS_WORD:
                return CriteriaTexts.NotContainsWord;
            case Criteria.NOT_ENDS_WITH:
                return CriteriaTexts.NotEndsWith;
            case Criteria.NOT_IN:
                return CriteriaTexts.NotIn;
            case Criteria.UNEQUAL:
                return CriteriaTexts.Unequal;
            // This branch yields the equals text for EQUALS and for any criterion without a case,
            // so a criterion added to the enum without a case here is shown as equals.
            default:
                return CriteriaTexts.EqualsText;
        }
    }

    /// <summary>
    /// Lets a bare enum value stand wherever a CriteriaWrapper is expected. The list initializers
    /// in GetCriteriasToType rely on this, and each conversion makes a new wrapper.
    /// </summary>
    public static implicit operator CriteriaWrapper(Enumerables.Criteria type)
    {
        return new CriteriaWrapper() { Type = type };
    }

    /// <summary>
    /// Chooses the model class by how many operands the criterion needs. BETWEEN gets the two-value
    /// model. IS_EMPTY and IS_NOT_EMPTY get the model without a value. All others, including IN,
    /// get TreeViewFieldModel. For example, a BETWEEN picked from the Double list leads to
    /// TreeViewFieldWithValue2Model.
    /// </summary>
    public Type GetModelType()
    {
        switch (Type)
        {
            case Enumerables.Criteria.BETWEEN:
                return typeof(TreeViewFieldWithValue2Model);
            case Enumerables.Criteria.IS_EMPTY:
            case Enumerables.Criteria.IS_NOT_EMPTY:
                return typeof(TreeViewFieldWithoutValueModel);
            default:
                return typeof(TreeViewFieldModel);
        }
    }

    /// <summary>
    /// Returns a new list on every call, so a caller may change its copy without touching later
    /// results. The entries keep the order written here.
    /// </summary>
    public static IEnumerable<CriteriaWrapper> GetCriteriasToType(eFieldType type)
    {
        switch (type)
        {
            // Boolean gets the same five criteria as the default branch: equality, inequality, the
            // two emptiness checks and full text.
            case eFieldType.Boolean:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.UNEQUAL,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY,
                    Enumerables.Criteria.FULL_TEXT
                };
            // DateTime, Text, ENUMSTRING, E_MULTI_ENUM and Double each return this same ten-entry
            // set. It adds the four ordering comparisons and BETWEEN to the Boolean set. Because
            // BETWEEN is included, these types can lead to the two-value model.
            case eFieldType.DateTime:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.UNEQUAL,
                    Enumerables.Criteria.GREATER,
                    Enumerables.Criteria.GREATER_OR_EQUAL,
                    Enumerables.Criteria.LESS,
                    Enumerables.Criteria.LESS_OR_EQUAL,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY,
                    Enumerables.Criteria.BETWEEN,
                    Enumerables.Criteria.FULL_TEXT
                };
            case eFieldType.Text:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.UNEQUAL,
                    Enumerables.Criteria.GREATER,
                    Enumerables.Criteria.GREATER_OR_EQUAL,
                    Enumerables.Criteria.LESS,
                    Enumerables.Criteria.LESS_OR_EQUAL,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY,
                    Enumerables.Criteria.BETWEEN,
                    Enumerables.Criteria.FULL_TEXT
                };
            // E_MAIL gets four criteria. It is the only field type here whose list includes IN. IN
            // needs a single value, so GetModelType maps it to TreeViewFieldModel.
            case eFieldType.E_MAIL:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.UNEQUAL,
                    Enumerables.Criteria.FULL_TEXT,
                    Enumerables.Criteria.IN
                };
            case eFieldType.ENUMSTRING:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.UNEQUAL,
                    Enumerables.Criteria.GREATER,
                    Enumerables.Criteria.GREATER_OR_EQUAL,
                    Enumerables.Criteria.LESS,
                    Enumerables.Criteria.LESS_OR_EQUAL,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY,
                    Enumerables.Criteria.BETWEEN,
                    Enumerables.Criteria.FULL_TEXT
                };
            case eFieldType.E_MULTI_ENUM:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.UNEQUAL,
                    Enumerables.Criteria.GREATER,
                    Enumerables.Criteria.GREATER_OR_EQUAL,
                    Enumerables.Criteria.LESS,
                    Enumerables.Criteria.LESS_OR_EQUAL,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY,
                    Enumerables.Criteria.BETWEEN,
                    Enumerables.Criteria.FULL_TEXT
                };
            case eFieldType.Double:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.UNEQUAL,
                    Enumerables.Criteria.GREATER,
                    Enumerables.Criteria.GREATER_OR_EQUAL,
                    Enumerables.Criteria.LESS,
                    Enumerables.Criteria.LESS_OR_EQUAL,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY,
                    Enumerables.Criteria.BETWEEN,
                    Enumerables.Criteria.FULL_TEXT
                };
            // Integer and SmallInt share one sixteen-entry list of matching criteria. It has
            // equality, case-sensitive equality, full text, the begins, ends and contains families
            // with their negations, and the emptiness checks. It has no ordering comparisons and
            // no BETWEEN, so these types never reach the two-value model.
            case eFieldType.Integer:
            case eFieldType.SmallInt:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.UNEQUAL,
                    Enumerables.Criteria.EQUALS_CASE_SENSITIVE,
                    Enumerables.Criteria.FULL_TEXT,
                    Enumerables.Criteria.BEGINS_WITH,
                    Enumerables.Criteria.NOT_BEGINS_WITH,
                    Enumerables.Criteria.ENDS_WITH,
                    Enumerables.Criteria.NOT_ENDS_WITH,
                    Enumerables.Criteria.CONTAINS,
                    Enumerables.Criteria.CONTAINS_TEXT,
                    Enumerables.Criteria.CONTAINS_WORD,
                    Enumerables.Criteria.NOT_CONTAINS,
                    Enumerables.Criteria.NOT_CONTAINS_TEXT,
                    Enumerables.Criteria.NOT_CONTAINS_WORD,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY
                };
            // LAT_LNG returns nine criteria. It is the DateTime set without UNEQUAL.
            case eFieldType.LAT_LNG:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.GREATER,
                    Enumerables.Criteria.GREATER_OR_EQUAL,
                    Enumerables.Criteria.LESS,
                    Enumerables.Criteria.LESS_OR_EQUAL,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY,
                    Enumerables.Criteria.BETWEEN,
                    Enumerables.Criteria.FULL_TEXT
                };
            // MIME_TYPE has the same nine criteria as LAT_LNG, but FULL_TEXT comes before BETWEEN.
            // A caller that shows the list as returned therefore lists them in that order.
            case eFieldType.MIME_TYPE:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.GREATER,
                    Enumerables.Criteria.GREATER_OR_EQUAL,
                    Enumerables.Criteria.LESS,
                    Enumerables.Criteria.LESS_OR_EQUAL,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY,
                    Enumerables.Criteria.FULL_TEXT,
                    Enumerables.Criteria.BETWEEN
                };
            // Every field type without its own case, such as any type added to eFieldType later,
            // falls back to the five basic criteria.
            default:
                return new List<CriteriaWrapper>()
                {
                    Enumerables.Criteria.EQUALS,
                    Enumerables.Criteria.UNEQUAL,
                    Enumerables.Criteria.IS_EMPTY,
                    Enumerables.Criteria.IS_NOT_EMPTY,
                    Enumerables.Criteria.FULL_TEXT
                };
        }
    }
}
