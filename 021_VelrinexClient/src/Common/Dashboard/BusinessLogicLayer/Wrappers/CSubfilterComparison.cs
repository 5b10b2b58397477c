using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Database;

namespace Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Wrappers
{
    /// <summary>
    /// Adds the subfilter variable and an object name to a filter comparison.
    /// </summary>
    public class CSubfilterComparison : cFilterComparison
    {
        #region Fields

        private DashboardVariableViewModel subfilter;

        private string objectName;

        #endregion

        #region Constructors

        /// <summary>
        /// A comparison that stands for the subfilter held by the given variable, on the named
        /// object; it carries no field and no nested filter of its own.
        /// </summary>
        public CSubfilterComparison(object subfilter, string objectName) : base((cFilter)null)
        {
            this.subfilter = subfilter as DashboardVariableViewModel;
            this.objectName = objectName;
        }

        #endregion

        #region Properties

        public DashboardVariableViewModel Subfilter
        {
            get
            {
                return this.subfilter;
            }

            set
            {
                this.subfilter = value;
            }
        }

        /// <exclude />
        public string ObjectName
        {
            get => this.objectName;
            set => this.objectName = value;
        }

        #endregion
    }
}
