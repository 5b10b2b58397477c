/*
 * Holds a setting's raw string value and parses it on demand into a list design, a detail-view
 * design or a filter. Each parsed object is built from ValueString on its first read and then
 * cached in its own field. Setting ValueString raises no change notice and does not clear these
 * caches. Only the two reset methods drop the list and detail-view caches so that the next read
 * parses the current string; the filter cache has no reset here.
 */
using DevExpress.Mvvm;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Database;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models
{
    public partial class SettingObjectModelValue
    {
        private string _var;

        public string ValueString
        {
            get => _var;
            set
            {
                _var = value;
                NotRaiseProperty();
                return;
            }
        }
        private ListDesignJson _ld = null;
        [JsonIgnore]
        public ListDesignJson ListDesign
        {
            get
            {
                // The ??= pattern builds the parser only while _ld is null, so later reads return
                // the same object even if ValueString has changed since.
                return _ld ?? (_ld = new ListDesignJson(ValueString));
            }
        }
        private void ResetListDesign()
        {
            _ld = null;
        }
        private DetailViewDesignJson _dwd;
        [JsonIgnore]
        public DetailViewDesignJson DetailViewDesign
        {
            get
            {
                return _dwd ?? (_dwd = new DetailViewDesignJson(ValueString));
            }
        }
        private void ResetDetailViewDesign()
        {
            _dwd = null;
        }

        private FilterWrapper _filter;
        /// <summary>
        /// Deserializes the whole ValueString as a FilterWrapper JSON document on first use; Filter
        /// exposes only the cFilter inside it.
        /// </summary>
        private FilterWrapper Filter_ =>
            _filter ?? (_filter = JsonConvert.DeserializeObject<FilterWrapper>(ValueString));
        public cFilter Filter => Filter_.Filter;

        /// <summary>
        /// Marks that a new ValueString is taken without a change notice: this class raises no
        /// property changes; the owning SettingObjectModel announces Value itself.
        /// </summary>
        private void NotRaiseProperty()
        {
        }
    }
}
