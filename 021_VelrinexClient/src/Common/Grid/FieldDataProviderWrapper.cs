/*
 * Adapts a cField to IGridFieldDataProvider, so grid code can read the wrapped field's name and
 * type through the interface; the wrapper supplies no display format of its own.
 */
using System;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Types;
using Velrinex.Database;

namespace Velrinex.Client.Common.Grid
{
    public class FieldDataProviderWrapper : IGridFieldDataProvider
    {
        private readonly cField core;

        public cField Core
        {
            get { return core; }
        }

        public FieldDataProviderWrapper(cField field)
        {
            core = field;
        }

        public string DisplayFormat
        {
            get { return null; }
        }

        public cField Field
        {
            get { return Core; }
        }

        public string FieldName
        {
            get { return Core.Name; }
        }

        public eFieldType FieldType
        {
            get { return Core.Type; }
        }

        /// <summary>
        /// Recomputed on each read by mapping the wrapped field's type with ToGridCellViewType.
        /// </summary>
        public GridCellViewType CellViewType
        {
            get { return FieldType.ToGridCellViewType(); }
        }
    }
}
