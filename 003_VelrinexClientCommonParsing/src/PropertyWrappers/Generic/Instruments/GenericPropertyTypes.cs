namespace Velrinex.Client.Common.Parsing.PropertyWrappers.Generic.Instruments;
/// <summary>
/// Determines what Type the GenericProperty has.
///
/// This does not have an un-/signed specification for the value it holds at the moment.
/// </summary>
public enum GenericPropertyTypes
{
    /// <summary>
    /// No Type has been selected.
    /// </summary>
    Unknown,
    /// <summary>
    /// Normal Numeric Types.
    /// </summary>
    NumericStart,
    /// <summary>
    /// Members between NumericStart and NumericEnd are numeric, so a range check depends on new
    /// numeric types being added inside these markers.
    /// </summary>
    Byte,
    SByte,
    UInt16,
    UInt32,
    UInt64,
    Int16,
    Int32,
    Int64,
    /// <summary>
    /// Numeric float Types.
    /// </summary>
    Decimal,
    Double,
    Float,
    NumericEnd,

    /// <summary>
    /// Non-numeric types follow NumericEnd and fall outside the numeric range.
    /// </summary>
    DateTime,
    TimeSpan,
    Boolean,
    String,
}
