/*
 * Keeps a selection box's record identity and display text, works out whether the record has
 * changed, finds the database field that holds the record reference, and decides whether the
 * AddNew, ClearValue, DropDown and Info commands may run. The first non-null value given to
 * RecordGuid is kept in RecordGuidOriginal, and IsModified compares the two. Each of these four
 * CanExecute checks returns false while IsModified is true. The commands themselves run by passing
 * their name to InvokePlatformCommand, and navigation members forward to
 * DatabaseObjectPresenterViewModel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Velrinex.Client.Common.DetailView;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerExtensions;
using Velrinex.Client.Common.Utils.Helpers;
using DelayHelper = Velrinex.Client.Common.Helpers.DelayHelper;

namespace Velrinex.Client.Common.DetailView
{
    public partial class SelectionBoxViewModel : SelectionBoxViewModelBase, Common.DatabaseObjectPresenter.ISelectionBoxViewModelPlatformSpecificPatch
    {
        public string RecordGuid
        {
            get => this.cachedLabel;
            private set
            {
                if (this.cachedLabel == value)
                    return;
                this.cachedLabel = value;
                // The ?? keeps the first non-null value, so later changes never overwrite it.
                // Example: null then "A" stores "A" as original; setting "B" afterwards leaves "A"
                // there.
                this.RecordGuidOriginal = this.RecordGuidOriginal ?? value;

                this.OnPropertyChanged("RecordTextValue");
            }
        }

        public String RecordTextValue
        {
            // Null reads as an empty string, so bindings and the IsNullOrWhiteSpace checks below
            // never get null.
            get => cachedHint ?? String.Empty;
            set
            {
                if (cachedHint == value)
                    return;

                this.cachedHint = value;
                this.OnPropertyChanged("RecordTextValue");
            }
        }

        public bool IsModified
        {
            get
            {
                // This is an ordinal string comparison against the first assigned value. Setting
                // RecordGuid back to that value makes it false again.
                return (this.RecordGuid != this.RecordGuidOriginal);
            }
        }

        public async Task<Client.Controls.Dashboard.Models.SettingObjectModel> GetDefaultListDesign()
        {
            // The list design is computed before the helper is asked for the default list.
            await CalcListDesign();
            return await this.ListDesignHelper.GetDefaultList();
        } 
        
        
        private DelayHelper GetOrCreateDelayHelper()
        {
            // Creates one DelayHelper the first time and returns the same instance after that.
            return delayHelperCache ?? (delayHelperCache = new DelayHelper());
        }


        private async Task CalcListDesign()
        {
            var nonDesignerOp = Task.Factory.StartNew(()=>{});
            await nonDesignerOp;
        }


        public short MaxLength => this.Field.Length;

        public Velrinex.Database.cField ParentField
        {
            get
            {
                // The decorator is built on the first read only and cached, so later reads return
                // the same Core field.
                if (parentFieldDecorator == null)
                    parentFieldDecorator = CreateParentFieldDecorator();
                return parentFieldDecorator.Core;
            }
        }

        private CFieldDecorator CreateParentFieldDecorator()
        {
            return new CFieldDecorator(this.CalcParentField());
        }

        private Velrinex.Database.cField CalcParentField()
        {
            // A GUID-typed field holds the reference itself, so it is its own parent.
            if (this.Field.Type == Velrinex.Types.eFieldType.GUID)
                return this.Field;

            // Otherwise the first parent field found among the server object's fields is used.
            var field = this.Field.GetParentFields(this.ServerObject.Fields, false).FirstOrDefault();
            if (field != null) return field;
            // The exception is logged with the field's type, names and display texts, plus every
            // server field written as "key => display text", before it is thrown.
            throw this.LogException(
                GeneralHelpers.WithData(
                    new Common.Exceptions.InvalidDataException(this, "Das Feld wurde nicht im Server gefunden!", "ziyuBj0q9b6TO4iY6sT"),
                    new
                    {
                        this.Field,
                        this.Field.Type,
                        this.Field.DisplayText,
                        this.Field.DisplayTextInternal,
                        this.Field.Name,
                        ParentFields = GeneralHelpers.Join(
                            this.ServerObject.Fields.Select(x => x.Key + " => " + x.Value.DisplayText), ", ")
                    }),
                "ziyuBj0q9b6TO4iY6sT", ExceptionLogLevel.Error);
        }

        #region RecordGuidOriginal Fix Bindings since RecordGuid changes after saving objects silently

        public string RecordGuidOriginal
        {
            get => ePjRNDA4Fn;
            private set { ePjRNDA4Fn = value; }
        }
        #endregion

        #region Commands - Wrapper

        /// <summary>
        /// These members forward to the presenter view model and add no logic of their own.
        /// </summary>
        public Task OpenObjectInfoSubPage() => this.DatabaseObjectPresenterViewModel.OpenObjectInfoSubPage();
        public void GotoExistingSelectionGridPage() => this.DatabaseObjectPresenterViewModel.GotoExistingSelectionGridPage();

        public void SetupSelectionGridPatch(bool dummyIsEnough) => this.DatabaseObjectPresenterViewModel.SetupSelectionGridPatch(dummyIsEnough);

        public Common.DatabaseObjectPresenter.PageManagers.PageManagerDecorator
            PageManager => this.DatabaseObjectPresenterViewModel.PageManager;

        public bool HasFocus => this.DatabaseObjectPresenterViewModel.HasFocus;

        #endregion

        /// <summary>
        /// The command is carried out by the platform handler registered under this name.
        /// </summary>
        protected override void AddNewImpl() => this.InvokePlatformCommand("AddNew");

        /// <summary>
        /// Adding new needs the base check, an enabled box, a setting that allows it and an
        /// unchanged record.
        /// </summary>
        public override bool CanExecuteAddNew() => base.CanExecuteAddNew() &&
                                                this.IsEnabled &&
                                                this.Settings.AllowAddNew &&
                                                !this.IsModified;

        protected override void ClearValueImpl() => this.InvokePlatformCommand("ClearValue");

        public override bool CanExecuteClearValue()
        {
            return base.CanExecuteClearValue() &&
                   this.IsEnabled &&
                   !this.IsModified &&
                   (!String.IsNullOrEmpty(this.RecordGuid) || !String.IsNullOrWhiteSpace(this.RecordTextValue));
        }

        protected override void DropDownImpl() => this.InvokePlatformCommand("DropDown");

        public override bool CanExecuteDropDown()
        {
            return base.CanExecuteDropDown() &&
                   !this.IsDropDownOpen &&
                   !this.IsModified;
        }

        protected override void InfoImpl() => this.InvokePlatformCommand("Info");

        public override bool CanExecuteInfo()
        {
            // Example: with RecordGuid null and RecordTextValue " ", this returns false before the
            // object type is checked.
            if (!base.CanExecuteInfo() ||
                !this.IsEnabled ||
                this.IsModified ||
                (String.IsNullOrEmpty(this.RecordGuid) && String.IsNullOrWhiteSpace(this.RecordTextValue)))
                return false;

            // Any type name other than "Object" allows info. For "Object" the client-wide
            // ShowAllInfos switch decides.
            if (this.Settings.ObjectTypeName != "Object")
                return true;

            return ClientContext.Current.ShowAllInfos;
        }

        public DelayHelper SearchImplDelayHelper
        {
            // Created on first access and cached in i05RAFSbed, so every caller shares one
            // instance.
            get{return i05RAFSbed ?? (i05RAFSbed = new DelayHelper());}
        }

        protected override async Task SearchImpl()
        {
            var nonDesignerOp = Task.Factory.StartNew(()=>{});
            await nonDesignerOp;
        }
    }
}
