/*
 * Turns the server's JSON reply to the active-user request into an ActiveUserInfo, and builds the
 * parameters for that request. ProcessResult parses the reply string and checks it for an error
 * element. If one is found, it hands the raw text to ServerConnector.DoError and returns null.
 * Otherwise it copies the required keys and any optional ones present into a new object.
 */
using System;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector.Entities;

namespace Velrinex.Client.Common.ServerConnector
{
  public class GetActiveUserDataMethod : ServerMethod<ActiveUserInfo>
  {
    #region AfterAction
    /// <summary>
    /// Holds the callback exposed through AfterAction; nothing in this class invokes it.
    /// </summary>
    Action<ActiveUserInfo> fAfterAction;
    public override Action<ActiveUserInfo> AfterAction { get => fAfterAction; set => fAfterAction = value; }
    #endregion AfterAction

    #region ProcessResult
    public override ActiveUserInfo ProcessResult(string resultJsonString)
    {
      ActiveUserInfo rtn;
      Json.JsonElement json = null;
      try
      {
        rtn = new ActiveUserInfo();
        json = new Json.JsonElement(resultJsonString);
        // An error element means the reply carries no user data, so the else branch reports it and
        // returns null rather than a partly filled object.
        if (!json.Elements.Exists(Const.cErrorVariable))
        {
          if (json.Elements.Exists(Const.cActiveClientTeam))
            rtn.ActiveClientGroup = json.Elements[Const.cActiveClientTeam].Value.ToString();
          if (json.Elements.Exists(Const.cActiveClient))
            rtn.ActiveClient = json.Elements[Const.cActiveClient].Value.ToString();
          // Location, purchase unit and sales unit must also have a non-null value, because
          // ToString on a null Value would throw; client team and client are only checked for
          // presence.
          if (json.Elements.Exists(Const.cActiveLocation) && json.Elements[Const.cActiveLocation].Value != null)
            rtn.ActiveLocation = json.Elements[Const.cActiveLocation].Value.ToString();
          if (json.Elements.Exists(Const.cActivePurchaseUnit) && json.Elements[Const.cActivePurchaseUnit].Value != null)
            rtn.ActivePurchaseUnit = json.Elements[Const.cActivePurchaseUnit].Value.ToString();
          if (json.Elements.Exists(Const.cActiveSalesUnit) && json.Elements[Const.cActiveSalesUnit].Value != null)
            rtn.ActiveSalesUnit = json.Elements[Const.cActiveSalesUnit].Value.ToString();
          // These keys are read without an Exists check, so the reply must contain each of them
          // with a non-null value, or the lookup or ToString throws and the exception leaves the
          // method.
          rtn.GUID = json.Elements[Const.cGUID].Value.ToString();
          rtn.FirstName = json.Elements[Const.cFirstName].Value.ToString();
          rtn.LastName = json.Elements[Const.cLastName].Value.ToString();
          rtn.Title = json.Elements[Const.cTitle].Value.ToString();
          rtn.TitleSuffix = json.Elements[Const.cTitleSuffix].Value.ToString();
          rtn.EMail = json.Elements[Const.cEMail].Value.ToString();
          rtn.Fax = json.Elements[Const.cFax].Value.ToString();
          rtn.Phone = json.Elements[Const.cPhone].Value.ToString();
          rtn.MobilePhone = json.Elements[Const.cMobilePhone].Value.ToString();
          rtn.DialExtension = json.Elements[Const.cDialExtension].Value.ToString();
          rtn.EmployeePosition = json.Elements[Const.cEmployeePosition].Value.ToString();
          if (json.Elements.Exists(Const.SkypeId))
            rtn.SkypeID = json.Elements[Const.SkypeId].Value.ToString();
          // LastReplication's presence also gates the Google username and password, which are then
          // read unchecked; its own value is stored as is, not turned into a string.
          if (json.Elements.Exists(Const.LastReplication))
          {
            rtn.GoogleLastReplication = json.Elements[Const.LastReplication].Value;
            rtn.GoogleUsername = json.Elements[Const.GoogleUsername].Value.ToString();
            rtn.GooglePassword = json.Elements[Const.GooglePassword].Value.ToString();
          }
          if (json.Elements.Exists(Const.cLanguage))
            rtn.Language = json.Elements[Const.cLanguage].Value.ToString();

          if (json.Elements.Exists(Const.cSearchDatabaseObjects))
          {
            var elements = json.Elements[Const.cSearchDatabaseObjects].Elements;
            // Each entry's Value is cast to string, so a non-string entry throws
            // InvalidCastException.
            foreach (var element in elements)
              rtn.SearchDatabaseObjects.Add((string)element.Value);
          }
        }
        else
        {
          rtn = null;
          // DoError gets the reply by ref and null in place of the call parameters, unlike
          // GetObjectFieldsMethod, which passes its parameter text.
          ServerConnector.DoError(ref resultJsonString, null);
        }
      }
      finally
      {
        json = null;
      }
      return rtn;
    }
    #endregion ProcessResult


    #region GetMethodCallParams
    public override MethodCallParams GetMethodCallParams()
    {
      // This request carries no arguments.
      return new Json.Json().GetMethodGetActiveUserData().ToMethodCallParams();
    }
    #endregion GetMethodCallParams
  }

}
