/*
 * Nested inside the grid control, AsyncLoader starts awaitable operations against its owning grid
 * (Grid12) and marks the key arguments it holds (KeyArgs) as handled. Each entry method fills a
 * state-machine struct, runs it through AsyncTaskMethodBuilder and returns the builder's Task.
 * Each shown state machine runs in two steps: it starts a task obtained from Grid12 and, if that
 * task is not yet done, stores the awaiter and suspends. On resumption it reads the result and
 * completes the Task. Connect and Refresh then set KeyArgs.Handled, and Connect can finish early
 * when its check fails.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Markup;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls {

    
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid, IComponentConnector {

        private sealed partial class AsyncLoader {

            /// <summary>
            /// Builder.Start runs the state machine's first step on the calling thread, so any work
            /// before the first incomplete await happens before the Task is returned.
            /// </summary>
            [AsyncStateMachine(typeof(VelrinexGrid.AsyncLoader.RefreshGridStateMachine))]
            internal Task OpenAsync() {
                // The struct starts as a default value, so its awaiter field is empty until a
                // suspension stores one.
                VelrinexGrid.AsyncLoader.RefreshGridStateMachine stateMachine = default;
                stateMachine.Builder = AsyncTaskMethodBuilder.Create();
                stateMachine.Grid14 = this;
                // -1 marks a machine that is running or has not started; any state other than 0
                // takes the start branch of MoveNext.
                stateMachine.State = -1;
                stateMachine.Builder.Start(ref stateMachine);
                return stateMachine.Builder.Task;
            }

            /// <summary>
            /// Sets Handled on KeyArgs at once, without awaiting anything; Complete and Finish
            /// below do the same.
            /// </summary>
            internal void MarkHandled() {
                KeyArgs.Handled = true;
            }

            /// <summary>
            /// Follows the same start sequence as OpenAsync, but the state machine holds the loader
            /// in Grid16.
            /// </summary>
            [AsyncStateMachine(typeof(VelrinexGrid.AsyncLoader.SetBusyStateMachine))]
            internal Task RefreshAsync2() {
                VelrinexGrid.AsyncLoader.SetBusyStateMachine stateMachine = default;
                stateMachine.Builder = AsyncTaskMethodBuilder.Create();
                stateMachine.Grid16 = this;
                stateMachine.State = -1;
                stateMachine.Builder.Start(ref stateMachine);
                return stateMachine.Builder.Task;
            }

            internal void Complete() {
                KeyArgs.Handled = true;
            }

            /// <summary>
            /// Follows the same start sequence as OpenAsync, but the state machine holds the loader
            /// in Grid17.
            /// </summary>
            [AsyncStateMachine(typeof(VelrinexGrid.AsyncLoader.ClearBusyStateMachine))]
            internal Task SaveAsync2() {
                VelrinexGrid.AsyncLoader.ClearBusyStateMachine stateMachine = default;
                stateMachine.Builder = AsyncTaskMethodBuilder.Create();
                stateMachine.Grid17 = this;
                stateMachine.State = -1;
                stateMachine.Builder.Start(ref stateMachine);
                return stateMachine.Builder.Task;
            }

            internal void Finish() {
                KeyArgs.Handled = true;
            }

            /// <summary>
            /// Auto layout lets the runtime order the fields; the value stays a struct until its
            /// first suspension.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            private struct ConnectStateMachine : IAsyncStateMachine {
                /// <summary>
                /// 0 means suspended at the single await; -2 means finished, with a result or an
                /// exception already set on builder.
                /// </summary>
                public int state;
                public AsyncTaskMethodBuilder builder;
                /// <summary>
                /// Typed as object and cast back to AsyncLoader at the start of each MoveNext step.
                /// </summary>
                public object holder;
                /// <summary>
                /// Kept only while suspended, so that the resumed step can read the result of the
                /// same task it waited on.
                /// </summary>
                private TaskAwaiter awaiter;

                void IAsyncStateMachine.MoveNext() {
                    int currentState = state;
                    VelrinexGrid.AsyncLoader loader = (VelrinexGrid.AsyncLoader)holder;
                    try {
                        TaskAwaiter taskAwaiter;
                        if (currentState != 0) {
                            // The pass/fail result of InstanceHolder232.Invoke over two values
                            // read from Grid12 decides whether any task runs; on false the Task
                            // completes at once and KeyArgs is left unchanged.
                            if (!InstanceHolder232.Invoke(
                                    ConnectorAccessor2.Invoke(StaticSelfHolder13.Invoke(loader.Grid12, StaticSelfHolder13.Instance07), ConnectorAccessor2.Getter),
                                    SingletonHolder563.Invoke(StaticSelfHolder13.Invoke(loader.Grid12, StaticSelfHolder13.Instance07), SingletonHolder563.Slot220),
                                    InstanceHolder232.Comparison)) {
                                state = -2;
                                builder.SetResult();
                                return;
                            }

                            // If the task is already complete, this same call goes straight to
                            // GetResult and finishes with no suspension.
                            taskAwaiter = InstanceHolder753.Invoke(loader.Grid12, InstanceHolder753.Slot13).GetAwaiter();
                            if (!taskAwaiter.IsCompleted) {
                                // The state is written before AwaitUnsafeOnCompleted, because the
                                // continuation can run MoveNext on another thread as soon as it is
                                // scheduled.
                                state = currentState = 0;
                                awaiter = taskAwaiter;
                                // Passing ref this lets the builder move the struct to the heap,
                                // so the stored state and awaiter survive this return.
                                builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                                return;
                            }
                        } else {
                            taskAwaiter = awaiter;
                            // Clearing the field drops the reference to the finished task held by
                            // the machine.
                            awaiter = default(TaskAwaiter);
                            state = currentState = -1;
                        }

                        // Rethrows any exception from the awaited task, which then reaches the
                        // catch instead of setting Handled.
                        taskAwaiter.GetResult();
                        // Reached only after the task finished without an exception.
                        loader.KeyArgs.Handled = true;
                    } catch (Exception exception) {
                        // The exception is stored on the Task instead of being thrown to whoever
                        // resumed the machine.
                        state = -2;
                        builder.SetException(exception);
                        return;
                    }

                    state = -2;
                    builder.SetResult();
                }

                /// <summary>
                /// The builder calls this with the boxed copy of the machine; forwarding it keeps
                /// later resumptions on that copy.
                /// </summary>
                [System.Diagnostics.DebuggerHidden]
                void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine) {
                    builder.SetStateMachine(stateMachine);
                }
            }

            /// <summary>
            /// Has the same two-step shape as ConnectStateMachine, with no up-front check and an
            /// awaited task that yields a bool.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            private struct RefreshStateMachine : IAsyncStateMachine {
                public int state;
                public AsyncTaskMethodBuilder builder;
                public object holder;
                private TaskAwaiter<bool> awaiter;

                void IAsyncStateMachine.MoveNext() {
                    int currentState = state;
                    VelrinexGrid.AsyncLoader loader = (VelrinexGrid.AsyncLoader)holder;
                    try {
                        TaskAwaiter<bool> taskAwaiter;
                        if (currentState != 0) {
                            taskAwaiter = InstanceHolder69.Invoke(loader.Grid12, InstanceHolder69.Slot16).GetAwaiter();
                            if (!taskAwaiter.IsCompleted) {
                                state = currentState = 0;
                                awaiter = taskAwaiter;
                                builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                                return;
                            }
                        } else {
                            taskAwaiter = awaiter;
                            awaiter = default(TaskAwaiter<bool>);
                            state = currentState = -1;
                        }

                        // The bool result is discarded; only a failure changes the outcome, since
                        // it skips Handled and faults the Task.
                        taskAwaiter.GetResult();
                        loader.KeyArgs.Handled = true;
                    } catch (Exception exception) {
                        state = -2;
                        builder.SetException(exception);
                        return;
                    }

                    state = -2;
                    builder.SetResult();
                }

                [System.Diagnostics.DebuggerHidden]
                void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine) {
                    builder.SetStateMachine(stateMachine);
                }
            }

            /// <summary>
            /// Awaits the InstanceHolder69 task for Slot03 and, unlike the two machines above,
            /// never touches KeyArgs.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            private struct CheckStateMachine : IAsyncStateMachine {
                public int state;
                public AsyncTaskMethodBuilder builder;
                public object holder;
                private TaskAwaiter<bool> awaiter;

                void IAsyncStateMachine.MoveNext() {
                    int currentState = state;
                    VelrinexGrid.AsyncLoader loader = (VelrinexGrid.AsyncLoader)holder;
                    try {
                        TaskAwaiter<bool> taskAwaiter;
                        if (currentState != 0) {
                            taskAwaiter = InstanceHolder69.Invoke(loader.Grid12, InstanceHolder69.Slot03).GetAwaiter();
                            if (!taskAwaiter.IsCompleted) {
                                state = currentState = 0;
                                awaiter = taskAwaiter;
                                builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                                return;
                            }
                        } else {
                            taskAwaiter = awaiter;
                            awaiter = default(TaskAwaiter<bool>);
                            state = currentState = -1;
                        }

                        // The bool is discarded here too, so the Task only tells the caller
                        // whether the awaited work completed or faulted.
                        taskAwaiter.GetResult();
                    } catch (Exception exception) {
                        state = -2;
                        builder.SetException(exception);
                        return;
                    }

                    state = -2;
                    builder.SetResult();
                }

                [System.Diagnostics.DebuggerHidden]
                void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine) {
                    builder.SetStateMachine(stateMachine);
                }
            }

            [StructLayout(LayoutKind.Auto)]
            private partial struct LoadStateMachine : IAsyncStateMachine {
                /// <summary>
                /// Uses the same state values as the machines above: -1 running, 0 suspended, -2
                /// finished.
                /// </summary>
                public int State;
                public AsyncTaskMethodBuilder Builder;
                public object Owner;
                /// <summary>
                /// Holds a bool awaiter across a suspension, as RefreshStateMachine and
                /// CheckStateMachine do.
                /// </summary>
                private TaskAwaiter<bool> SavedAwaiter;
            }
        }
    }
}
