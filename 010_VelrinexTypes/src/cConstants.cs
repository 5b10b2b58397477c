/*
 * Groups fixed identifiers into static classes of string constants. Most classes hold GUID strings
 * for holidays, time-recording kinds, weekdays, rounding methods and rules, users, roles, tax
 * classes, hour types and holiday models. cWorkflowStateNames holds plain state names instead, and
 * cConstants holds one field name. Because these are const, each value is compiled into every
 * calling assembly, so changing a value needs those callers rebuilt. The classes share no state
 * and need no call order; they only give code one place to spell each value.
 */
namespace Velrinex.Types
{
    /// <summary>
    /// Each holiday is identified by a fixed GUID string, not by a date, so code that matches a
    /// holiday compares these strings. The strings are lowercase, and C# string == is ordinal and
    /// case-sensitive, so an uppercase form of the same GUID would not match.
    /// </summary>
    public static class cHolidays
    {

        public const string CorpusChristi  = "54efae12-a2d5-4f0c-a709-98c6c86fee60";
        public const string PenanceDay  = "2373c2bd-c1b9-48de-8733-cf70d441c33a";
        public const string EasterSunday  = "bfd2a72c-f5b8-4c8e-8ba2-0143116f2155";
        public const string NewYearDay  = "5bdbbd6d-f79c-4265-b410-378d73771e40";
        public const string WhitMonday  = "5ce254e3-6ec5-414b-baaf-8ba744ea2686";
        public const string Tag_der_deutschen_Einheit  = "e7fe7d55-f47f-4725-9424-5cd18b88d4fd";
        public const string WhitSunday  = "ad0e1c74-e550-437d-abe9-5b8cd3aa2302";
        public const string ThreeKingsDay  = "381ef131-1306-45ca-b2d7-702e6b1a0776";
        public const string ReformationDay  = "983b1885-3c3e-48af-9549-e48e0de657f1";
        public const string AssumptionDay  = "37c05d66-4a22-4c34-b7a2-350951d921b2";
        public const string ChristmasDay  = "a656a628-8deb-4d1d-a365-482ec6815708";
        public const string ChristmasEve  = "7b7bfde4-c212-4822-a52a-f2c647f05804";
        public const string Österreischer_Nationalfeiertag  = "0dc46b1c-13fe-4121-ab0c-7b074c74fa75";
        public const string SecondChristmasDay  = "337a1562-4dd7-45fe-b331-ccad8f170d6f";
        public const string NewYearsEve  = "13fa1616-5c20-4a9d-9167-9b9572dd0da9";
        public const string AllSaintsDay  = "fae9f583-b142-46bb-af98-58278fde1d4f";
        public const string EasterMonday  = "75f030a0-e9c3-406b-9c12-e017def735de";
        public const string Österreischer_Staatsfeiertag  = "0c6fa691-2e12-4c58-9a19-1bf6916c426b";
        public const string GoodFriday  = "dfefe46b-7a29-4142-8354-cd35ae0e1553";
        public const string FeastOfTheImmaculateConception  = "c99890d7-1e01-4fc0-864f-601c1b0466c4";
        public const string AscensionDay  = "d7969faa-06e9-49fc-8e91-849c97eccc78";

    }
    /// <summary>
    /// CheckIn and CheckOut are the only two record kinds held here, each a distinct GUID string.
    /// </summary>
    public static class cTimeRecordingsTypes
    {
        public const string CheckIn  = "d913cf15-230c-464b-9260-6127a8d73a8e";
        public const string CheckOut  = "524323c6-211e-4a6a-97d9-89b08a291f07";
        
    }
    /// <summary>
    /// The days run from Monday to Sunday as GUID strings; unlike System.DayOfWeek they carry no
    /// number, so no day arithmetic or ordering can be done on them.
    /// </summary>
    public static class cWeekDays
    {
        public const string Monday  = "b888f43c-5e20-4d4d-9c84-3b1b848b331e";
        public const string Tuesday  = "52dea4e9-b4a7-4593-92fa-98ec61c23e68";
        public const string Wednesday  = "388ae2a9-2d10-476d-b3e3-e515a10109e2";
        public const string Thursday  = "534862aa-e400-44cd-ae76-fb04b31dd144";
        public const string Friday  = "a6cb2081-e806-4a30-954a-3b1ca7feec69";
        public const string Saturday  = "609bbe62-46f7-4e3b-812b-a64fa9779448";
        public const string Sunday  = "f89c1a54-eb53-4fd3-b167-c164183e9ec0";
        
    }
    
    /// <summary>
    /// Five rounding methods as GUID strings, kept apart from the rule set in cTimeRoundingRules;
    /// no method value equals any rule value.
    /// </summary>
    public static class cTimeRoundingMethods
    {
        public const string NoRounding  = "691755d0-2c7e-437c-80a9-3216e350d5dd";
        public const string LogInOut  = "84a4169f-35d7-45a4-b9eb-06ddec31912e";
        public const string SumDayPlusMinus  = "4558fbb8-710b-4dcb-935d-7000601a585d";
        public const string SumDayOnlyPlusHours  = "07936f7d-20bd-4033-9c41-3326100198ad";
        public const string SumDayOnlyMinusHours  = "0533d6b0-c040-464c-b2a1-ea024ec023be";
    }
        
    /// <summary>
    /// Five rounding rules, each a GUID string distinct from every method GUID above, so a rule and
    /// a method are stored as two separate values.
    /// </summary>
    public static class cTimeRoundingRules
    
    {
        public const string Mathematical  = "b1ddd189-be4c-42f1-883b-a7c1572adb04";
        public const string ForTheBenefitOfCompany  = "6af4f7b2-246b-44cf-bb45-77e882b4c665";
        public const string ForTheBenefitOfEmployee  = "cf4d062b-8da3-46fb-8478-ad9f754e617e";
        public const string AlwaysRoundUp  = "da2e61e6-32d4-4226-9db2-5284833110ff"; 
        public const string AlwaysRoundDown  = "9df94ede-7399-4168-a65d-2f7b9a3e25e9";
    }
    /// <summary>
    /// cUserGUIDS and cUserRoleGUIDS both have User and Administrator members, but with different
    /// GUIDs, so a user id never equals the role id of the same name.
    /// </summary>
    public static class cUserGUIDS
    {
      public const string User  = "103c6afc-4de9-4b94-ac37-178a057cfd59";
      public const string Administrator  = "15b6b043-e989-49b3-b4e8-8d331213578b";
    }
    public static class cUserRoleGUIDS
    {
        public const string User = "1c8e4bcb-a771-4899-83dd-4bfbdf63073b";
        public const string Administrator = "85550cc0-9ed0-4b27-910b-fc37df9aab27";
    }

    /// <summary>
    /// Unlike the GUID classes, each value here is the member's own name (Packed is "Packed"), so
    /// nameof(cWorkflowStateNames.Packed) yields the same string; matching with == is
    /// case-sensitive.
    /// </summary>
    public static class cWorkflowStateNames
    {
        public const string Packed = "Packed";
        public const string InActive = "InActive";
        public const string Active = "Active";
        public const string Outbound = "Outbound";

        public const string Blocked = "Blocked";
        public const string Added = "Added";
        public const string UnChecked = "UnChecked";
        public const string Approved = "Approved";
        public const string Transfered = "Transfered";
        public const string Lost = "Lost";
        public const string Won = "Won";
        public const string Rejected = "Rejected";
        public const string ProductionStarted = "ProductionStarted";
        public const string Produced = "Produced";
        public const string Deposited = "Deposited";
        public const string Picked = "Picked";
        public const string Delivered = "Delivered";
        public const string Invoiced = "Invoiced";
        public const string Appointed = "Appointed";
        public const string Ordered = "Ordered";
        public const string Disposed = "Disposed";
        public const string Reserved = "Reserved";
        public const string Confirmed = "Confirmed";
        public const string Returned = "Returned";
        public const string Accounted = "Accounted";
        public const string Cleared = "Cleared";
        public const string NotStarted = "NotStarted";
        public const string InProcess = "InProcess";
        public const string Finished = "Finished";
        public const string Waiting = "Waiting";
        public const string Moved = "Moved";
        public const string Advice = "Advice";
        public const string Canceled = "Canceled";
        public const string Received = "Received";
        public const string Corrupted = "Corrupted";
        public const string Stored = "Stored";
        public const string Scheduled = "Scheduled";
        public const string Converted = "Converted";
        public const string TakenOut = "TakenOut";
        public const string Stopped = "Stopped";
        public const string Booked = "Booked";
        public const string Paused = "Paused";
        public const string ToPay = "ToPay";
        public const string Paid = "Paid";
        public const string Participated = "Participated";
        public const string NotParticipated = "NotParticipated";
        public const string ApprovedBySupervisor = "ApprovedBySupervisor";
        public const string ApprovedByEmployee = "ApprovedByEmployee";
        public const string BillingLocked = "BillingLocked";
 
    }
    /// <summary>
    /// Tax classes as GUID strings; the members are the lowercase normal, reduced and none plus REV
    /// in capitals, and must be referenced by those exact names.
    /// </summary>
    public static class cTaxClasses
    {
        public const string normal  = "b0d58e99-4454-4005-b84f-a5ea2e125d7d";
        public const string reduced  = "b32e9328-a66f-49ac-b53a-76b1ca9f769f";
        public const string none  = "347c03d4-bfad-427d-8860-797db31850ec";
        public const string REV = "368903d4-bfad-427d-8860-797db31850ec";
    }

    /// <summary>
    /// Three hour-type kinds as GUID strings: Default, Absence and PaidAbsence.
    /// </summary>
    public static class cTypeOfHourTypes
    {
        public const string Default = "0e279df5-c008-4479-948b-aa51257aa914";
        public const string Absence = "b894090b-1941-4135-ad32-e6189993936b";
        public const string PaidAbsence = "50c3e792-db02-4da9-9868-094a738301a9";
    }

    
    /// <summary>
    /// Three holiday models as GUID strings, separate from the holiday GUIDs in cHolidays; no model
    /// value equals a holiday value.
    /// </summary>
    public static class cHolidayModels
    {
        public const string ProtestantAustria = "bbbca4d6-fcd7-4bda-a79c-8b2d785017c0";
        public const string RomanCatholicAustria = "da599a1f-f494-4572-b178-77acfd3be126";
        public const string RomanCatholicGerman = "887a8071-2716-40e4-8c1d-f29f3b950d79";
    }

   
    /// <summary>
    /// Field names the client filters on, named FIELD_table_field.
    /// </summary>
    public static class cConstants
    {
        /// <summary>
        /// The login name in the user table.
        /// </summary>
        public const string FIELD_Tuser_User_Name = "User_Name";
    }
}
