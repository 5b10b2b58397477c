/*
 * Runs delegates on the WPF application's dispatcher thread and hands any exception back to the
 * calling thread. Each Invoke wraps the delegate so its exception is caught and stored, runs the
 * wrapper directly when already on the dispatcher thread or synchronously through
 * Dispatcher.Invoke otherwise, then rethrows or reports the stored exception.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Velrinex.Client.Common.Utility;

public abstract class UIThread
{
    public static readonly Type ClassType = MethodInfo.GetCurrentMethod().DeclaringType;

    public static void Invoke(Action action, bool suppressExceptions = false)
    {
        Exception exception = null;
        InvokeOnDispatcher(new Action(() => { exception = TryInvoke(action); }));

        ReThrowException(exception, suppressExceptions);
    }

    public static void Invoke(Func<Task> func, bool suppressExceptions = false)
    {
        Exception exception = null;
        InvokeOnDispatcher(new Action(() =>
        {
            Task<Exception> task = TryInvoke(func);
            DispatcherFrame frame = new DispatcherFrame();
            // The continuation runs on the thread pool rather than the dispatcher, so it can end
            // the frame even while the UI thread sits inside PushFrame.
            task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
            // Keeps pumping dispatcher messages until the task finishes, so awaits that resume on
            // the UI thread can proceed instead of deadlocking.
            Dispatcher.PushFrame(frame);
            // The task has finished by now, and TryInvoke catches every exception, so Result
            // neither blocks nor throws.
            exception = task.Result;
        }));

        ReThrowException(exception, suppressExceptions);
    }

    private static void InvokeOnDispatcher(object a)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            ((Action) a)();
            return;
        }

        Application.Current.Dispatcher.Invoke((Action) a, DispatcherPriority.Normal);
    }

    private static Exception TryInvoke(object a)
    {
        try
        {
            ((Action) a)();
        }
        catch (Exception exception)
        {
            return exception;
        }

        return null;
    }

    private static async Task<Exception> TryInvoke(Func<Task> func)
    {
        try
        {
            await func();
        }
        catch (Exception exception)
        {
            return exception;
        }

        return null;
    }

    private static void ReThrowException(object exception, bool suppressExceptions)
    {
        if (exception == null)
        {
            return;
        }

        if (suppressExceptions)
        {
            Debugger.LaunchWithCallerInfo(ClassType, "ReThrowException", (Exception) exception, "EXCEPTION OCCURED");
            return;
        }

        // Rethrows with the original stack trace preserved.
        ExceptionDispatchInfo.Capture((Exception) exception).Throw();
    }
}
