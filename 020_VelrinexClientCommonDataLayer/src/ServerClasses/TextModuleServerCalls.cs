using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Database;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// The kinds of connector a client can hold (IServerConnector.ConnectorType).
    /// </summary>
    public enum ParamTypes
    {
        /// <summary>The connection to the application server.</summary>
        ClientServer,

        /// <summary>A store on the client's own machine.</summary>
        ClientCLSLocal
    }

    /// <summary>
    /// A connector that stands for no server. The client makes none, so no connector is one.
    /// </summary>
    public sealed class NonExistentServerConnector
    {
    }

    /// <summary>
    /// The server object that stores text modules; its processes are called by its name.
    /// </summary>
    public static class SmartBox
    {
    }

    /// <summary>
    /// The names of the server processes the client calls for text modules.
    /// </summary>
    public static class MethodNames
    {
        public const string ReplaceDelayedTextBausteinMethodName = "ReplaceDelayedTextBaustein";
    }

    /// <summary>
    /// One field of a text module found in an imported document ("Modul{{label_value_guid}}").
    /// </summary>
    public class T_FortyFourFieldItem
    {
        /// <summary>The field's label.</summary>
        public string Bezeichnung { get; set; }

        public string Value { get; set; }

        public string Guid { get; set; }
    }

    /// <summary>
    /// The text module calls of the control field's document import, handed on to the server as
    /// processes of the SmartBox object (DoObjectProcess). A server that does not know a process
    /// answers with an error, which the caller logs.
    /// </summary>
    public static class TextModuleServerConnectorExtensions
    {
        /// <summary>
        /// Runs the server process named "Object.Process" with the arguments as its parameters
        /// (named Parameter1, Parameter2 ... in order); true when the server carried it out. The
        /// call is always awaited; with reportErrors a failure is rethrown, else it gives false.
        /// </summary>
        public static async Task<bool> RemoveInternalAsync(this IServerConnector connector, string objectAndProcess, bool waitForAnswer, bool reportErrors, params object[] arguments)
        {
            int dot = objectAndProcess.LastIndexOf('.');
            var parameters = new cProcessParameters();
            for (int index = 0; index < arguments.Length; index++)
                parameters.Add(new cProcessParameter { Name = "Parameter" + (index + 1), In = true, Value = arguments[index] });

            try
            {
                await connector.DoObjectProcess(objectAndProcess.Substring(0, Math.Max(dot, 0)), objectAndProcess.Substring(dot + 1), parameters);
                return true;
            }
            catch (Exception) when (!reportErrors)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the fields of the text module textBausteinGuid (stored on the server before) to the
        /// record recordGuid.
        /// </summary>
        public static Task TextbausteinInsertAsync(this IServerConnector connector, string recordGuid, List<T_FortyFourFieldItem> fieldItems, string textBausteinGuid)
        {
            var parameters = FieldParameters(recordGuid, fieldItems);
            parameters.Add(new cProcessParameter { Name = "TextBausteinGuid", In = true, Value = textBausteinGuid });
            return connector.DoObjectProcess(typeof(SmartBox).Name, "TextbausteinInsert", parameters);
        }

        /// <summary>
        /// Adds a text module with the document content and its fields to the record recordGuid;
        /// fieldGuid names the module's first field.
        /// </summary>
        public static Task TextbausteinInsertAsync(this IServerConnector connector, string recordGuid, List<T_FortyFourFieldItem> fieldItems, byte[] content, string fieldGuid)
        {
            var parameters = FieldParameters(recordGuid, fieldItems);
            parameters.Add(new cProcessParameter { Name = "Content", In = true, Value = Convert.ToBase64String(content) });
            parameters.Add(new cProcessParameter { Name = "FieldGuid", In = true, Value = fieldGuid });
            return connector.DoObjectProcess(typeof(SmartBox).Name, "TextbausteinInsert", parameters);
        }

        /// <summary>
        /// The record and, in order, each field's label, value and guid.
        /// </summary>
        private static cProcessParameters FieldParameters(string recordGuid, List<T_FortyFourFieldItem> fieldItems)
        {
            var parameters = new cProcessParameters();
            parameters.Add(new cProcessParameter { Name = "RecordGuid", In = true, Value = recordGuid });
            foreach (var item in fieldItems)
            {
                parameters.Add(new cProcessParameter { Name = "Bezeichnung", In = true, Value = item.Bezeichnung });
                parameters.Add(new cProcessParameter { Name = "Value", In = true, Value = item.Value });
                parameters.Add(new cProcessParameter { Name = "Guid", In = true, Value = item.Guid });
            }
            return parameters;
        }
    }
}
