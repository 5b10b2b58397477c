/*
 * Exposes a spinning-wheel button to Lua scripts by wrapping an inner SpinningWheelButton and its
 * view model. SetTask turns a named Lua function into the view model's task: the function runs on
 * a pool thread, and if it returns a LuaTask, that thread blocks on a shared ManualResetEvent
 * until the task reports completion. Background, Width and Height changes are copied onto the view
 * model. The result-ready handler re-raises Completed, which AddEvent can bind to a Lua function.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.ControlsV2.Annotations;
using Velrinex.Client.Windows.Controls.VelrinexSpinningWheelButton;
using Velrinex.Client.Windows.Controls.VelrinexSpinningWheelButton.ViewModel;

namespace Velrinex.Client.Windows.Lua.Controls;

/// <summary>
/// Interaction logic for LuaSpinningWheelButton.xaml
/// </summary>
public partial class LuaSpinningWheelButton : ISpinningWheelButton
{
    /// <summary>
    /// Starts unsignaled; Result_IsCompleted sets it and each task run resets it after waiting, so
    /// the next run blocks again.
    /// </summary>
    private readonly ManualResetEvent _manualResetEvent;

    public event RoutedEventHandler Completed = null!;

    /// <summary>The dependency-property that holds the view-model for this control.</summary>
    private static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(
            nameof(SpinningWheelButtonViewModel),
            typeof(SpinningWheelButtonViewModel),
            typeof(LuaSpinningWheelButton));

    /// <summary>
    /// Null while the inner button is absent, which is why OnPropertyChanged checks it before
    /// copying values.
    /// </summary>
    private SpinningWheelButtonViewModel? SpinningWheelButtonViewModel =>
        SpinningWheelButton?.ViewModel;

    private Func<object, Task<object>> SpinningTask
    {
        get => SpinningWheelButtonViewModel.Task;
        set => SpinningWheelButtonViewModel.Task = value;
    }

    public LuaSpinningWheelButton(ILuaEngine engine) : base(engine)
    {
        InitializeComponent();
        _manualResetEvent = new ManualResetEvent(false);
        // NaN means no height was set, so 40 is only a default and an explicit Height is kept.
        if (double.IsNaN(Height))
        {
            Height = 40;
        }
        Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(211, 211, 211));
        FontSize = 14;
        // Clone gives the view model its own brush rather than sharing this control's instance.
        SpinningWheelButtonViewModel.Background = Background.Clone();
    }

    public void SetTask(string luaFunctionName)
    {
        var engine = Engine;
        // The task's input argument is ignored, and the task yields null when the Lua function
        // returns nothing or its first result is not a LuaTask.
        SpinningTask = (_ => Task.Run<object>(() =>
        {
            var results = engine.Call(luaFunctionName, SpinningWheelButton);
            if (results == null || results.Length == 0)
            {
                return null;
            }
            var result = results[0] as LuaTask;
            if (result == null)
            {
                return null;
            }
            result.TaskCompleted += Result_IsCompleted;
            // Blocks this pool thread until the script's task raises TaskCompleted; the handler was
            // attached just before, so a completion after subscribing still releases it, and a task
            // that had already completed (Complete is set before the event) is not waited on.
            if (!result.Complete)
            {
                _manualResetEvent.WaitOne();
            }
            // Also clears a signal left by a completion that arrived after the Complete check, so
            // it cannot release a later run early.
            _manualResetEvent.Reset();
            result.TaskCompleted -= Result_IsCompleted;
            // Unsubscribing first keeps this control from reacting to a later completion of the
            // same LuaTask.
            return result.Result;
        }));
    }

    private void Result_IsCompleted(object sender, LuaTaskEventArgs args)
    {
        _manualResetEvent.Set();
    }

    [NotifyPropertyChangedInvocator]
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // Only these three properties are forwarded; every other change just goes to the base
        // class.
        if (propertyName == "Background")
        {
            if (SpinningWheelButtonViewModel != null)
            {
                SpinningWheelButtonViewModel.Background = Background.Clone();
            }
            return;
        }

        if (propertyName == nameof(Width))
        {
            if (SpinningWheelButtonViewModel != null)
            {
                SpinningWheelButtonViewModel.Width = Width;
            }
            return;
        }

        if (propertyName == nameof(Height))
        {
            if (SpinningWheelButtonViewModel != null)
            {
                SpinningWheelButtonViewModel.Height = Height;
            }
        }
    }

    private void SpinningWheelButtonOnOnResultReady(object sender, RoutedEventArgs e)
    {
        SpinningWheelButtonViewModel.Result = SpinningWheelButton.ViewModel.Result;
        // Completed is raised with the inner button's routed arguments, so the sender is this
        // control.
        Completed?.Invoke(this, e);
    }

    public string Text
    {
        get => SpinningWheelButton.ViewModel.Text;
        set => SpinningWheelButton.ViewModel.Text = value;
    }

    object IUserInterfaceElement.Tag
    {
        get => Tag;
        set => Tag = value;
    }

    public override void AddEvent(string eventName, string luaFunctionName)
    {
        if (eventName.ToLower() == "completed")
        {
            // Each call adds another handler, and other event names are ignored. The comparison
            // lowercases the name, so "Completed" matches too. The Lua function receives the view
            // model's Result as read when the event fires.
            Completed += (sender, args) => Engine.Call(luaFunctionName, sender, new SpinningWheelButtonResultEventArgs
            {
                Result = SpinningWheelButtonViewModel.Result
            });
        }
    }
}
