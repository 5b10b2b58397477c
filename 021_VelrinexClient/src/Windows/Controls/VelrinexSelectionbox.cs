/*
 * A WPF user control that binds a list of change-notifying items, tracks a current item and shows
 * text through a filter text box, then opens items through an intention. Both open buttons run
 * OpenItemBase, which launches the intention for CurrentItem when one is set. Otherwise it clears
 * the text, creates an item from an exact text match, or opens the intention for a new object.
 * CommitFilterText reconciles the typed filter text with SelectedText, either clearing the
 * selection or refiltering, and then refreshes the filter state. Grid clicks launch the intention
 * for the clicked row's data once the control is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Velrinex.Client.Windows.Basics;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Interaction logic for VelrinexSelectionbox.xaml
/// </summary>
public partial class VelrinexSelectionbox :UserControl, IDisposable
{
    /// <summary>
    /// Registers ItemSource. Its change callback passes the old and new lists in args to
    /// ChangedBindingSource, and runs only when the owner is a VelrinexSelectionbox.
    /// </summary>
    public static readonly DependencyProperty ItemSourceProperty =
        DependencyProperty.Register(nameof(ItemSource), typeof(IList<INotifyPropertyChanged>),
            typeof(VelrinexSelectionbox), new PropertyMetadata(default(IList<INotifyPropertyChanged>),
                (sender, args) =>
                {
                    if (sender is VelrinexSelectionbox px)
                    {
                        px.ChangedBindingSource(args);
                    }
                }));



        public IList<INotifyPropertyChanged> ItemSource
        {
            get => (IList<INotifyPropertyChanged>) GetValue(ItemSourceProperty);
            set
            {
                SetValue(ItemSourceProperty, value);
            }
        }

    #region CurrentItem
    public static readonly DependencyProperty CurrentItemProperty =
        DependencyProperty.Register(nameof(CurrentItem), typeof(INotifyPropertyChanged), typeof(VelrinexSelectionbox));

    public INotifyPropertyChanged CurrentItem
    {
        get => (INotifyPropertyChanged) GetValue(CurrentItemProperty);
        set => SetValue(CurrentItemProperty, value);
    }
    #endregion

    #region PropertyToDisplay
    public static readonly DependencyProperty PropertyToDisplayProperty =
        DependencyProperty.Register(nameof(PropertyToDisplay), typeof(string), typeof(VelrinexSelectionbox));

    public string PropertyToDisplay
    {
        get => (string) GetValue(PropertyToDisplayProperty);
        set => SetValue(PropertyToDisplayProperty, value);
    }
    #endregion

    public static readonly DependencyProperty IntentionProperty =
        DependencyProperty.Register(nameof(Intention), typeof(IIntention), typeof(VelrinexSelectionbox));

    public IIntention Intention
    {
        get => (IIntention) GetValue(IntentionProperty);
        set => SetValue(IntentionProperty, value);
    }

    public static readonly DependencyProperty SelectedIntentionProperty =
        DependencyProperty.Register(nameof(SelectedIntention), typeof(IIntention), typeof(VelrinexSelectionbox));

    public IIntention SelectedIntention
    {
        get => (IIntention) GetValue(SelectedIntentionProperty);
        set => SetValue(SelectedIntentionProperty, value);
    }

    #region DisplayProperty
    public static readonly DependencyProperty DisplayedTextProperty =
        DependencyProperty.Register(nameof(DisplayedText), typeof(string), typeof(VelrinexSelectionbox));

    public string DisplayedText
    {
        get => (string) GetValue(DisplayedTextProperty);
        set => SetValue(DisplayedTextProperty, value);
    }
    #endregion

    /// <summary>
    /// Acts only when filterChanged is set. Example: clearing the text while SelectedText is "abc"
    /// clears the selection, and typing "ab" while SelectedText is "abc" refilters. Text equal to
    /// SelectedText does neither.
    /// </summary>
    private async Task CommitFilterText()
    {
        if (string.IsNullOrEmpty(FiltertextBox.Text) && !string.IsNullOrEmpty(SelectedText) && filterChanged)
        {
            this.LogTrace("", null, null, "");
            await SetSelectedItem(null, false);
        }
        else if (SelectedText != null && filterChanged && FiltertextBox.Text != SelectedText)
        {
            this.LogTrace("", null, null, "");
            await DoFilter();
        }

        // Runs on every path, so the filter state follows the text box focus even when neither
        // branch ran.
        UpdateFilterState(FiltertextBox.IsFocused);
    }

    #region EventHandler
    /// <summary>
    /// Handles three cases. A current item is launched directly. With no current item but some
    /// filter text, the text may be discarded or turned into a new item. With neither, a new object
    /// is opened.
    /// </summary>
    private async Task OpenItemBase()
    {
        if (CurrentItem != null)
        {
            LaunchIntention(CurrentItem);
        }
        else if (CurrentItem == null && !string.IsNullOrEmpty(FiltertextBox.Text))
        {
            // A true result clears DisplayedText and stops, so nothing is created from the
            // discarded text.
            var changeEmptyResult = await CoreUIObjectEx.AskBeforeEmptyChange(this);
            if (changeEmptyResult)
            {
                DisplayedText = string.Empty;
                return;
            }

            // Matches on DisplayedText rather than reading the text box directly.
            var exactCreation = await this.TryCreateNewBasedOnTextBoxIfExact(DisplayedText, false);
            // Pushes the text box's current text to its binding source after the creation attempt.
            BindingOperations.GetBindingExpression(FiltertextBox, TextBox.TextProperty).UpdateSource();
            // Opening a new object is the fallback only when the exact-match attempt created
            // nothing.
            if(!exactCreation)
            {
                OpenIntentionForNewObject();
            }
        }
        else
        {
            OpenIntentionForNewObject();
        }
    }

    /// <summary>
    /// Takes the same path as OpenExecutionButton_Click.
    /// </summary>
    private async void OpenButton_Click(object sender, RoutedEventArgs e)
    {
        await OpenItemBase();
    }

    private async void OpenExecutionButton_Click(object sender, RoutedEventArgs e)
    {
        await OpenItemBase();
    }

    private async void OpenObject_Clicked(object sender, GridClickEventArgs f)
    {
        // Yields first, so the launch runs as a continuation after the handler has returned to
        // whoever raised the event.
        await Task.Delay(1);
        try
        {
            // Clicks that arrive before the control has loaded are ignored.
            if (isLoaded)
            {
                // A DataHolder that is not a VelrinexSelectionboxElm makes the cast null. The
                // resulting exception is logged by the catch below.
                LaunchIntention(((f.DataHolder)as VelrinexSelectionboxElm).Data);
            }
        }
        catch (Exception ex)
        {
            ex.LogException();
        }
    }
    #endregion
}
