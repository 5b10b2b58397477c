/*
 * Fills the report engine held in ListLabel2 with variables taken from data rows, key values and
 * optional caller dictionaries, then loads a design file and exports it to PDF or TIFF. Every
 * export method follows the same order: it reads or receives a ServerConnectorDataTable, registers
 * variables, and resolves the design name through GetDefaultDesignFileNameWithCheck, which uses
 * IsFileLocked to avoid a locked file. It then loads the design and calls Export with an option
 * string and either a data-provider or a sample-print argument. Variables are added to the shared
 * ListLabel2 instance and are not cleared here, and most paths end by calling Dispose and forcing
 * a garbage collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using evrilix.Reporting;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Types;
using System.Linq;
using Velrinex.Database;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Basics.Utils;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        /// <summary>
        /// Same type mapping as the export loops, for cField entries; bit is not special-cased here
        /// and, like other unlisted types, is registered as a string.
        /// </summary>
        private void RegisterFieldByType(KeyValuePair<string, cField> field)
        {
            // Exactly one variable is added per field, named by the dictionary key without an "@"
            // prefix. Each case returns at once, so no later case can add a second entry. Unlike
            // the row loops, the Type property is already an eFieldType, so no string parsing is
            // involved.
            switch (field.Value.Type)
            {
                case eFieldType.SmallInt:
                    // Convert.ToInt32 accepts a boxed number or numeric text: a short 7 and the
                    // string "7" both register 7, a null value registers 0, and text such as "abc"
                    // throws FormatException to the caller.
                    ListLabel2.Variables.Add(field.Key, Convert.ToInt32(field.Value.Value));
                    return;
                case eFieldType.Memo:
                    // A Memo value must be a byte array, and the variable holds only its length,
                    // so a 12-byte array registers 12. A null value throws NullReferenceException,
                    // and any other runtime type throws InvalidCastException.
                    ListLabel2.Variables.Add(field.Key, ((Byte[])field.Value.Value).Length);
                    return;
                case eFieldType.Double:
                    // Numeric text is parsed with the current culture, so "1,5" becomes 1.5 under
                    // a culture that uses a comma as decimal separator and 15 under one that
                    // treats the comma as a group separator.
                    ListLabel2.Variables.Add(field.Key, Convert.ToDouble(field.Value.Value));
                    return;
                default:
                    // Every unlisted type, dates included, is registered as text, so a date
                    // arrives in the design as its current-culture string form rather than as a
                    // date value.
                    ListLabel2.Variables.Add(field.Key, Convert.ToString(field.Value.Value));
                    return;
            }
        }

        /// <summary>
        /// Registers one variable for each table row, picks the design for objectName or guid, and
        /// exports it to an encrypted or plain PDF/A file. Returns the PDF path, or an empty string
        /// when there is no name or id, the table is null or empty, or the export fails.
        /// </summary>
        public async Task<String> ExportXPSBI(string objectName, string guid, ServerConnectorDataTable table, bool p, bool encryptFile, bool bLabel, cFields cFields)
        {

            // sOut is not assigned anywhere below, so every path that does not return the PDF name
            // inline ends with an empty string.
            string sOut = String.Empty;

            // A non-empty objectName is enough on its own, and so is a guid that is non-empty and
            // differs from cNil.sGuid. For example, objectName "" with a guid equal to cNil.sGuid
            // skips all work and returns an empty string without touching ListLabel2.
            if (!string.IsNullOrEmpty(objectName) || (!string.IsNullOrEmpty(guid) && guid != cNil.sGuid))
            {
                // A null table, a table with no rows, or a missing inner Table each end the call
                // with an empty string. Only the last case returns early; the first two fall
                // through to the final return and skip Dispose as well.
                if (table != null)
                {
                    if (table.RowCount > 0)
                    {
                        if (table.Table != null)
                        {
                            // Each ServerConnectorDataRow enumerated here carries one field name,
                            // value and SQL type name, so the table yields one variable per row.
                            // Names are used without an "@" prefix, unlike in the key-based export
                            // methods further down.
                            foreach (ServerConnectorDataRow dr in table)
                            {
                                // The row's SQL type name is parsed to eFieldType. Bit and tinyint
                                // become ints, long varchar becomes the byte length of its data,
                                // double and decimal become doubles, and anything else is passed
                                // through unchanged.
                                eFieldType eType = dr.MSQLType.ToEnum<eFieldType>();
                                switch (eType)
                                {
                                    case eFieldType.SmallInt:
                                    case eFieldType.Boolean:
                                        // Boolean values become 1 or 0 through Convert.ToInt32, so
                                        // true registers 1. A value held as text such as "True"
                                        // would instead throw FormatException, which is not caught
                                        // here because this loop runs before the try.
                                        ListLabel2.Variables.Add(dr.FieldName, Convert.ToInt32(dr.FieldValue));
                                        break;
                                    case eFieldType.Memo:
                                        ListLabel2.Variables.Add(dr.FieldName, ((Byte[])dr.FieldValue).Length);
                                        break;
                                    case eFieldType.Double:
                                        ListLabel2.Variables.Add(dr.FieldName, Convert.ToDouble(dr.FieldValue));
                                        break;
                                    default:
                                        // The report engine receives FieldValue unchanged, with
                                        // whatever runtime type the data layer produced for that
                                        // column.
                                        ListLabel2.Variables.Add(dr.FieldName, dr.FieldValue);
                                        break;
                                }
                            }

                            // Called outside the try block, so an exception from resolving the
                            // design name, for example one propagated from IsFileLocked, faults
                            // the returned task instead of being logged.
                            string designFilename = GetDefaultDesignFileNameWithCheck(objectName, guid, bLabel);
                            // FileInfo is used only for its Name, FullName and Extension here.
                            // Constructing it does not require the file to exist.
                            FileInfo fileInfo = new FileInfo(designFilename);

                            try
                            {
                                // Stays empty unless the bundled design beside the assembly is
                                // found, and it serves as both the Export target and the return
                                // value.
                                string tempPdfFilename = string.Empty;
                                // The bundled design beside the assembly overwrites the chosen
                                // design file before loading, so local edits to that file are
                                // replaced on every export.
                                if (!string.IsNullOrEmpty(designFilename) && (File.Exists(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name)))
                                {
                                    // Overwrite is true, so an existing file at designFilename,
                                    // including a numbered copy made by
                                    // GetDefaultDesignFileNameWithCheck, is replaced without
                                    // error.
                                    File.Copy(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name, designFilename, true);
                                    // With "C:\D\Orders.lst", p = false and guid "abc", the output
                                    // path is "C:\D\OrdersFalse_tempabc.pdf", next to the design
                                    // file. The path is left empty when no design copy exists
                                    // beside the assembly, and Export then receives an empty
                                    // target.
                                    tempPdfFilename = $"{fileInfo.FullName.Replace(fileInfo.Extension, "")}{p.ToString()}_temp{guid}.pdf";
                                    // Path.GetTempPath ends with a directory separator, so the
                                    // folder becomes an xps subfolder of the user's temp
                                    // directory. That folder is created on the first export that
                                    // reaches this point.
                                    string folder = $"{System.IO.Path.GetTempPath()}xps";
                                    bool exists = Directory.Exists(folder);
                                    if (!exists)
                                        Directory.CreateDirectory(folder);
                                    // The XCT name is the design file name with spaces and hyphens
                                    // removed, plus the bool flag: "Sales-Report 1.lst" with p =
                                    // true gives "SalesReport1True.XCT" in %TEMP%\xps.
                                    string xct = $"{folder}\\{fileInfo.Name.Replace(fileInfo.Extension, "").Replace(" ", "").Replace("-", "")}{p.ToString()}.XCT";
                                    // A fresh copy of the bundled RoundDoubleValuesToInt.XCT
                                    // overwrites the XCT file before the loop, so text written by
                                    // an earlier export does not carry over into this one.
                                    File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                                    // When the freshly copied XCT text already contains this
                                    // marker, the loop breaks on its first pass and the file is
                                    // loaded without any rewrite.
                                    string replaceText = "DoNotRunDesigner";
                                    string text;
                                    bool dexit = false;
                                    // This loop ends only through the break when the marker text
                                    // is found; if the file disappears it spins without delay,
                                    // because the Task.Delay is inside the File.Exists branch.
                                    while (!dexit)
                                    {
                                        if (File.Exists(xct))
                                        {
                                            // The full file content is read on every pass; both
                                            // the marker test and the rewrite below work on this
                                            // one string.
                                            text = File.ReadAllText(xct);
                                            if (text.Contains(replaceText))
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                                            }
                                            // The rewrite replaces each "==" with "<=" and " I "
                                            // with " 50 ". The loop runs until the copied text
                                            // contains the marker, so the whole file text becomes
                                            // the new replaceText on the next pass.
                                            replaceText = text.Replace("==", "<=");
                                            replaceText = replaceText.Replace(" I ", " 50 ");
                                            // text.Replace(text, replaceText) swaps the whole
                                            // content for replaceText. With an empty XCT file the
                                            // search string is empty, String.Replace throws
                                            // ArgumentException, and the catch below logs it.
                                            File.WriteAllText(xct, text.Replace(text, replaceText));
                                            // The 500 ms pause is the only await inside the loop,
                                            // so between passes control returns to the caller.
                                            await Task.Delay(500);
                                        }
                                    }
                                    // The XCT file is loaded first, and the design file is still
                                    // loaded right after by the if/else below, so both loads run
                                    // whenever the bundled design exists.
                                    ListLabel2.LoadFile(xct);
                                    // cFields must not be null here. A missing KSRId item, or a
                                    // value that is not a string, passes null to AddBarcode
                                    // because of the ?. and as operators.
                                    ListLabel2.AddBarcode("KSRId", cFields.Item("KSRId")?.Value as String);
                                }
                                // Only a name ending in ".lbl", compared case-sensitively, is
                                // loaded as a label. Every other name, .lst and .lsi included,
                                // goes to LoadFile, so "Tag.LBL" would also be loaded as a list.
                                if (!string.IsNullOrEmpty(designFilename) && designFilename.EndsWith(".lbl"))
                                {
                                    ListLabel2.LoadLabel(designFilename);
                                }
                                else
                                {
                                    ListLabel2.LoadFile(designFilename);
                                }

                                // The sample profile and its status are read from the cSamples
                                // singleton on every export, so a change between calls takes
                                // effect on the next export.
                                bool isSampeleProfile = cSamples.GetInstance().IsSampleProfileSet();
                                // Without a profile the status falls back to NORMAL. Only a set
                                // profile with a status other than NORMAL switches the third
                                // Export argument to the sample-print arguments.
                                eSampleStatus eSampleStatus = isSampeleProfile ? cSamples.GetInstance().getActualSatus() : eSampleStatus.NORMAL;

                                // An encrypted export adds the fixed print password and a
                                // permission flag that allows printing only. List and table
                                // designs (.lst/.lsi) get an ADO data-provider argument, with
                                // RightToLeft appended when that option is set in the
                                // configuration. A sample status other than NORMAL replaces that
                                // argument with the sample-print arguments.
                                ListLabel2.Export($"PDF::(EmbedFonts=True,PdfA=True,SecurityPassword={(encryptFile ? cUniqueFields.PRINT_PDF_PASSWORD : System.Security.SecurityElement.Escape(String.Empty))}{(encryptFile ? $",PermissionFlags={Convert.ToInt32(cUniqueFields.PdfPermissionFlags.Printing).ToString()}" : String.Empty)})", tempPdfFilename,
                                    designFilename.EndsWith(".lst") || designFilename.EndsWith(".lsi") ? (isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : $"Dataprovider(SourceType=\"ADO\", Target={table.ObjectName}, SourceName=\"MyData\"){(!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "" : ",RightToLeft")}")
                                    : isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : String.Empty);
                                // The caller receives the path built above, for example
                                // "C:\D\OrdersFalse_tempabc.pdf". Without a bundled design the
                                // returned value is the empty string, even though Export ran.
                                return tempPdfFilename;
                            }
                            catch (Exception ex)
                            {
                                // Only the exception message is logged, not the stack trace or
                                // inner exceptions. Execution then continues to the clean-up and
                                // the empty-string return.
                                Velrinex.Client.Common.Logging.Log.Error(this.GetType(), ex.Message);
                            }

                        }
                        else
                        {
                            // This early return leaves before the Dispose and collection calls
                            // below, so a table without an inner Table does not dispose the
                            // instance.
                            return String.Empty;
                        }
                        // This clean-up is reached only when the export throws, because a
                        // successful export has already returned.
                        this.Dispose();
                        // GC.Collect followed by WaitForPendingFinalizers blocks the current
                        // thread until the finalizers queued by the collection have run.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                }
            }
            return sOut;
        }

        /// <summary>
        /// Variant that registers every row value as a string. The dashBoardVariables parameter is
        /// accepted but not used in this overload.
        /// </summary>
        public async Task<String> ExportXPSBI(string objectName, string guid, ServerConnectorDataTable table, bool p, bool encryptFile,  bool bLabel, cFields cFields, IEnumerable<Tuple<string, string>> dashBoardVariables)
        {

            string sOut = String.Empty;

            // The same guard and nesting as in the other ExportXPSBI overload apply. Only variable
            // registration differs, and this overload adds no barcode.
            if (!string.IsNullOrEmpty(objectName) || (!string.IsNullOrEmpty(guid) && guid != cNil.sGuid))
            {
                if (table != null)
                {
                    if (table.RowCount > 0)
                    {
                        if (table.Table != null)
                        {
                            foreach (ServerConnectorDataRow dr in table)
                            {
                                // Every value is turned into text with ToString, so the current
                                // culture shapes numbers: 3.5 becomes "3,5" under a comma-decimal
                                // culture. A null FieldValue throws NullReferenceException before
                                // ?? is reached, and the ?? applies only if ToString itself
                                // returns null.
                                ListLabel2.Variables.Add(dr.FieldName, dr.FieldValue.ToString() ?? string.Empty);
                            }

                            string designFilename = GetDefaultDesignFileNameWithCheck(objectName, guid, bLabel);
                            FileInfo fileInfo = new FileInfo(designFilename);

                            try
                            {
                                string tempPdfFilename = string.Empty;
                                // As in the other overload, a bundled design beside the assembly
                                // overwrites designFilename and sets the PDF target; without it
                                // the target stays empty.
                                if (!string.IsNullOrEmpty(designFilename) && (File.Exists(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name)))
                                {
                                    File.Copy(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name, designFilename, true);
                                    tempPdfFilename = $"{fileInfo.FullName.Replace(fileInfo.Extension, "")}{p.ToString()}_temp{guid}.pdf";
                                    string folder = $"{System.IO.Path.GetTempPath()}xps";
                                    bool exists = Directory.Exists(folder);
                                    if (!exists)
                                        Directory.CreateDirectory(folder);
                                    // XCT names depend only on the design name and p. For example,
                                    // "Sales-Report 1.lst" with p = false gives
                                    // "SalesReport1False.XCT", which every export of that design
                                    // with the same flag shares.
                                    string xct = $"{folder}\\{fileInfo.Name.Replace(fileInfo.Extension, "").Replace(" ", "").Replace("-", "")}{p.ToString()}.XCT";
                                    File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                                    string replaceText = "DoNotRunDesigner";
                                    string text;
                                    bool dexit = false;
                                    while (!dexit)
                                    {
                                        if (File.Exists(xct))
                                        {
                                            text = File.ReadAllText(xct);
                                            if (text.Contains(replaceText))
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                                            }
                                            replaceText = text.Replace("==", "<=");
                                            replaceText = replaceText.Replace(" I ", " 50 ");
                                            File.WriteAllText(xct, text.Replace(text, replaceText));
                                            await Task.Delay(500);
                                        }
                                    }
                                    // No KSRId barcode is added in this overload. The XCT load is
                                    // followed by the normal design load below.
                                    ListLabel2.LoadFile(xct);
                                }

                                if (!string.IsNullOrEmpty(designFilename) && designFilename.EndsWith(".lbl"))
                                {
                                    ListLabel2.LoadLabel(designFilename);
                                }
                                else
                                {
                                    ListLabel2.LoadFile(designFilename);
                                }

                                bool isSampeleProfile = cSamples.GetInstance().IsSampleProfileSet();
                                eSampleStatus eSampleStatus = isSampeleProfile ? cSamples.GetInstance().getActualSatus() : eSampleStatus.NORMAL;

                                // Export options, password handling and the data-provider or
                                // sample-print argument are built exactly as in the first
                                // ExportXPSBI overload.
                                ListLabel2.Export($"PDF::(EmbedFonts=True,PdfA=True,SecurityPassword={(encryptFile ? cUniqueFields.PRINT_PDF_PASSWORD : System.Security.SecurityElement.Escape(String.Empty))}{(encryptFile ? $",PermissionFlags={Convert.ToInt32(cUniqueFields.PdfPermissionFlags.Printing).ToString()}" : String.Empty)})", tempPdfFilename,
                                    designFilename.EndsWith(".lst") || designFilename.EndsWith(".lsi") ? (isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : $"Dataprovider(SourceType=\"ADO\", Target={table.ObjectName}, SourceName=\"MyData\"){(!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "" : ",RightToLeft")}")
                                    : isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : String.Empty);
                                return tempPdfFilename;
                            }
                            catch (Exception ex)
                            {
                                Velrinex.Client.Common.Logging.Log.Error(this.GetType(), ex.Message);
                            }

                        }
                        else
                        {
                            return String.Empty;
                        }
                        // As in the first overload, this clean-up follows only a caught exception,
                        // because a successful export has already returned.
                        this.Dispose();
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                }
            }
            return sOut;
        }
        /// <summary>
        /// Reads the record through the data layer, registers key and row values as "@"-prefixed
        /// variables, and writes a 300 dpi colour TIFF to tiffFilename. Returns true only when the
        /// export does not throw and the table holds rows.
        /// </summary>
        [UsedByPlugins]
        public async Task<Boolean> ExportTIFF(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, Boolean showResult, string tiffFilename, Boolean bLabel)
        {

            Boolean bOut = false;

            // The record is read through the DataLayerMediator singleton with the key values, sort
            // order and current text language. This happens before listUniqueFieldValues is
            // checked for null, so a null list is passed to the read as it is.
            ServerConnectorDataTable table = DataLayerMediator.GetInstance().ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, orderBy, Texts.Texts.Language);
            // All three conditions must hold. Otherwise no variable is registered, Dispose is not
            // called, and false is returned.
            if (listUniqueFieldValues != null && table != null && table.RowCount > 0)
            {
                // Key values are registered first, under "@" plus the field name, so a key field
                // "Id" becomes the variable "@Id". Row values follow with the same prefix.
                foreach (UniqueFieldValues ufv in listUniqueFieldValues)
                {
                    // Empty non-blob keys get type defaults: 0 for numeric types, the nil bit for
                    // bits, the current time for time values, and an empty string for everything
                    // else.
                    if (String.IsNullOrEmpty(ufv.Value) && ufv.MsqlFieldType != eFieldType.Blob)
                    {
                        // An empty value of type Integer, SmallInt, Memo or Double registers the
                        // number 0 instead of empty text, so those design fields receive a number.
                        if (eFieldType.Integer == ufv.MsqlFieldType || eFieldType.SmallInt == ufv.MsqlFieldType || eFieldType.Memo == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType)
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, 0);
                        }
                        else
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, (!(eFieldType.Boolean == ufv.MsqlFieldType) ? (!(eFieldType.Time == ufv.MsqlFieldType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        // Reached when the value is non-empty, or when it is empty and the type is
                        // Blob. An empty Blob key registers an empty string.
                        if (String.IsNullOrEmpty(ufv.Value))
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, String.Empty);
                        }
                        else
                        {
                            if (eFieldType.Integer == ufv.MsqlFieldType ||
                               eFieldType.SmallInt == ufv.MsqlFieldType ||
                               eFieldType.Memo == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType
                               )
                            {
                                // Numeric keys, including double and decimal, go through
                                // Convert.ToInt32, which throws on text such as "1.5".
                                ListLabel2.Variables.Add("@" + ufv.FieldName, Convert.ToInt32(ufv.Value));
                            }
                            else
                            {
                                // Other types keep the key text exactly as given; for example, a
                                // key value "08:30" is registered as "08:30".
                                ListLabel2.Variables.Add("@" + ufv.FieldName, ufv.Value.ToString());
                            }
                        }
                    }
                }

                // Rows compare MSQLType as text against the enum names, which is an exact,
                // case-sensitive match: "Double" takes the numeric branch, while "double" is
                // treated as text.
                foreach (ServerConnectorDataRow dr in table)
                {
                    // DBNull.ToString returns an empty string, so a database null counts as empty
                    // here. For example, a null Integer column registers 0 and a null Boolean
                    // column registers cNil.sBit.
                    if (String.IsNullOrEmpty(dr.FieldValue.ToString()) && dr.MSQLType != eFieldType.Blob.ToString())
                    {
                        if (eFieldType.Integer.ToString() == dr.MSQLType ||
                             eFieldType.SmallInt.ToString() == dr.MSQLType ||
                             eFieldType.Memo.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType
                          )
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, 0);
                        }
                        else
                        {
                            // For Time fields the default is the current clock time with up to
                            // three fraction digits, and the FFF format drops trailing zeros:
                            // 14:05:09.120 becomes "14:05:09.12".
                            ListLabel2.Variables.Add("@" + dr.FieldName, (!(eFieldType.Boolean.ToString() == dr.MSQLType) ? (!(eFieldType.Time.ToString() == dr.MSQLType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        // Only empty Blob values reach this branch, and they register an empty
                        // string.
                        if (String.IsNullOrEmpty(dr.FieldValue.ToString()))
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                        }
                        else
                        {
                            if (eFieldType.Integer.ToString() == dr.MSQLType ||
                                eFieldType.SmallInt.ToString() == dr.MSQLType ||
                                eFieldType.Memo.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType
                              )
                            {
                                // One nested conditional picks the value type. Memo registers the
                                // byte-array length, Double parses with the current culture, and
                                // Integer or SmallInt go through Convert.ToInt32. So a row value
                                // "42" registers 42, and a 3-byte Memo registers 3.
                                ListLabel2.Variables.Add("@" + dr.FieldName, eFieldType.Memo.ToString() == dr.MSQLType ? (object)((Byte[])dr.FieldValue).Length : eFieldType.Double.ToString() == dr.MSQLType ? (object)Convert.ToDouble(dr.FieldValue) : Convert.ToInt32(dr.FieldValue));
                            }
                            else
                            {
                                // Everything else, dates and booleans with a value included, is
                                // registered as its ToString text.
                                ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                            }
                        }
                    }
                }

                // The design name is resolved after all variables are registered and outside the
                // try. A failure here faults the task and skips Dispose.
                string designFilename = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);
                FileInfo fileInfo = new FileInfo(designFilename);
                try
                {


                    string tempTiffFilename = string.Empty;
                    // As in the PDF paths, the copy runs only when a bundled file exists beside
                    // the assembly; it then overwrites the chosen design file.
                    if (!string.IsNullOrEmpty(designFilename) && (File.Exists(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name)))
                    {
                        File.Copy(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name, designFilename, true);
                        // With "C:\D\Orders.lst" and design id "abc", the temp name is
                        // "C:\D\Orders_tempabc.tiff", next to the design file; it has no flag
                        // part.
                        tempTiffFilename = $"{fileInfo.FullName.Replace(fileInfo.Extension, "")}_temp{printDesignGuid}.tiff";
                    }
                    // Label designs ignore the temp name and load designFilename directly.
                    if (!string.IsNullOrEmpty(designFilename) && designFilename.EndsWith(".lbl"))
                    {
                        ListLabel2.LoadLabel(designFilename);
                    }
                    else
                    {
                        // A non-empty .tiff name is loaded as the design here instead of the
                        // design file itself.
                        ListLabel2.LoadFile(!string.IsNullOrEmpty(tempTiffFilename) ? tempTiffFilename : designFilename);
                    }


                    bool isSampeleProfile = cSamples.GetInstance().IsSampleProfileSet();
                    eSampleStatus eSampleStatus = isSampeleProfile ? cSamples.GetInstance().getActualSatus() : eSampleStatus.NORMAL;

                  
                    // The image is written to the caller's tiffFilename, not to the temp name. The
                    // third argument follows the same data-provider or sample-print choice as the
                    // PDF exports.
                    ListLabel2.Export("TIFF (ReplacePunctuationChars = False, Grayscale=False, Resolution=300)", tiffFilename,
                        designFilename.EndsWith(".lst") || designFilename.EndsWith(".lsi") ? (isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : $"Dataprovider(SourceType=\"ADO\", Target={table.ObjectName}, SourceName=\"MyData\"){(!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "" : ",RightToLeft")}")
                        : isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : String.Empty);

                    bOut = true;
                }
                catch (Exception ex) 
                {
                    Velrinex.Client.Common.Logging.Log.Error(this.GetType(), ex.Message);
                }
                // Unlike in ExportXPSBI, clean-up runs after both success and failure, so the
                // instance is disposed whenever the table held rows.
                this.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return bOut;
        }

        /// <summary>
        /// Does the same work as the other ExportTIFF overload, with an initial one-millisecond
        /// await and a different default for empty numeric row values.
        /// </summary>
        public async Task<Boolean> ExportTIFF(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, Boolean showResult, string tiffFilename, Boolean bLabel, IEnumerable<Tuple<string, string>> dashBoardVariables)  
        {
            // The single awaited delay makes the method run asynchronously even though the rest of
            // the work is synchronous.
            await Task.Delay(1);
            Boolean bOut = false;
            // The read runs after the initial await, on whichever context the continuation resumes
            // on.
            ServerConnectorDataTable table = DataLayerMediator.GetInstance().ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, orderBy, Texts.Texts.Language);

            if (listUniqueFieldValues != null && table != null && table.RowCount > 0)
            {
                foreach (UniqueFieldValues ufv in listUniqueFieldValues)
                {
                    // Key values get the same defaults as in the other ExportTIFF overload: 0 for
                    // numeric types, cNil.sBit for Boolean, the clock time for Time, and empty
                    // text otherwise.
                    if (String.IsNullOrEmpty(ufv.Value) && ufv.MsqlFieldType != eFieldType.Blob)
                    {
                        if (eFieldType.Integer == ufv.MsqlFieldType || eFieldType.SmallInt == ufv.MsqlFieldType || eFieldType.Memo == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType)
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, 0);
                        }
                        else
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, (!(eFieldType.Boolean == ufv.MsqlFieldType) ? (!(eFieldType.Time == ufv.MsqlFieldType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(ufv.Value))
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, String.Empty);
                        }
                        else
                        {
                            if (eFieldType.Integer == ufv.MsqlFieldType ||
                               eFieldType.SmallInt == ufv.MsqlFieldType ||
                               eFieldType.Memo == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType
                               )
                            {
                                ListLabel2.Variables.Add("@" + ufv.FieldName, Convert.ToInt32(ufv.Value));
                            }
                            else
                            {
                                ListLabel2.Variables.Add("@" + ufv.FieldName, ufv.Value.ToString());
                            }
                        }
                    }
                }
                // Row values differ from the other overload only for empty numeric fields, which
                // take their default from cNil.sBit.
                foreach (ServerConnectorDataRow dr in table)
                {
                    if (String.IsNullOrEmpty(dr.FieldValue.ToString()) && dr.MSQLType != eFieldType.Blob.ToString())
                    {
                        if (eFieldType.Integer.ToString() == dr.MSQLType ||
                             eFieldType.SmallInt.ToString() == dr.MSQLType ||
                             eFieldType.Memo.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType
                          )
                        {
                            // cNil.sBit decides the default for empty numeric fields here: 0 when
                            // it is "0", otherwise 1. The other overload always uses 0.
                            ListLabel2.Variables.Add("@" + dr.FieldName, (cNil.sBit == "0") ? 0 : 1);
                        }
                        else
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, (!(eFieldType.Boolean.ToString() == dr.MSQLType) ? (!(eFieldType.Time.ToString() == dr.MSQLType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(dr.FieldValue.ToString()))
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                        }
                        else
                        {
                            if (eFieldType.Integer.ToString() == dr.MSQLType ||
                                eFieldType.SmallInt.ToString() == dr.MSQLType ||
                                eFieldType.Memo.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType
                              )
                            {
                                ListLabel2.Variables.Add("@" + dr.FieldName, eFieldType.Memo.ToString() == dr.MSQLType ? (object)((Byte[])dr.FieldValue).Length : eFieldType.Double.ToString() == dr.MSQLType ? (object)Convert.ToDouble(dr.FieldValue) : Convert.ToInt32(dr.FieldValue));
                            }
                            else
                            {
                                ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                            }
                        }
                    }
                }

                string designFilename = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);
                FileInfo fileInfo = new FileInfo(designFilename);
                try
                {

                    string tempTiffFilename = string.Empty;
                    if (!string.IsNullOrEmpty(designFilename) && (File.Exists(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name)))
                    {
                        File.Copy(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name, designFilename, true);
                        tempTiffFilename = $"{fileInfo.FullName.Replace(fileInfo.Extension, "")}_temp{printDesignGuid}.tiff";
                    }
                    if (!string.IsNullOrEmpty(designFilename) && designFilename.EndsWith(".lbl"))
                    {
                        ListLabel2.LoadLabel(designFilename);
                    }
                    else
                    {
                        ListLabel2.LoadFile(!string.IsNullOrEmpty(tempTiffFilename) ? tempTiffFilename : designFilename);
                    }

                    bool isSampeleProfile = cSamples.GetInstance().IsSampleProfileSet();
                    eSampleStatus eSampleStatus = isSampeleProfile ? cSamples.GetInstance().getActualSatus() : eSampleStatus.NORMAL;

                    // Output goes to tiffFilename at 300 dpi in colour, as in the other overload,
                    // with the same third-argument choice.
                    ListLabel2.Export("TIFF (ReplacePunctuationChars = False, Grayscale=False, Resolution=300)", tiffFilename,
                        designFilename.EndsWith(".lst") || designFilename.EndsWith(".lsi") ? (isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : $"Dataprovider(SourceType=\"ADO\", Target={table.ObjectName}, SourceName=\"MyData\"){(!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "" : ",RightToLeft")}")
                        : isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : String.Empty);

                   
                    bOut = true;
                }
                catch (Exception ex)
                {
                    Velrinex.Client.Common.Logging.Log.Error(this.GetType(), ex.Message);
                }
                // Disposal and forced collection run whether the export succeeded or was logged as
                // failed.
                this.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return bOut;
        }
        /// <summary>
        /// Always throws; this synchronous overload cannot be used.
        /// </summary>
        public String ExportXPS(string objectName, string guid, ServerConnectorDataTable table, Boolean showResult, Boolean bLabel)
        {
            throw new NotImplementedException("Spec. report print now used at server - please fix call");
        }


        /// <summary>
        /// PDF 5 export of a record read by its key values, written in colour. The returned path
        /// follows the design file name plus "_temp" and the design id; pdfFilename is not used.
        /// </summary>
        public async Task<String> ExportXPS(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, Boolean showResult, string pdfFilename, Boolean bLabel)
        {

            String sOut = String.Empty;

            // The read uses the caller's orderBy. The later ExportXPS overloads that take a p flag
            // send a fixed sort order instead.
            ServerConnectorDataTable table = DataLayerMediator.GetInstance().ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, orderBy, Texts.Texts.Language);
            if (listUniqueFieldValues != null && table != null && table.RowCount > 0)
            {

                // Key values are registered with the "@" prefix and the same type defaults as in
                // ExportTIFF, before the row values.
                foreach (UniqueFieldValues ufv in listUniqueFieldValues)
                {
                    if (String.IsNullOrEmpty(ufv.Value) && ufv.MsqlFieldType != eFieldType.Blob)
                    {
                        if (eFieldType.Integer == ufv.MsqlFieldType || eFieldType.SmallInt == ufv.MsqlFieldType || eFieldType.Memo == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType)
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, 0);
                        }
                        else
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, (!(eFieldType.Boolean == ufv.MsqlFieldType) ? (!(eFieldType.Time == ufv.MsqlFieldType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(ufv.Value))
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, String.Empty);
                        }
                        else
                        {
                            if (eFieldType.Integer == ufv.MsqlFieldType ||
                               eFieldType.SmallInt == ufv.MsqlFieldType ||
                               eFieldType.Memo == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType
                               )
                            {
                                ListLabel2.Variables.Add("@" + ufv.FieldName, Convert.ToInt32(ufv.Value));
                            }
                            else
                            {
                                ListLabel2.Variables.Add("@" + ufv.FieldName, ufv.Value.ToString());
                            }
                        }
                    }
                }
                foreach (ServerConnectorDataRow dr in table)
                {
                    if (String.IsNullOrEmpty(dr.FieldValue.ToString()) && dr.MSQLType != eFieldType.Blob.ToString())
                    {
                        if (eFieldType.Integer.ToString() == dr.MSQLType ||
                             eFieldType.SmallInt.ToString() == dr.MSQLType ||
                             eFieldType.Memo.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType
                          )
                        {
                            // Empty numeric row values register 0 in this overload, whatever
                            // cNil.sBit holds.
                            ListLabel2.Variables.Add("@" + dr.FieldName, 0);
                        }
                        else
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, (!(eFieldType.Boolean.ToString() == dr.MSQLType) ? (!(eFieldType.Time.ToString() == dr.MSQLType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(dr.FieldValue.ToString()))
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                        }
                        else
                        {
                            if (eFieldType.Integer.ToString() == dr.MSQLType ||
                                eFieldType.SmallInt.ToString() == dr.MSQLType ||
                                eFieldType.Memo.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType
                              )
                            {
                                ListLabel2.Variables.Add("@" + dr.FieldName, eFieldType.Memo.ToString() == dr.MSQLType ? (object)((Byte[])dr.FieldValue).Length : eFieldType.Double.ToString() == dr.MSQLType ? (object)Convert.ToDouble(dr.FieldValue) : Convert.ToInt32(dr.FieldValue));
                            }
                            else
                            {
                                ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                            }
                        }
                    }
                }

                // As in the other export methods, design resolution runs outside the try block.
                string designFilename = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);
                FileInfo fileInfo = new FileInfo(designFilename);


                try
                {
                     string tempPdfFilename = string.Empty;
                    if (!string.IsNullOrEmpty(designFilename) && (File.Exists(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name)))
                    {
                        File.Copy(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name, designFilename, true);
                        // The temp name has no flag: "C:\D\Orders.lst" with design id "abc" gives
                        // "C:\D\Orders_tempabc.pdf". Without a bundled design it stays empty.
                        tempPdfFilename = $"{fileInfo.FullName.Replace(fileInfo.Extension, "")}_temp{printDesignGuid}.pdf";
                        string folder = $"{System.IO.Path.GetTempPath()}xps";
                        bool exists = Directory.Exists(folder);
                        if (!exists)
                            Directory.CreateDirectory(folder);
                        // The XCT name here ends with the row count rather than the bool flag, so
                        // two runs with equal counts share the same temp file.
                        string xct = $"{folder}\\{fileInfo.Name.Replace(fileInfo.Extension, "").Replace(" ", "").Replace("-", "")}{table?.RowCount.ToString()}.XCT";
                        File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                        string replaceText = "DoNotRunDesigner";
                        string text;
                        bool dexit = false;
                        while (!dexit)
                        {
                            if (File.Exists(xct))
                            {
                                text = File.ReadAllText(xct);
                                if (text.Contains(replaceText))
                                {
                                    break;
                                }
                                else
                                {
                                    File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                                }
                                replaceText = text.Replace("==", "<=");
                                replaceText = replaceText.Replace(" I ", " 50 ");
                                File.WriteAllText(xct,text.Replace(text, replaceText));
                                await Task.Delay(500);
                            }
                        }

                        // The XCT load is followed by the design load in the if/else below.
                        ListLabel2.LoadFile(xct);
                    }

                    if (!string.IsNullOrEmpty(designFilename) && designFilename.EndsWith(".lbl"))
                    {
                        ListLabel2.LoadLabel(designFilename);
                    }
                    else
                    {
                        ListLabel2.LoadFile(designFilename);
                    }

                    bool isSampeleProfile = cSamples.GetInstance().IsSampleProfileSet();
                    eSampleStatus eSampleStatus = isSampeleProfile ? cSamples.GetInstance().getActualSatus() : eSampleStatus.NORMAL;

                    string color = "";

                    // The colour option is set unconditionally, so every export from this method
                    // is in colour.
                    color = ",Grayscale=False";
                    // This is a PDF5 export with embedded fonts and PDF/A compliance. No password
                    // or permission flags are set here, unlike in ExportXPSBI with encryptFile.
                    ListLabel2.Export($"PDF5::(EmbedFonts=True,PdfaCompliant=True{color})", tempPdfFilename,
                         designFilename.EndsWith(".lst") || designFilename.EndsWith(".lsi") ? (isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : $"Dataprovider(SourceType=\"ADO\", Target={table.ObjectName}, SourceName=\"MyData\"){(!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "" : ",RightToLeft")}")
                                                : isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : String.Empty);

                    // sOut is set only after Export returns, so a caught exception leaves the
                    // empty string in place.
                    sOut = tempPdfFilename;
                }
                catch (Exception ex)
                {
                    Velrinex.Client.Common.Logging.Log.Error(this.GetType(), ex.Message);
                }
                // Clean-up runs on both outcomes, once the table has held rows.
                this.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return sOut;
        }

        public async Task<String> ExportXPS(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, Boolean showResult, string pdfFilename, Boolean bLabel, IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            await Task.Delay(1);
            String sOut = String.Empty;

            ServerConnectorDataTable table = DataLayerMediator.GetInstance().ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, orderBy, Texts.Texts.Language);
            if (listUniqueFieldValues != null && table != null && table.RowCount > 0)
            {

                // Key and row registration match the dashboard ExportTIFF overload, including the
                // cNil.sBit-based default for empty numeric rows.
                foreach (UniqueFieldValues ufv in listUniqueFieldValues)
                {
                    if (String.IsNullOrEmpty(ufv.Value) && ufv.MsqlFieldType != eFieldType.Blob)
                    {
                        if (eFieldType.Integer == ufv.MsqlFieldType || eFieldType.SmallInt == ufv.MsqlFieldType || eFieldType.Memo == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType)
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, 0);
                        }
                        else
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, (!(eFieldType.Boolean == ufv.MsqlFieldType) ? (!(eFieldType.Time == ufv.MsqlFieldType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(ufv.Value))
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, String.Empty);
                        }
                        else
                        {
                            if (eFieldType.Integer == ufv.MsqlFieldType ||
                               eFieldType.SmallInt == ufv.MsqlFieldType ||
                               eFieldType.Memo == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType
                               )
                            {
                                ListLabel2.Variables.Add("@" + ufv.FieldName, Convert.ToInt32(ufv.Value));
                            }
                            else
                            {
                                ListLabel2.Variables.Add("@" + ufv.FieldName, ufv.Value.ToString());
                            }
                        }
                    }
                }
                foreach (ServerConnectorDataRow dr in table)
                {
                    if (String.IsNullOrEmpty(dr.FieldValue.ToString()) && dr.MSQLType != eFieldType.Blob.ToString())
                    {
                        if (eFieldType.Integer.ToString() == dr.MSQLType ||
                             eFieldType.SmallInt.ToString() == dr.MSQLType ||
                             eFieldType.Memo.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType
                          )
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, (cNil.sBit == "0") ? 0 : 1);
                        }
                        else
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, (!(eFieldType.Boolean.ToString() == dr.MSQLType) ? (!(eFieldType.Time.ToString() == dr.MSQLType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(dr.FieldValue.ToString()))
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                        }
                        else
                        {
                            if (eFieldType.Integer.ToString() == dr.MSQLType ||
                                eFieldType.SmallInt.ToString() == dr.MSQLType ||
                                eFieldType.Memo.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType
                              )
                            {
                                ListLabel2.Variables.Add("@" + dr.FieldName, eFieldType.Memo.ToString() == dr.MSQLType ? (object)((Byte[])dr.FieldValue).Length : eFieldType.Double.ToString() == dr.MSQLType ? (object)Convert.ToDouble(dr.FieldValue) : Convert.ToInt32(dr.FieldValue));
                            }
                            else
                            {
                                ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                            }
                        }
                    }
                }

                string designFilename = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);
                FileInfo fileInfo = new FileInfo(designFilename);


                try
                {
                    string tempPdfFilename = string.Empty;
                    if (!string.IsNullOrEmpty(designFilename) && (File.Exists(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name)))
                    {
                        File.Copy(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name, designFilename, true);
                        tempPdfFilename = $"{fileInfo.FullName.Replace(fileInfo.Extension, "")}_temp{printDesignGuid}.pdf";
                        string folder = $"{System.IO.Path.GetTempPath()}xps";
                        bool exists = Directory.Exists(folder);
                        if (!exists)
                            Directory.CreateDirectory(folder);
                        // The XCT name uses the row count: "Sales-Report 1.lst" with 3 rows gives
                        // "SalesReport13.XCT" in the xps temp folder.
                        string xct = $"{folder}\\{fileInfo.Name.Replace(fileInfo.Extension, "").Replace(" ", "").Replace("-", "")}{table?.RowCount.ToString()}.XCT";
                        File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                        string replaceText = "DoNotRunDesigner";
                        string text;
                        bool dexit = false;
                        while (!dexit)
                        {
                            if (File.Exists(xct))
                            {
                                text = File.ReadAllText(xct);
                                if (text.Contains(replaceText))
                                {
                                    break;
                                }
                                else
                                {
                                    File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                                }
                                replaceText = text.Replace("==", "<=");
                                replaceText = replaceText.Replace(" I ", " 50 ");
                                File.WriteAllText(xct, text.Replace(text, replaceText));
                                await Task.Delay(500);
                            }
                        }
                        ListLabel2.LoadFile(xct);
                    }

                    if (!string.IsNullOrEmpty(designFilename) && designFilename.EndsWith(".lbl"))
                    {
                        ListLabel2.LoadLabel(designFilename);
                    }
                    else
                    {
                        ListLabel2.LoadFile(designFilename);
                    }

                    // Only dashboard entries whose names contain "@" are registered. They are
                    // added after the design has been loaded.
                    foreach (Tuple<string, string> dashBoardVariable in (dashBoardVariables ?? Enumerable.Empty<Tuple<string, string>>()).Where(w => w.Item1.Contains("@")))
                    {
                        // Dashboard values are registered as text under their own names, so
                        // ("@Region", "North") adds "@Region" with the text "North". An entry
                        // named "Region", without "@", is dropped by the filter above.
                        ListLabel2.Variables.Add(dashBoardVariable.Item1, dashBoardVariable.Item2);
                    }

                    bool isSampeleProfile = cSamples.GetInstance().IsSampleProfileSet();
                    eSampleStatus eSampleStatus = isSampeleProfile ? cSamples.GetInstance().getActualSatus() : eSampleStatus.NORMAL;

                    string color = "";

                    color = ",Grayscale=False";

                    // The export arguments match those of the ExportXPS overload without dashboard
                    // variables.
                    ListLabel2.Export($"PDF5::(EmbedFonts=True,PdfaCompliant=True{color})", tempPdfFilename,
                                         designFilename.EndsWith(".lst") || designFilename.EndsWith(".lsi") ? (isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : $"Dataprovider(SourceType=\"ADO\", Target={table.ObjectName}, SourceName=\"MyData\"){(!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "" : ",RightToLeft")}")
                                                                                             : isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : String.Empty);
                    // The returned path is the temp PDF name built above, or empty when no bundled
                    // design was found.
                    sOut = tempPdfFilename;
                }
                catch (Exception ex) 
                {
                    Velrinex.Client.Common.Logging.Log.Error(this.GetType(), ex.Message);
                }
                this.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return sOut;
        }

        /// <summary>
        /// Extends the dashboard ExportXPS overload with caller-supplied variables, which are added
        /// after the design load and after the dashboard entries.
        /// </summary>
        public async Task<String> ExportXPS(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, Boolean showResult, string pdfFilename, Boolean bLabel, Dictionary<string, object> additionalVariables,  IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            await Task.Delay(1);
            String sOut = String.Empty;

            ServerConnectorDataTable table = DataLayerMediator.GetInstance().ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, orderBy, Texts.Texts.Language);
            if (listUniqueFieldValues != null && table != null && table.RowCount > 0)
            {

                foreach (UniqueFieldValues ufv in listUniqueFieldValues)
                {
                    if (String.IsNullOrEmpty(ufv.Value) && ufv.MsqlFieldType != eFieldType.Blob)
                    {
                        if (eFieldType.Integer == ufv.MsqlFieldType || eFieldType.SmallInt == ufv.MsqlFieldType || eFieldType.Memo == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType || eFieldType.Double == ufv.MsqlFieldType)
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, 0);
                        }
                        else
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, (!(eFieldType.Boolean == ufv.MsqlFieldType) ? (!(eFieldType.Time == ufv.MsqlFieldType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(ufv.Value))
                        {
                            ListLabel2.Variables.Add("@" + ufv.FieldName, String.Empty);
                        }
                        else
                        {
                            if (eFieldType.Integer == ufv.MsqlFieldType ||
                               eFieldType.SmallInt == ufv.MsqlFieldType ||
                               eFieldType.Memo == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType ||
                               eFieldType.Double == ufv.MsqlFieldType
                               )
                            {
                                ListLabel2.Variables.Add("@" + ufv.FieldName, Convert.ToInt32(ufv.Value));
                            }
                            else
                            {
                                ListLabel2.Variables.Add("@" + ufv.FieldName, ufv.Value.ToString());
                            }
                        }
                    }
                }
                foreach (ServerConnectorDataRow dr in table)
                {
                    if (String.IsNullOrEmpty(dr.FieldValue.ToString()) && dr.MSQLType != eFieldType.Blob.ToString())
                    {
                        if (eFieldType.Integer.ToString() == dr.MSQLType ||
                             eFieldType.SmallInt.ToString() == dr.MSQLType ||
                             eFieldType.Memo.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType ||
                             eFieldType.Double.ToString() == dr.MSQLType
                          )
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, (cNil.sBit == "0") ? 0 : 1);
                        }
                        else
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, (!(eFieldType.Boolean.ToString() == dr.MSQLType) ? (!(eFieldType.Time.ToString() == dr.MSQLType) ? String.Empty : DateTime.Now.ToString("HH:mm:ss.FFF")) : cNil.sBit));
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(dr.FieldValue.ToString()))
                        {
                            ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                        }
                        else
                        {
                            if (eFieldType.Integer.ToString() == dr.MSQLType ||
                                eFieldType.SmallInt.ToString() == dr.MSQLType ||
                                eFieldType.Memo.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType ||
                                eFieldType.Double.ToString() == dr.MSQLType
                              )
                            {
                                ListLabel2.Variables.Add("@" + dr.FieldName, eFieldType.Memo.ToString() == dr.MSQLType ? (object)((Byte[])dr.FieldValue).Length : eFieldType.Double.ToString() == dr.MSQLType ? (object)Convert.ToDouble(dr.FieldValue) : Convert.ToInt32(dr.FieldValue));
                            }
                            else
                            {
                                ListLabel2.Variables.Add("@" + dr.FieldName, dr.FieldValue.ToString());
                            }
                        }
                    }
                }

                // Design resolution again runs before the try, so its exceptions fault the task.
                string designFilename = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);
                FileInfo fileInfo = new FileInfo(designFilename);

                try
                {
                    string tempPdfFilename = string.Empty;
                    if (!string.IsNullOrEmpty(designFilename) && (File.Exists(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name)))
                    {
                        File.Copy(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name, designFilename, true);
                        tempPdfFilename = $"{fileInfo.FullName.Replace(fileInfo.Extension, "")}_temp{printDesignGuid}.pdf";
                        string folder = $"{System.IO.Path.GetTempPath()}xps";
                        bool exists = Directory.Exists(folder);
                        if (!exists)
                            Directory.CreateDirectory(folder);
                        string xct = $"{folder}\\{fileInfo.Name.Replace(fileInfo.Extension, "").Replace(" ", "").Replace("-", "")}{table?.RowCount.ToString()}.XCT";
                        File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                        string replaceText = "DoNotRunDesigner";
                        string text;
                        bool dexit = false;
                        while (!dexit)
                        {
                            if (File.Exists(xct))
                            {
                                text = File.ReadAllText(xct);
                                if (text.Contains(replaceText))
                                {
                                    break;
                                }
                                else
                                {
                                    File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                                }
                                replaceText = text.Replace("==", "<=");
                                replaceText = replaceText.Replace(" I ", " 50 ");
                                File.WriteAllText(xct, text.Replace(text, replaceText));
                                await Task.Delay(500);
                            }
                        }
                        ListLabel2.LoadFile(xct);
                    }

                    if (!string.IsNullOrEmpty(designFilename) && designFilename.EndsWith(".lbl"))
                    {
                        ListLabel2.LoadLabel(designFilename);
                    }
                    else
                    {
                        ListLabel2.LoadFile(designFilename);
                    }

                    // A null dashBoardVariables is treated as an empty sequence. A tuple whose
                    // Item1 is null, or a null tuple, throws inside the Where filter and is logged
                    // by the catch.
                    foreach (Tuple<string, string> dashBoardVariable in (dashBoardVariables ?? Enumerable.Empty<Tuple<string, string>>()).Where(w => w.Item1.Contains("@")))
                    {
                        ListLabel2.Variables.Add(dashBoardVariable.Item1, dashBoardVariable.Item2);
                    }

                    bool isSampeleProfile = cSamples.GetInstance().IsSampleProfileSet();
                    eSampleStatus eSampleStatus = isSampeleProfile ? cSamples.GetInstance().getActualSatus() : eSampleStatus.NORMAL;

                    // additionalVariables must not be null, or this loop throws and the export is
                    // logged as failed. Null values are registered as empty strings.
                    foreach (string key in additionalVariables.Keys)
                        if (additionalVariables[key] == null)
                            ListLabel2.Variables.Add(key, String.Empty);
                        else
                            ListLabel2.Variables.Add(key, additionalVariables[key]);


                    string color = "";

                    color = ",Grayscale=False";

                    // Export uses the same PDF5 colour options and third-argument choice as the
                    // other key-based ExportXPS overloads.
                    ListLabel2.Export($"PDF5::(EmbedFonts=True,PdfaCompliant=True{color})", tempPdfFilename,
                                         designFilename.EndsWith(".lst") || designFilename.EndsWith(".lsi") ? (isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : $"Dataprovider(SourceType=\"ADO\", Target={table.ObjectName}, SourceName=\"MyData\"){(!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "" : ",RightToLeft")}")
                                                                                             : isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : String.Empty);
                    sOut = tempPdfFilename;
                }
                catch (Exception ex)
                {
                    Velrinex.Client.Common.Logging.Log.Error(this.GetType(), ex.Message);
                }
                this.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return sOut;
        }

        /// <summary>
        /// Reads the record twice with fixed sort orders and merges the results. It then registers
        /// every row value as text without a prefix and exports a PDF whose name includes p and
        /// guid.
        /// </summary>
        public async Task<String> ExportXPS(string objectName, string guid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy cOrderBy, Boolean p, Boolean bLabel, IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            await Task.Delay(1);
            String sOut = String.Empty;
            // The sort order sent to this read is fixed to the "@PROCESSING" field.
            ServerConnectorDataTable table = DataLayerMediator.GetInstance().ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, new cOrderBy { OrderByFields = { new cOrderByField("@PROCESSING", true) } }, Texts.Texts.Language);

            // Only the table is checked here. listUniqueFieldValues goes to both reads without a
            // null check, and no key variables are registered in this overload.
            if (table != null && table.RowCount > 0)
            {
                // The extra boolean in this call selects a different read overload; the rows from
                // both reads are exported through one data provider.
                table.Table.Merge(DataLayerMediator.GetInstance().ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, new cOrderBy { OrderByFields = { new cOrderByField("@WERT", false) } }, true, Texts.Texts.Language).Table);
                
                // DataTable.Merge appends the rows of the second read, or updates rows that share
                // a primary key when the table defines one. The loop therefore registers variables
                // from the combined rows of both reads.
                foreach (ServerConnectorDataRow dr in table)
                {
                    // As in the second ExportXPSBI overload, values become text through ToString,
                    // and names carry no "@" prefix.
                    ListLabel2.Variables.Add(dr.FieldName, dr.FieldValue.ToString() ?? string.Empty);
                }

                string designFilename = GetDefaultDesignFileNameWithCheck(objectName, guid, bLabel);
                FileInfo fileInfo = new FileInfo(designFilename);

                try
                {

                    string tempPdfFilename = string.Empty;
                    if (!string.IsNullOrEmpty(designFilename) && (File.Exists(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name)))
                    {
                        File.Copy(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name, designFilename, true);
                        // With "C:\D\Orders.lst", p = true and guid "abc", the target is
                        // "C:\D\OrdersTrue_tempabc.pdf".
                        tempPdfFilename = $"{fileInfo.FullName.Replace(fileInfo.Extension, "")}{p.ToString()}_temp{guid}.pdf";
                        string folder = $"{System.IO.Path.GetTempPath()}xps";
                        bool exists = Directory.Exists(folder);
                        if (!exists)
                            Directory.CreateDirectory(folder);
                        // The XCT name uses p, so exports of one design with the same flag share
                        // "OrdersTrue.XCT" in the xps temp folder.
                        string xct = $"{folder}\\{fileInfo.Name.Replace(fileInfo.Extension, "").Replace(" ", "").Replace("-", "")}{p.ToString()}.XCT";
                        File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                        string replaceText = "DoNotRunDesigner";
                        string text;
                        bool dexit = false;
                        while (!dexit)
                        {
                            if (File.Exists(xct))
                            {
                                text = File.ReadAllText(xct);
                                if (text.Contains(replaceText))
                                {
                                    break;
                                }
                                else
                                {
                                    File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                                }
                                replaceText = text.Replace("==", "<=");
                                replaceText = replaceText.Replace(" I ", " 50 ");
                                File.WriteAllText(xct, text.Replace(text, replaceText));
                                await Task.Delay(500);
                            }
                        }
                        ListLabel2.LoadFile(xct);
                    }

                    if (!string.IsNullOrEmpty(designFilename) && designFilename.EndsWith(".lbl"))
                    {
                        ListLabel2.LoadLabel(designFilename);
                    }
                    else
                    {
                        ListLabel2.LoadFile(designFilename);
                    }

                    foreach (Tuple<string, string> dashBoardVariable in (dashBoardVariables ?? Enumerable.Empty<Tuple<string, string>>()).Where(w => w.Item1.Contains("@")))
                    {
                        ListLabel2.Variables.Add(dashBoardVariable.Item1, dashBoardVariable.Item2);
                    }

                    bool isSampeleProfile = cSamples.GetInstance().IsSampleProfileSet();
                    eSampleStatus eSampleStatus = isSampeleProfile ? cSamples.GetInstance().getActualSatus() : eSampleStatus.NORMAL;

                    string color = "";

                    color = ",Grayscale=False";

                    // The third argument names table.ObjectName as the ADO target, so the design
                    // reads the merged rows through the "MyData" source name.
                    ListLabel2.Export($"PDF5::(EmbedFonts=True,PdfaCompliant=True{color})", tempPdfFilename,
                                         designFilename.EndsWith(".lst") || designFilename.EndsWith(".lsi") ? (isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : $"Dataprovider(SourceType=\"ADO\", Target={table.ObjectName}, SourceName=\"MyData\"){(!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "" : ",RightToLeft")}")
                                                                                             : isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : String.Empty);

                    sOut = tempPdfFilename;
                }
                catch (Exception ex)
                {
                    Velrinex.Client.Common.Logging.Log.Error(this.GetType(), ex.Message);
                }
                this.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return sOut;
        }

        /// <summary>
        /// Works like the preceding two-read overload, plus caller-supplied variables added after
        /// the dashboard entries.
        /// </summary>
        public async Task<String> ExportXPS(string objectName, string guid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy cOrderBy, Boolean p, Boolean bLabel, Dictionary<string, object> additionalVariables, IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            await Task.Delay(1);
            String sOut = String.Empty;
            ServerConnectorDataTable table = DataLayerMediator.GetInstance().ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, new cOrderBy { OrderByFields = { new cOrderByField("@PROCESSING", true) } }, Texts.Texts.Language);

            if (table != null && table.RowCount > 0)
            {
                // Merges the second, "@WERT"-sorted read into the first table, as in the overload
                // above.
                table.Table.Merge(DataLayerMediator.GetInstance().ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, new cOrderBy { OrderByFields = { new cOrderByField("@WERT", false) } }, true, Texts.Texts.Language).Table);

                foreach (ServerConnectorDataRow dr in table)
                {
                    ListLabel2.Variables.Add(dr.FieldName, dr.FieldValue.ToString() ?? string.Empty);
                }

                string designFilename = GetDefaultDesignFileNameWithCheck(objectName, guid, bLabel);
                FileInfo fileInfo = new FileInfo(designFilename);


                try
                {
                    string tempPdfFilename = string.Empty;
                    if (!string.IsNullOrEmpty(designFilename) && (File.Exists(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name)))
                    {
                        File.Copy(this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + fileInfo.Name, designFilename, true);
                        tempPdfFilename = $"{fileInfo.FullName.Replace(fileInfo.Extension, "")}{p.ToString()}_temp{guid}.pdf";
                        string folder = $"{System.IO.Path.GetTempPath()}xps";
                        bool exists = Directory.Exists(folder);
                        if (!exists)
                            Directory.CreateDirectory(folder);
                        string xct = $"{folder}\\{fileInfo.Name.Replace(fileInfo.Extension, "").Replace(" ", "").Replace("-", "")}{p.ToString()}.XCT";
                        File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                        string replaceText = "DoNotRunDesigner";
                        string text;
                        bool dexit = false;
                        while (!dexit)
                        {
                            if (File.Exists(xct))
                            {
                                text = File.ReadAllText(xct);
                                if (text.Contains(replaceText))
                                {
                                    break;
                                }
                                else
                                {
                                    File.Copy($"{this.GetType().Assembly.Location.Replace("AlnoVan.dll", string.Empty) + "RoundDoubleValuesToInt.XCT"}", xct, true);
                                }
                                replaceText = text.Replace("==", "<=");
                                replaceText = replaceText.Replace(" I ", " 50 ");
                                File.WriteAllText(xct, text.Replace(text, replaceText));
                                await Task.Delay(500);
                            }
                        }
                        ListLabel2.LoadFile(xct);
                    }

                    if (!string.IsNullOrEmpty(designFilename) && designFilename.EndsWith(".lbl"))
                    {
                        ListLabel2.LoadLabel(designFilename);
                    }
                    else
                    {
                        ListLabel2.LoadFile(designFilename);
                    }

                    foreach (Tuple<string, string> dashBoardVariable in (dashBoardVariables ?? Enumerable.Empty<Tuple<string, string>>()).Where(w => w.Item1.Contains("@")))
                    {
                        ListLabel2.Variables.Add(dashBoardVariable.Item1, dashBoardVariable.Item2);
                    }

                    bool isSampeleProfile = cSamples.GetInstance().IsSampleProfileSet();
                    eSampleStatus eSampleStatus = isSampeleProfile ? cSamples.GetInstance().getActualSatus() : eSampleStatus.NORMAL;

                    // additionalVariables is read without a null check, so passing null throws
                    // inside the try, and the method returns an empty string.
                    foreach (string key in additionalVariables.Keys)
                        if (additionalVariables[key] == null)
                            ListLabel2.Variables.Add(key, String.Empty);
                        else
                           ListLabel2.Variables.Add(key, additionalVariables[key]);
                      

                    string color = "";

                    color = ",Grayscale=False";

                    // The export call matches the preceding overload, so the caller-supplied
                    // variables sit beside the row and dashboard variables.
                    ListLabel2.Export($"PDF5::(EmbedFonts=True,PdfaCompliant=True{color})", tempPdfFilename,
                                         designFilename.EndsWith(".lst") || designFilename.EndsWith(".lsi") ? (isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : $"Dataprovider(SourceType=\"ADO\", Target={table.ObjectName}, SourceName=\"MyData\"){(!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "" : ",RightToLeft")}")
                                                                                             : isSampeleProfile && eSampleStatus != eSampleStatus.NORMAL ? cPrintingUtils.getArgumentsForSamplePrint(eSampleStatus, printMode.bLabel, false) : String.Empty);

                    sOut = tempPdfFilename;
                }
                catch (Exception ex)
                {
                    Velrinex.Client.Common.Logging.Log.Error(this.GetType(), ex.Message);
                }
                this.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return sOut;
        }
        /// <summary>
        /// Gets the default design filename depending on the the guid aquired.
        /// </summary>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="printDesignGuid">The print design unique identifier.</param>
        /// <param name="bLabel">if true for label design. </param>
        public static string GetDefaultDesignFileName(string objectName, string printDesignGuid, Boolean bLabel)
        {
            // result is assigned on both paths below, so the empty initial value is not what
            // callers receive.
            string result = string.Empty;

            // A design id other than the nil guid takes precedence over the object name when the
            // file name is built.
            if (!string.IsNullOrEmpty(printDesignGuid) && printDesignGuid != cNil.sGuid)
            {
                // The label flag chooses the label extension; otherwise the list extension is
                // used. The prefix constant is placed between the id or name and the extension.
                if (!bLabel)
                    result = $"{printDesignGuid}{cUniqueFields.PRINT_DESIGN_TEMPLATE_PREFIX}{cDefaultMedia.LL_DESIGNTEMPLATE_FILE_EXTENSION_DEFAULT}";
                else
                    result = $"{printDesignGuid}{cUniqueFields.PRINT_DESIGN_TEMPLATE_PREFIX}{cDefaultMedia.LL_DESIGNTEMPLATE_LABEL_EXTENSION_DEFAULT}";
                // With design id "abc" and bLabel false, the name is "abc" followed by the prefix
                // constant and the list extension; objectName is ignored.
                return result;

            }
            // Without a usable id, the object name is used even when it is empty, in which case
            // the name consists of the prefix and the extension only.
            if (!bLabel)
                result = $"{objectName}{cUniqueFields.PRINT_DESIGN_TEMPLATE_PREFIX}{cDefaultMedia.LL_DESIGNTEMPLATE_FILE_EXTENSION_DEFAULT}";
            else
                result = $"{objectName}{cUniqueFields.PRINT_DESIGN_TEMPLATE_PREFIX}{cDefaultMedia.LL_DESIGNTEMPLATE_LABEL_EXTENSION_DEFAULT}";

            return result;
        }
        /// <summary>
        /// Gets the default design file name with check.
        /// </summary>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="printDesignGuid">The print design unique identifier.</param>
        /// <param name="bLabel">if true for label designs.</param>
        public static string GetDefaultDesignFileNameWithCheck(string objectName, string printDesignGuid, Boolean bLabel)
        {

            // The candidate path is relative, so it resolves against the current working
            // directory.
            string result = GetDefaultDesignFileName(objectName, printDesignGuid, bLabel);
            // sfile holds the numbered candidate; it stays empty until the first pass of the loop.
            string sfile;
            // FullName of this FileInfo gives the absolute path from which the numbered names are
            // built.
            FileInfo designInfo = new FileInfo(result);

            // Returns the plain design name when the file does not exist yet or can be opened
            // exclusively; only a locked existing file leads to a numbered copy.
            if (!File.Exists(result) || !IsFileLocked(designInfo))
            {
                return result;
            }

            // The counter starts at 1 and rises by one on every pass, including passes that end in
            // an exception.
            int i = 1;
            sfile = string.Empty;
            // Probes numbered names (for example "Orders1.lst", then the next number) until one
            // does not exist, deleting each numbered candidate that is found on the way; a failing
            // delete is logged and the next number is tried.
            while (designInfo.Exists)
            {
                try
                {
                    // On the first pass sfile is empty, so the else branch builds "Orders1.lst".
                    // If that file exists, the next pass deletes it and wraps the same name again.
                    // Because the file is now gone, the loop ends with sfile = "Orders1.lst".
                    if (sfile != string.Empty)
                    {
                        designInfo.Delete();
                        designInfo = new FileInfo(sfile);
                    }
                    else
                    {
                        // Inserts the counter before the extension: with i = 1,
                        // "C:\Designs\Orders.lst" becomes "C:\Designs\Orders1.lst". Replace
                        // removes every occurrence of the extension text, not only the last one.
                        sfile = $"{designInfo.FullName.Replace(designInfo.Extension, "")}{i}{designInfo.Extension}";
                        designInfo = new FileInfo(sfile);
                    }
                }
                catch (Exception e)
                {
                    // When deleting "Orders1.lst" fails, the next candidate is built from that
                    // name rather than from the original: with i = 2 it becomes "Orders12.lst".
                    Velrinex.Client.Common.Logging.Log.Error(typeof(VelrinexListLabel), e.Message);
                    sfile = $"{designInfo.FullName.Replace(designInfo.Extension, "")}{i}{designInfo.Extension}";
                    designInfo = new FileInfo(sfile);
                }
                i++;
            }

            if (sfile == result)
            {
                return sfile;
            }
            // designInfo is reset to the original design so that the copy below reads from it.
            designInfo = new FileInfo(result);
            // The locked original is copied to the free numbered name, so the caller always loads
            // a fresh copy rather than the locked file. CopyTo does not overwrite, and the loop
            // has just made sure that the name is free.
            designInfo.CopyTo(sfile);
            // The numbered copy is returned, and the locked original stays where it is.
            return sfile;
        }
        /// <summary>
        /// Probes whether a file can be opened for exclusive read-write access.
        /// GetDefaultDesignFileNameWithCheck uses the result to decide whether the default design
        /// must be copied.
        /// </summary>
        protected static Boolean IsFileLocked(FileInfo file)
        {
            // Declared outside the try so that the finally block can close it.
            FileStream stream = null;
            try
            {
                // Opening with FileShare.None fails with an IOException whenever another handle is
                // open on the file. A missing file also counts as locked, which is why the caller
                // checks File.Exists first.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // The stream is closed in every case, so the probe itself never keeps the file
                // locked.
                if (stream != null)
                    stream.Close();
            }
            // Reached only when the exclusive open succeeded. Only IOException is caught, so an
            // UnauthorizedAccessException, for example for a read-only file, propagates to the
            // caller.
            return false;
        }

    }

}
