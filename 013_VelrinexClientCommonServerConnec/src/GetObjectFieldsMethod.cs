/*
 * Asks the server for the field, child-object and action metadata of a list of tables, and turns
 * the JSON reply into one CObjectFields per returned object. The constructor keeps the table names
 * and turns ShouldExecute off when the list is empty. GetMethodCallParams sends those names and is
 * called again by ProcessResult to describe the request in error reports. ProcessResult walks the
 * objects array, and each nested element is passed through ReadToken with its own value text
 * before its keys are looked up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.ServerConnector
{
  public class GetObjectFieldsMethod : ServerMethod<List<CObjectFields>>
  {
    /// <summary>
    /// The caller's list reference is kept, not copied, so later changes to that list show up in
    /// the request.
    /// </summary>
    List<string> fTableNames;

    public GetObjectFieldsMethod(List<string> tableNames)
    {
      fTableNames = tableNames;
      // An empty list marks the method as not to run, and a null list makes Any throw
      // ArgumentNullException.
      if (!tableNames.Any())
        this.ShouldExecute = false;
    }

    #region AfterAction
    Action<List<CObjectFields>> fAfterAction;
    public override Action<List<CObjectFields>> AfterAction { get => fAfterAction; set => fAfterAction = value; }
    #endregion AfterAction

    #region ProcessResult

    public override List<CObjectFields> ProcessResult(string returnValue)
    {
      var rtn = new List<CObjectFields>();
      var json = new Json.JsonElement(returnValue);
      // On an error reply, rtn is returned as an empty list, not null, unlike
      // GetActiveUserDataMethod.
      if (json.Elements.Exists(Const.cErrorVariable))
        ServerConnector.DoError(ref returnValue, this.GetMethodCallParams().ToString());
      else
      {
        var elements = json.Elements[Const.cObjects].Elements;
        foreach (var element in elements)
        {
          // Each object element is given its own value text through ReadToken before its Elements
          // are read; the same step comes before every nested lookup below.
          element.ReadToken(element.Value.ToString());
          var objName = element.Elements[Const.cObjectDatabaseName].ValueString;
          var fields = new cFields();
          cChildDatabaseObjects childDatabaseObjects = null;
          cActions actions = null;
          if (element.Elements.Exists(Const.cFields))
          {
            var fieldsElements = element.Elements[Const.cFields].Elements;
            foreach (var fieldElement in fieldsElements)
            {
              fieldElement.ReadToken(fieldElement.Value.ToString());
              var conversionType = new TypeConverter().GetControlType(fieldElement.Elements[Const.cControlType].Value.ToString());
              var fieldType = new TypeConverter().GetFieldType(fieldElement.Elements[Const.cFieldType].Value.ToString());
              var name = fieldElement.Elements[Const.cName].Value.ToString();
              var caption = fieldElement.Elements[Const.cCaption].Value.ToString();
              // MaxLength is unboxed as long and then narrowed to short without a check, so 70000
              // becomes 4464. The three flags are unboxed with (bool) and must be real booleans,
              // while IsIndex goes through VelrinexConvert.
              var field = new cField(name, fieldType, (short)(long)fieldElement.Elements[Const.cMaxLength].Value, conversionType,
                (bool)fieldElement.Elements[Const.cIndexField].Value, (bool)fieldElement.Elements[Const.cPrimaryKey].Value, (bool)fieldElement.Elements[Const.cIsNullable].Value)
              {
                LinkDatabaseObject = fieldElement.Elements[Const.cLinkDatabaseObject].Value.ToString(),
                IsIndexed = VelrinexConvert.ToBoolean(fieldElement.Elements[Const.cIsIndex].Value)
              };
              // A ControlVisible key is taken to mean that ControlReadOnly and Filter are also
              // present; UniqueIndex is checked on its own and defaults to false.
              if (fieldElement.Elements.Exists(Const.cControlVisible))
              {
                field.ControlVisible = VelrinexConvert.ToBoolean(fieldElement.Elements[Const.cControlVisible].Value);
                field.ControlReadOnly = VelrinexConvert.ToBoolean(fieldElement.Elements[Const.cControlReadOnly].Value);
                field.FilterField = VelrinexConvert.ToBoolean(fieldElement.Elements[Const.cFilter].Value);
                if (fieldElement.Elements.Exists(Const.cUniqueIndex))
                  field.UniqueIndexField = VelrinexConvert.ToBoolean(fieldElement.Elements[Const.cUniqueIndex].Value);
                else
                  field.UniqueIndexField = false;
              }
              else
              {
                // Without display info a field is visible, editable, not a filter and not unique.
                field.ControlVisible = true;
                field.ControlReadOnly = false;
                field.FilterField = false;
                field.UniqueIndexField = false;
              }

              field.ExistsInDatabase = VelrinexConvert.ToBoolean(fieldElement.Elements[Const.cExistsInDatabase].Value);
              field.Caption = caption;
              // If two fields share a name, the first one is kept and the later ones are dropped
              // silently.
              if (!fields.ContainsKey(field.Name))
                fields.Add(field.Name, field);
            }

          }

          // Child objects are read only when the entry exists and its Value is null.
          // childDatabaseObjects stays null when there is no such entry or it has no children, so
          // consumers see null rather than an empty collection.
          if (element.Elements.Exists(Const.cChildDBObjects) && element.Elements[Const.cChildDBObjects].Value == null)
          {
            var childdbObjElements = element.Elements[Const.cChildDBObjects].Elements;
            foreach (var childdbObjElement in childdbObjElements)
            {
              if (childDatabaseObjects == null)
                childDatabaseObjects = new cChildDatabaseObjects();
              childdbObjElement.ReadToken(childdbObjElement.Value.ToString());
              var name = childdbObjElement.Elements[Const.cName].Value.ToString();
              var linkField = childdbObjElement.Elements[Const.cLinkField].Value.ToString();
              var linkMasterField = childdbObjElement.Elements[Const.cLinkMasterField].Value.ToString();
              var linkSlaveField = childdbObjElement.Elements[Const.cLinkSlaveField].Value.ToString();
              var linkBooleanField = childdbObjElement.Elements[Const.cLinkBooleanField].Value.ToString();
              var displayObjectName = childdbObjElement.Elements[Const.cDBObjectCaption].Value.ToString();
              bool controlVisible;
              bool controlReadOnly;
              // As with fields, a missing ControlVisible key means visible and editable.
              if (childdbObjElement.Elements.Exists(Const.cControlVisible))
              {
                controlVisible = VelrinexConvert.ToBoolean(childdbObjElement.Elements[Const.cControlVisible].Value);
                controlReadOnly = VelrinexConvert.ToBoolean(childdbObjElement.Elements[Const.cControlReadOnly].Value);
              }
              else
              {
                controlVisible = true;
                controlReadOnly = false;
              }

              childDatabaseObjects.Add(name, new cChildDatabaseObject(name, linkField, linkMasterField, displayObjectName, linkSlaveField, linkBooleanField, controlVisible, controlReadOnly));

            }
          }

          // Actions follow the same rule: actions stays null unless at least one action element is
          // read.
          if (element.Elements.Exists(Const.cActions) && element.Elements[Const.cActions].Value == null)
          {
            var actionElements = element.Elements[Const.cActions].Elements;
            foreach (var actionElement in actionElements)
            {
              if (actions == null)
                actions = new cActions();
              actionElement.ReadToken(actionElement.Value.ToString());
              var name = actionElement.Elements[Const.cName].Value.ToString();
              var caption = actionElement.Elements[Const.cCaption].Value.ToString();
              var inDialog = VelrinexConvert.ToBoolean(actionElement.Elements[Const.cInDialog].Value);
              var inRow = VelrinexConvert.ToBoolean(actionElement.Elements[Const.cInRow].Value);
              actions.Add(name, new cAction(String.Empty, name, caption, inDialog, inRow));
            }
          }

          // Each object gets a fields collection, which may be empty but is never null, while
          // ChildDatabaseObjects and Actions may be null.
          rtn.Add(new CObjectFields
          {
            ObjectName = objName,
            ObjectFields = fields,
            ChildDatabaseObjects = childDatabaseObjects,
            Actions = actions
          });

        }
      }
      return rtn;
    }
    #endregion ProcessResult


    #region GetMethodCallParams
    public override MethodCallParams GetMethodCallParams()
    {

      // The table names are sent after a leading argument of 1.
      return new Json.Json().GetMethodGetObjectFields(1, fTableNames).ToMethodCallParams();
    }
    #endregion GetMethodCallParams
  }
}
