using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Control;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout;
using System.Collections.Generic;

#nullable enable


namespace Velrinex.Client.Common.DetailView.Instruments
{
    /// <summary>
    /// The interface that should provide the TabItems and controls of the TabItems.
    /// </summary>
    public interface IDetailViewViewModelPlatformSpecificPatch
    {
        /// <summary>
        /// Top-level layout elements, such as tab items.
        /// </summary>
        IReadOnlyList<LayoutElementXml> childItems { get; }
        /// <summary>
        /// Field controls placed on those layout elements.
        /// </summary>
        List<DetailViewControlJson> VelrinexControlFields { get; }
    }
}
