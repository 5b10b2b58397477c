/*
 * Two async state machines for DataLoader open a document by its GUID. OpenDocumentStateMachine is
 * the entry point. Unless the open is read-only, it hands the whole job to Ledger. Otherwise it
 * fetches a server table for the document through Lens, checks its row count and a field value,
 * and may ask the user before starting a download through SingletonHolder85.
 * ServerTableLoadStateMachine builds a ServerConnectorDataTable, filters it on one document GUID
 * and awaits its load. Both use the same state values: -1 while running, a non-negative number
 * while suspended on an awaiter, and -2 once the builder holds a result or exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;

namespace DataLoading
{
    internal partial class DataLoader
    {
        [StructLayout(LayoutKind.Auto)]
        private struct ServerTableLoadStateMachine : IAsyncStateMachine
        {
            /// <summary>
            /// State 0 means suspended on the table load, -1 running, -2 finished. MoveNext treats
            /// any other value as a fresh start.
            /// </summary>
            public int state;

            public AsyncTaskMethodBuilder<ServerConnectorDataTable> builder;

            public DataLoader owner;

            public string objName;

            public string documentGUID;

            /// <summary>
            /// Kept as a field because a resumed MoveNext call must still be able to return the
            /// table created before suspension.
            /// </summary>
            private ServerConnectorDataTable dataTable;

            /// <summary>
            /// Holds the pending awaiter across suspension; it is reset to default as soon as it is
            /// taken back.
            /// </summary>
            private TaskAwaiter awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                // Only state 0 resumes; every other value runs the setup branch from the
                // beginning.
                int resumeState = state;
                DataLoader loader = owner;
                ServerConnectorDataTable result;
                try
                {
                    TaskAwaiter loadAwaiter;
                    if (resumeState != 0)
                    {
                        string currentObjectName = SingletonHolder013.Invoke(loader.mainWindow, SingletonHolder013.Slot008);
                        cFieldNames fieldNames = new cFieldNames();
                        fieldNames.Add(SingletonHolder635.Invoke(17076, SingletonHolder635.SharedInstance1));
                        fieldNames.Add(SingletonHolder635.Invoke(160676, SingletonHolder635.SharedInstance1));
                        fieldNames.Add(SingletonHolder635.Invoke(17524, SingletonHolder635.SharedInstance1));
                        fieldNames.Add(SingletonHolder635.Invoke(172284, SingletonHolder635.SharedInstance1));
                        fieldNames.Add(SingletonHolder635.Invoke(172332, SingletonHolder635.SharedInstance1));
                        fieldNames.Add(SingletonHolder635.Invoke(17552, SingletonHolder635.SharedInstance1));
                        fieldNames.Add(SingletonHolder635.Invoke(17640, SingletonHolder635.SharedInstance1));
                        fieldNames.Add(SingletonHolder635.Invoke(17580, SingletonHolder635.SharedInstance1));
                        // One extra field is appended only when the QueryCursor check on the main
                        // window's current object name passes.
                        if (QueryCursor.Invoke(currentObjectName, SingletonHolder635.Invoke(76866, SingletonHolder635.SharedInstance1), QueryCursor.Fallback))
                        {
                            InstanceHolder795.Invoke(fieldNames, SingletonHolder635.Invoke(76888, SingletonHolder635.SharedInstance1), InstanceHolder795.Instance09);
                        }
                        IServerConnector connector = CommandQueue.Invoke(loader, CommandQueue.Active);
                        // When the Holder049 check on objName passes, the table name falls back to
                        // the main window's current object name instead of objName.
                        string tableName = Holder049.Invoke(objName, Holder049.Slot01) ? SingletonHolder013.Invoke(loader.mainWindow, SingletonHolder013.Slot008) : objName;
                        dataTable = new ServerConnectorDataTable(connector, tableName, fieldNames);
                        cFilter filter = new cFilter();
                        // The filter uses the same key as the first field in the list, compared
                        // for equality with documentGUID, so the load is restricted to that
                        // document.
                        StateHolder62.Invoke(filter, StateHolder62.Holder62Slot01).Add(new cFilterComparison(SingletonHolder635.Invoke(17076, SingletonHolder635.SharedInstance1), eFieldComparison.Equal, documentGUID));
                        loadAwaiter = StateHolder602.Invoke(SingletonHolder425.Invoke(dataTable, filter, null, SingletonHolder425.SharedInstance1), StateHolder602.AwaiterSource);
                        // The state and awaiter are saved before AwaitUnsafeOnCompleted because
                        // the builder resumes by calling MoveNext again, which reads both back.
                        if (!AwaiterCompletionChecker.Invoke(ref loadAwaiter, AwaiterCompletionChecker.CompletedStatusToken))
                        {
                            state = 0;
                            awaiter = loadAwaiter;
                            builder.AwaitUnsafeOnCompleted(ref loadAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        loadAwaiter = awaiter;
                        awaiter = default(TaskAwaiter);
                        state = -1;
                    }
                    // The non-generic TaskAwaiter carries no value; the loaded data lives in
                    // dataTable, which is what the method returns.
                    AwaiterResultHelper.Invoke(ref loadAwaiter, AwaiterResultHelper.AwaiterResultToken);
                    result = dataTable;
                }
                catch (Exception exception)
                {
                    // The table reference is dropped on both exit paths so the finished struct
                    // does not keep it alive.
                    state = -2;
                    dataTable = null;
                    builder.SetException(exception);
                    return;
                }
                state = -2;
                dataTable = null;
                builder.SetResult(result);
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                builder.SetStateMachine(stateMachine);
            }
        }

        [StructLayout(LayoutKind.Auto)]
        private struct OpenDocumentStateMachine : IAsyncStateMachine
        {
            public int state;

            public AsyncTaskMethodBuilder<string> builder;

            public bool openReadonly;

            public string guid;

            public DataLoader owner;

            public string objectName;

            /// <summary>
            /// Pending only in state 0, while the table for a read-only open is being fetched.
            /// </summary>
            private TaskAwaiter<ServerConnectorDataTable> dataTableAwaiter;

            /// <summary>
            /// Pending in states 1 to 4. Each number records which download or Ledger call started
            /// it, but all four resume the same way.
            /// </summary>
            private TaskAwaiter<string> stringAwaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int resumeState = state;
                DataLoader loader = owner;
                string result = null;
                try
                {
                    TaskAwaiter<string> textAwaiter = default(TaskAwaiter<string>);
                    int waitState = -1;
                    // A resume from states 1 to 4 only needs the string result; nothing after the
                    // await depends on which call produced it.
                    if (resumeState >= 1 && resumeState <= 4)
                    {
                        textAwaiter = stringAwaiter;
                        stringAwaiter = default(TaskAwaiter<string>);
                        state = -1;
                        result = textAwaiter.GetResult();
                    }
                    else
                    {
                        // A fresh, non read-only open goes straight to Ledger with the original
                        // guid. State 0 always takes the else branch, whatever openReadonly holds.
                        if (resumeState != 0 && !openReadonly)
                        {
                            textAwaiter = Ledger.Invoke(loader, objectName, guid, Ledger.Cached).GetAwaiter();
                            waitState = 4;
                        }
                        else
                        {
                            TaskAwaiter<ServerConnectorDataTable> tableAwaiter;
                            if (resumeState == 0)
                            {
                                tableAwaiter = dataTableAwaiter;
                                dataTableAwaiter = default(TaskAwaiter<ServerConnectorDataTable>);
                                state = -1;
                            }
                            else
                            {
                                // If the Holder049 check on guid passes, a GUID is obtained
                                // through PluginHosts from the main window instead.
                                string documentGuid = Holder049.Invoke(guid, Holder049.Slot01) ? PluginHosts.Invoke(loader.mainWindow, null, PluginHosts.Pending) : guid;
                                string message = string.Empty;
                                // Both values are passed by ref, so this call may replace
                                // documentGuid before it is used for the table lookup.
                                SingletonHolder192.Invoke(loader, ref documentGuid, ref message, SingletonHolder192.Instance1);
                                // Only this lookup uses the possibly replaced documentGuid; the
                                // downloads below still pass the original guid.
                                tableAwaiter = Lens.Invoke(loader, documentGuid, objectName, Lens.First).GetAwaiter();
                                if (!tableAwaiter.IsCompleted)
                                {
                                    state = 0;
                                    dataTableAwaiter = tableAwaiter;
                                    builder.AwaitUnsafeOnCompleted(ref tableAwaiter, ref this);
                                    return;
                                }
                            }
                            ServerConnectorDataTable table = tableAwaiter.GetResult();
                            // An empty table (zero rows or fewer) only writes a log entry. The
                            // method then completes with a null result.
                            if (RowCountReader.Invoke(table, RowCountReader.Instance) <= 0)
                            {
                                LogWriter.Invoke(loader, SingletonHolder635.Invoke(229520, SingletonHolder635.SharedInstance1), null, SingletonHolder635.Invoke(168776, SingletonHolder635.SharedInstance1), LogWriter.Instance);
                            }
                            else if (!Holder049.Invoke(FieldValueReader.Invoke(table, FieldValueReader.Instance), Holder049.Slot10))
                            {
                                // When the field check fails, the document is downloaded and
                                // opened with the flag set to true, without asking the user.
                                textAwaiter = SingletonHolder85.Invoke(loader, DocumentManagement.OpenDocumentDownloadType.DownloadAndOpen, true, objectName, guid, SingletonHolder85.Instance03).GetAwaiter();
                                waitState = 3;
                            }
                            else
                            {
                                // Yes downloads with the flag true (state 1) and No with it false
                                // (state 2). Cancel, or any other answer, leaves waitState at -1,
                                // so no call is made and the result stays null.
                                MessageBoxResult answer = MessageBoxService.Invoke(SingletonHolder36.Invoke(SingletonHolder36.Instance02), DialogButtons.YesNoCancel, string.Empty, MessageBoxImage.Question, null, null, SingletonHolder36.Invoke(SingletonHolder36.Instance03), SingletonHolder36.Invoke(SingletonHolder36.Instance04), null, false, MessageBoxService.Instance);
                                if (answer == MessageBoxResult.Yes)
                                {
                                    textAwaiter = SingletonHolder85.Invoke(loader, DocumentManagement.OpenDocumentDownloadType.DownloadAndOpen, true, objectName, guid, SingletonHolder85.Instance03).GetAwaiter();
                                    waitState = 1;
                                }
                                else if (answer == MessageBoxResult.No)
                                {
                                    textAwaiter = SingletonHolder85.Invoke(loader, DocumentManagement.OpenDocumentDownloadType.DownloadAndOpen, false, objectName, guid, SingletonHolder85.Instance03).GetAwaiter();
                                    waitState = 2;
                                }
                            }
                        }
                        // For example, a read-only open whose table has two rows and passes the
                        // field check, where the user clicks No: waitState is 2. If that download
                        // is still running, state becomes 2 and the next MoveNext call takes the
                        // resume branch above.
                        if (waitState > 0)
                        {
                            if (!textAwaiter.IsCompleted)
                            {
                                state = waitState;
                                stringAwaiter = textAwaiter;
                                builder.AwaitUnsafeOnCompleted(ref textAwaiter, ref this);
                                return;
                            }
                            // A download or Ledger call that has already finished is read
                            // immediately, without suspending.
                            result = textAwaiter.GetResult();
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any failure, including one thrown by a resumed awaiter, faults the returned
                    // task instead of propagating from MoveNext.
                    state = -2;
                    builder.SetException(exception);
                    return;
                }
                state = -2;
                builder.SetResult(result);
            }

            /// <summary>
            /// Forwards to the builder, which keeps the boxed copy of this struct it resumes on.
            /// </summary>
            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                builder.SetStateMachine(stateMachine);
            }
        }
    }
}
