namespace Velrinex.Types
{
    /// <summary>
    /// 	Contains all default functions id's from Velrinex
    /// </summary>
    public static class cDefaultFunctionGUIDS
    {

        #region Static Fields
        //used from the .xload Importer to replace placeholder. DON'T DELETE/RENAME/RENEW GUIDS

        /// <summary>
        /// GetValueFromExpressionGUID
        /// </summary>
        public const string GetValueFromExpressionGUID = "4b1eaf7c-2aa9-42b8-919d-bc554baa5a93"; 
        
        /// <summary>
        /// GetValueFromExpressionText
        /// </summary>
        public const string GetValueFromExpressionText = "42815dbf-ec23-4221-91a1-728b78567da0";
        
        /// <summary>
        /// GetValueFromExpressionBoolean
        /// </summary>
        public const string GetValueFromExpressionBoolean = "9afe2738-ce6b-4f23-bcc1-e7d19831af3c";
        
        /// <summary>
        /// GetValueFromExpressionSmallInt
        /// </summary>
        public const string GetValueFromExpressionSmallInt = "20991115-6e1c-4336-900f-b739e1e5018d";
        
        /// <summary>
        /// GetValueFromExpressionInteger
        /// </summary>
        public const string GetValueFromExpressionInteger = "a00a4ab1-0605-426f-a2d6-7de1223ee3e6";
 
        /// <summary>
        /// GetValueFromExpressionDouble
        /// </summary>
        public const string GetValueFromExpressionDouble = "f7ada3d3-1fa1-4f87-a9e5-945686704573";
        
        /// <summary>
        /// GetValueFromExpressionDateTime
        /// </summary>
        public const string GetValueFromExpressionDateTime = "4dbbcf7f-1686-4b34-bfee-eafdb15bbdee";

        
        /// <summary>
        /// GetDoubleFromExternalMethod
        /// </summary>
       
        public const string GetDoubleFromExternalMethod = "ec67a20d-bc7c-4990-8324-be094c731d91";

        /// <summary>
        /// GetDataTableObject
        /// </summary>
       
        public const string GetDataTableObject = "055e5dbb-e448-418b-a8aa-dc345266a148";
        
        /// <summary>
        /// OpenDataTableObject
        /// </summary>
       
        public const string OpenDataTableObject = "bcc7ecfe-9784-4cec-85f1-40037fcfcea2"; 
        
        /// <summary>
        /// OpenDataTableObjectComplex
        /// </summary>
        public const string OpenDataTableObjectComplex = "b62da3d2-3f78-4944-9200-9ea88cdc9805";
        
        /// <summary>
        /// OpenDataTableObjectWithFilter
        /// </summary>
        
        public const string OpenDataTableObjectWithFilter = "95e087b9-bcc1-4aa8-a2f7-d14fc7e2a5e0";
        
        /// <summary>
        /// AddFilterComparision
        /// </summary>
        
        public const string AddFilterComparision = "d7e530e7-2255-4171-acc1-ce986273e10a";
        
        /// <summary>
        /// AddOrderByField
        /// </summary>
         
        public const string AddOrderByField = "cb2b509d-876e-45fd-b148-66ffbec0409e";
         
        /// <summary>
        /// ConsoleWriteLine
        /// </summary>
        public const string ConsoleWriteLine = "435eb21e-78b6-4943-aee9-dbdaf85d25d3";
        
        /// <summary>
        /// If
        /// </summary>
        
        public const string If = "e189c8b3-65db-4545-a207-0812c8faf8e7";
        
        /// <summary>
        /// EndIf
        /// </summary>
        
        public const string EndIf = "08e95530-c614-47f0-b7c5-e1e2bffb5023";
        
        /// <summary>
        /// AddNewDataTableObject
        /// </summary>
       
        public const string AddNewDataTableObject = "abdc67e1-7d49-4c3c-a418-e8030a4d83e6";

        /// <summary>
        /// SetFieldValueDataTableObject
        /// </summary>
       
        public const string SetFieldValueDataTableObject = "47d4cf59-d8a9-4aeb-a488-181338ad5334";


        /// <summary>
        /// UpdateDataTableObject
        /// </summary>
        public const string UpdateDataTableObject = "9acb9212-d1aa-435e-b423-9ec422256ed2";
        
        /// <summary>
        /// EditDataTableObject
        /// </summary>
       
        public const string EditDataTableObject = "0d953695-bed0-45b6-b538-654100e24169";
       
        /// <summary>
        /// RunThroughTableObject
        /// </summary>
        public const string RunThroughTableObject = "d1884fcc-1ff6-4c9b-a1be-15f5d6c2df07";
        
        /// <summary>
        /// GetFieldValueDataTableObject
        /// </summary>
        
        public const string GetFieldValueDataTableObject = "e3fd3f06-e191-485a-89c6-fecb13e2fd23";
        
        /// <summary>
        /// GetFieldValueDataTableObjectDouble
        /// </summary>
        
        public const string GetFieldValueDataTableObjectDouble = "82bc89ef-d25d-4fef-ac1c-0aa00cb04a69";
        
        /// <summary>
        /// GetFieldValueDataTableObjectBool
        /// </summary>
        
        public const string GetFieldValueDataTableObjectBool = "927ca001-a35a-4464-aab6-5bd96db2e882";
        
        /// <summary>
        /// GetFieldValueDataTableObjectGUID
        /// </summary>
        
        public const string GetFieldValueDataTableObjectGUID = "61ec273d-d668-4057-8eb2-3925a02cd6bc";
        
        /// <summary>
        /// GetFieldValueDataTableObjectText
        /// </summary>
        
        public const string GetFieldValueDataTableObjectText = "d4bb4f3a-612c-42c1-9460-85921c91739e";
        #endregion

    }
}
