using System;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public partial class LuaDBProvider
    {
        #region Interface for Lua

        #region Attachments

        /// <summary>
        /// Legt eine neue Zuordnung eines Dokuments zu einem Objekt an.
        /// </summary>
        /// <param name="engine">Lua Engine</param>
        /// <param name="baseObjectName">Name des Basisobjektes</param>
        /// <param name="baseGuid">Guid des Basisobjektes</param>
        /// <param name="targetObjectName">Name des zugewiesenen Objektes</param>
        /// <param name="targetGuid">Guid des zugewiesenen Objektes</param>
        /// <returns>Erstelltes Dokument</returns>
        public Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult AddNewAttachment(ILuaEngine engine,
            string baseObjectName,
            string baseGuid,
            string targetObjectName,
            string targetGuid)
        {
            Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult result = default;
            // Each required argument is checked in turn and the first empty one ends the call, so
            // the message names only that one argument. Null and "" are treated alike.
            if (string.IsNullOrEmpty(baseObjectName))
            {
                result = new Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult();
                result.Success = false;
                result.Guid = null;
                result.ErrorMessage = $"{nameof(baseObjectName)} muss angegeben werden!";
                return result;
            }
            if (string.IsNullOrEmpty(baseGuid))
            {
                result = new Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult();
                result.Success = false;
                result.Guid = null;
                result.ErrorMessage = $"{nameof(baseGuid)} muss angegeben werden!";
                return result;
            }
            if (string.IsNullOrEmpty(targetObjectName))
            {
                result = new Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult();
                result.Success = false;
                result.Guid = null;
                result.ErrorMessage = $"{nameof(targetObjectName)} muss angegeben werden!";
                return result;
            }
            if (string.IsNullOrEmpty(targetGuid))
            {
                result = new Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult();
                result.Success = false;
                result.Guid = null;
                result.ErrorMessage = $"{nameof(targetGuid)} muss angegeben werden!";
                return result;
            }

            // Only the target name is mapped, to the object's GUID; the base name goes to the server
            // exactly as the script supplied it. An empty mapping result means the target type is
            // unknown, so nothing is sent.
            var internalTargetName = serverConnector.GetDatabaseObjectGUID(targetObjectName);
            if (string.IsNullOrEmpty(internalTargetName))
            {
                result = new Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult();
                result.Success = false;
                result.Guid = null;
                result.ErrorMessage = "Zielobjekt ist unbekannt!";
                return result;
            }
            // This result object is filled by the try block and the general catch, so the method
            // returns a result instead of throwing into the script.
            Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult temp = new Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult();
            try
            {
                // You need to wait here for the long running function 
                temp.Guid = TaskExtension.ResultOnUi(serverConnector.AddNewAttachment(baseObjectName, 
                    baseGuid, 
                    internalTargetName, 
                    targetGuid));
                // This is reached only after the awaited call has returned, so a failure never
                // leaves Success set to true.
                temp.Success = true;
                temp.ErrorMessage = string.Empty;
            }
            catch (Common.ServerConnector.ServerException e)
            {
                result = new Velrinex.Client.Common.Lua.Database.AddNewAttachmentResult();
                result.Success = false;
                result.Guid = null;
                result.ErrorMessage = $"Lua-Fehler! Includes{Environment.NewLine}{e.Message}";
                return result;
            }
            catch (Exception e)
            {
                // Guid is cleared again because the exception may come after it was
                // assigned.
                temp.Success = false;
                temp.Guid = null;
                temp.ErrorMessage = e.Message;
            }
            return temp;
        }
        #endregion

        #endregion
    }
}
