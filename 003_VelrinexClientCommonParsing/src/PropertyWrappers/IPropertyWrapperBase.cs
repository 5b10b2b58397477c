namespace Velrinex.Client.Common.Parsing.PropertyWrappers;
/// <summary>
/// This interface implements the basic functions of a PropertyWrapper.
/// </summary>
public interface IPropertyWrapperBase
{
    /// <summary>
    /// Deletes the Child Metadata of this PropertyWrapper from the Listing of Child Metadata at its current parent Metadata.
    /// </summary>
    void RemovePropertyWrapper();
}
