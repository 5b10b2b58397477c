/*
 * Opens a file for a child database object, either by filling a server-connector data table
 * directly or by filling a detail view shown on the desktop. The method may first replace the
 * record guid using the desktop's current state, then resolves database, table, field and record
 * names through the connector and builds a host object from them. With auto-save it sets three
 * values on a data table and then makes one final call on it. Otherwise it gets a view, in a new
 * tab or on the desktop directly, and sets the same values only when that view is a detail view.
 */
using Velrinex.Client.Common.ServerConnector;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public abstract partial class DocumentManagement
    {
        /// <summary>
        /// openNewTab is read only when autoSaveOption is false, and recordGuid may be overwritten
        /// before it is used.
        /// </summary>
        public static async Task OnOpenFileCommandAsync(VelrinexDesktop desktop, string fileName, ServerConnector connector, VelrinexObject childDatabaseObject, string recordGuid, bool autoSaveOption, bool openNewTab = false)
        {
            // The four names start empty and are filled by reference in the connector call below;
            // of them only databaseName is used later, so it stays empty if that call leaves it
            // unset.
            var databaseName = string.Empty;
            var tableName = string.Empty;
            var fieldName = string.Empty;
            var recordName = string.Empty;

            // recordGuid is replaced only when the desktop lookup returns non-null; otherwise the
            // caller's value is used throughout.
            if (InstanceHolder843.Invoke(desktop, InstanceHolder843.Slot04) != null)
            {
                recordGuid = InstanceHolder412.Invoke(InstanceHolder103.Invoke(SingletonHolder683.Invoke(StaticSelfHolder13.Invoke(InstanceHolder843.Invoke(desktop, InstanceHolder843.Slot04), StaticSelfHolder13.Instance05), SingletonHolder683.Slot280), SingletonHolder714.Invoke(childDatabaseObject, SingletonHolder714.Instance18), InstanceHolder103.Slot01), InstanceHolder412.Instance17);
            }

            SharedInstanceHolder58.Invoke(connector, SingletonHolder714.Invoke(childDatabaseObject, SingletonHolder714.Instance17), ref databaseName, ref tableName, ref fieldName, ref recordName, SharedInstanceHolder58.Instance);

            // The same value from the child object is passed as both the first and second
            // arguments, together with the databaseName resolved above.
            var hostObject = new VelrinexObject(SingletonHolder714.Invoke(childDatabaseObject, SingletonHolder714.Instance17), SingletonHolder714.Invoke(childDatabaseObject, SingletonHolder714.Instance17), databaseName, true, string.Empty);

            if (autoSaveOption)
            {
                // Automatically save
                var dataTable = new ServerConnectorDataTable(connector, SingletonHolder563.Invoke(hostObject, SingletonHolder563.Slot211), StateMachine2.Invoke(hostObject, StateMachine2.Secondary));
                // This runs on the data table before any of the awaited calls that follow.
                RequestState.Invoke(dataTable, true, RequestState.Locked);

                await SingletonHolder424.Invoke(dataTable, SingletonHolder714.Invoke(childDatabaseObject, SingletonHolder714.Instance14), recordGuid, true, SingletonHolder424.Instance1);
                // This and the next call differ only in their numeric key and their value: here a
                // value derived from fileName, there fileName itself.
                await CalendarRules.Invoke(dataTable, InstanceHolder103.Invoke(SingletonHolder683.Invoke(dataTable, SingletonHolder683.Slot280), SingletonHolder635.Invoke(6404, SingletonHolder635.SharedInstance1), InstanceHolder103.Slot01), StaticSelfHolder07.Invoke(fileName, StaticSelfHolder07.Instance12), CalendarRules.Instance);
                await CalendarRules.Invoke(dataTable, InstanceHolder103.Invoke(SingletonHolder683.Invoke(dataTable, SingletonHolder683.Slot280), SingletonHolder635.Invoke(155636, SingletonHolder635.SharedInstance1), InstanceHolder103.Slot01), fileName, CalendarRules.Instance);
                // This call comes last, after the record guid and both file values have been set.
                await InstanceHolder195.Invoke(dataTable, InstanceHolder195.Slot12);
            }
            else
            {
                // The view is typed as object because either branch may return something other
                // than a detail view, in which case nothing more happens.
                object view;
                if (openNewTab)
                {
                    // The inner call completes first, and the tab it returns is the target that
                    // the host object is passed to.
                    view = await InstanceHolder745.Invoke(await InstanceHolder524.Invoke(desktop, StaticSelfHolder07.Invoke(fileName, StaticSelfHolder07.Instance12), null, InstanceHolder524.Instance01), hostObject, InstanceHolder745.Slot01);
                }
                else
                {
                    view = await InstanceHolder745.Invoke(desktop, hostObject, InstanceHolder745.Slot01);
                }

                if (view is VelrinexDetailViewEx)
                {
                    var detailView = view as VelrinexDetailViewEx;

                    // When this check is true, the record guid is set only if the count read from
                    // recordGuid is above zero; when it is false, it is set unconditionally.
                    if (QueryCursor.Invoke(SingletonHolder714.Invoke(childDatabaseObject, SingletonHolder714.Instance18), SingletonHolder635.Invoke(17076, SingletonHolder635.SharedInstance1), QueryCursor.Fallback))
                    {
                        if (RowCountReader.Invoke(recordGuid, RowCountReader.CountToken) > 0)
                        {
                            await InstanceHolder085.Invoke(detailView, InstanceHolder103.Invoke(SingletonHolder683.Invoke(StaticSelfHolder13.Invoke(detailView, StaticSelfHolder13.Instance05), SingletonHolder683.Slot280), SingletonHolder714.Invoke(childDatabaseObject, SingletonHolder714.Instance14), InstanceHolder103.Slot01), recordGuid, null, InstanceHolder085.Slot01);
                        }
                    }
                    else
                    {
                        await InstanceHolder085.Invoke(detailView, InstanceHolder103.Invoke(SingletonHolder683.Invoke(StaticSelfHolder13.Invoke(detailView, StaticSelfHolder13.Instance05), SingletonHolder683.Slot280), SingletonHolder714.Invoke(childDatabaseObject, SingletonHolder714.Instance14), InstanceHolder103.Slot01), recordGuid, null, InstanceHolder085.Slot01);
                    }

                    // These two calls set the same pair of file values, in the same order, as the
                    // auto-save branch.
                    await InstanceHolder085.Invoke(detailView, InstanceHolder103.Invoke(SingletonHolder683.Invoke(StaticSelfHolder13.Invoke(detailView, StaticSelfHolder13.Instance05), SingletonHolder683.Slot280), SingletonHolder635.Invoke(6404, SingletonHolder635.SharedInstance1), InstanceHolder103.Slot01), StaticSelfHolder07.Invoke(fileName, StaticSelfHolder07.Instance12), null, InstanceHolder085.Slot01);
                    await InstanceHolder085.Invoke(detailView, InstanceHolder103.Invoke(SingletonHolder683.Invoke(StaticSelfHolder13.Invoke(detailView, StaticSelfHolder13.Instance05), SingletonHolder683.Slot280), SingletonHolder635.Invoke(155636, SingletonHolder635.SharedInstance1), InstanceHolder103.Slot01), fileName, null, InstanceHolder085.Slot01);
                    // This synchronous call runs only after every awaited assignment on the detail
                    // view has finished.
                    FormValidator2.Invoke(detailView, FormValidator2.Instance2);
                }
            }
        }
    }
}
