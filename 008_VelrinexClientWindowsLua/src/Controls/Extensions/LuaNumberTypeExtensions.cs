/*
 * Two extension methods that convert between the text box number type and the Lua number type in
 * both directions.
 */
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.ControlsV2.TextBox.Enumerables;

namespace Velrinex.Client.Windows.Lua.Controls.Extensions
{
    public static class LuaNumberTypeExtensions
    {
        public static LuaNumberType ToLuaNumberType(this NumberType numberType)
        {
            switch (numberType)
            {
                // The names do not match one to one: Integer pairs with Lua Decimal, while
                // FixedPoint pairs with FixedPoint.
                case NumberType.FixedPoint:
                    return LuaNumberType.FixedPoint;
                case NumberType.Integer:
                    return LuaNumberType.Decimal;
                default:
                    // Unmapped values return the target enum's default, the member whose value is
                    // zero, instead of throwing.
                    return default;
            }
        }

        public static NumberType ToNumberType(this LuaNumberType luaNumberType)
        {
            // This switch is the inverse of the one above, so a mapped value survives a round
            // trip. For example, Decimal becomes Integer and converts back to Decimal.
            switch (luaNumberType)
            {
                case LuaNumberType.FixedPoint:
                    return NumberType.FixedPoint;
                case LuaNumberType.Decimal:
                    return NumberType.Integer;
                default:
                    return default;
            }
        }
    }
}
