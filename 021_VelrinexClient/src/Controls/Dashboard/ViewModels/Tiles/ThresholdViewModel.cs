/*
 * Exposes one threshold model for editing: the Color, BackgroundColor, From and Till properties
 * read and write straight through to the wrapped model, and their setters call OnPropertyChanged.
 * Assigning a model also captures its current colors as defaults. The reset commands restore those
 * captured colors, while the clear commands set the colors to null. A model must be assigned,
 * through InitializeViewModel or the ThresholdModel setter, before any property or command is
 * used, because every getter and setter reads the model.
 */
namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    using Velrinex.Client.Common.Models;
    using Velrinex.Client.Common.Utility;
    using Velrinex.Client.Controls.Dashboard.Models.Tiles;
    using Velrinex.Client.Controls.Dashboard.Wrappers;

    public class ThresholdViewModel : ModelBase
    {
        private RelayCommand _resetColor;
        private RelayCommand _clearColor;
        private RelayCommand _resetBackgroundColor;
        private RelayCommand _clearBackgroundColor;

        /// <summary>
        /// These are the model's colors at the moment it was assigned, which the reset methods
        /// restore. They are not updated by later edits.
        /// </summary>
        private ColorWrapper _defaultColor;
        private ColorWrapper _defaultBackgroundColor;

        private ThresholdModel _innerModel;

        public ColorWrapper BackgroundColor
        {
            get { return this.ThresholdModel.BackgroundColor; }
            set
            {
                this.ThresholdModel.BackgroundColor = value;
                this.OnPropertyChanged();
            }
        }

        public ColorWrapper Color
        {
            get { return this.ThresholdModel.Color; }
            set
            {
                this.ThresholdModel.Color = value;
                this.OnPropertyChanged();
            }
        }

        public double? From
        {
            get { return this.ThresholdModel.From; }
            set
            {
                this.ThresholdModel.From = value;
                this.OnPropertyChanged();
            }
        }

        public ThresholdModel ThresholdModel
        {
            get
            {
                return this._innerModel;
            }
            set
            {
                this._innerModel = value;

                // A null model throws here, because its colors are read as soon as it is assigned.
                this._defaultColor = this._innerModel.Color;
                this._defaultBackgroundColor = this._innerModel.BackgroundColor;
            }
        }

        public double? Till
        {
            get { return this.ThresholdModel.Till; }
            set 
            { 
                this.ThresholdModel.Till = value;
                this.OnPropertyChanged();
            }
        }

        public RelayCommand ResetColorCommand
        {
            // Each command is created on first access and then reused. Its can-execute check
            // always returns true.
            get { return this._resetColor ??= new RelayCommand(ResetColor, () => true); }
        }
        public RelayCommand ClearColorCommand
        { 
            get { return this._clearColor ??= new RelayCommand(ClearColor, () => true); }
        }

        public RelayCommand ResetBackgroundColorCommand 
        { 
            get { return this._resetBackgroundColor ??= new RelayCommand(ResetBackgroundColor, () => true); }
        }
        public RelayCommand ClearBackgroundColorCommand 
        { 
            get { return this._clearBackgroundColor ??= new RelayCommand(ClearBackgroundColor, () => true); }
        }

        public void ResetColor()
        {
            // This goes through the Color setter, so the model is updated and the change notice is
            // raised together.
            this.Color = this._defaultColor;
        }

        public void ClearColor()
        {
            this.Color = null;
        }

        public void ResetBackgroundColor()
        {
            // Later background edits are undone back to the color the model had when it was
            // assigned.
            this.BackgroundColor = this._defaultBackgroundColor;
        }

        public void ClearBackgroundColor()
        {
            this.BackgroundColor = null;
        }

        /// <summary>
        /// Takes the settings model the view model shows and edits.
        /// </summary>
        public void InitializeViewModel(ThresholdModel model)
        {
            this.ThresholdModel = model;
        }
    }
}
