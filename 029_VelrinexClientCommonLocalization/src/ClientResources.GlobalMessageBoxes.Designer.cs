namespace Velrinex.Client.Common.Localization {
    using Velrinex.Client.Common.Utils;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class ClientResources {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Daten wie &quot;Aktualisieren Sie Ihre Parameter.&quot; ähnelt.
        /// </summary>
        public static string Global__ExecuteReportButton_Tooltip {
            get {
                return ResourceManager.GetString("Global__ExecuteReportButton_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zurück ähnelt.
        /// </summary>
        public static string Global__expiredPasswordControl_BackBtn_Content {
            get {
                return ResourceManager.GetString("Global__expiredPasswordControl_BackBtn_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ihr Passwort ist abgelaufen! ähnelt.
        /// </summary>
        public static string Global__expiredPasswordControl_Header {
            get {
                return ResourceManager.GetString("Global__expiredPasswordControl_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Seite aktualisieren ähnelt.
        /// </summary>
        public static string Global__expiredPasswordControl_SaveBtn_Content {
            get {
                return ResourceManager.GetString("Global__expiredPasswordControl_SaveBtn_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte füllen Sie alle Berichtsparameter aus. ähnelt.
        /// </summary>
        public static string Global__FillInReportParametersMessage_Text {
            get {
                return ResourceManager.GetString("Global__FillInReportParametersMessage_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Filterkriterien konnten nicht geladen werden. Bitte überprüfen Sie die Filterkriterien erneut. ähnelt.
        /// </summary>
        public static string Global__filterFailed_Text {
            get {
                return ResourceManager.GetString("Global__filterFailed_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anwendungslinks generieren ähnelt.
        /// </summary>
        public static string Global__generateAppLink_Text {
            get {
                return ResourceManager.GetString("Global__generateAppLink_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter zurücksetzen ähnelt.
        /// </summary>
        public static string Global__giClearFilter_Text {
            get {
                return ResourceManager.GetString("Global__giClearFilter_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktivieren ähnelt.
        /// </summary>
        public static string Global__grdActivate_Tooltip {
            get {
                return ResourceManager.GetString("Global__grdActivate_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Löschen ähnelt.
        /// </summary>
        public static string Global__grdDelete_Tooltip {
            get {
                return ResourceManager.GetString("Global__grdDelete_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ändern ähnelt.
        /// </summary>
        public static string Global__grdEdit_Tooltip {
            get {
                return ResourceManager.GetString("Global__grdEdit_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Umbenennen ähnelt.
        /// </summary>
        public static string Global__grdRename_Tooltip {
            get {
                return ResourceManager.GetString("Global__grdRename_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sichtbarkeit ändern ähnelt.
        /// </summary>
        public static string Global__grdSetVisibility_Tooltip {
            get {
                return ResourceManager.GetString("Global__grdSetVisibility_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fr. ähnelt.
        /// </summary>
        public static string Global__hdFriday_Text {
            get {
                return ResourceManager.GetString("Global__hdFriday_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verlauf ähnelt.
        /// </summary>
        public static string Global__hdHistory_Text {
            get {
                return ResourceManager.GetString("Global__hdHistory_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mo. ähnelt.
        /// </summary>
        public static string Global__hdMonday_Text {
            get {
                return ResourceManager.GetString("Global__hdMonday_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sa. ähnelt.
        /// </summary>
        public static string Global__hdSaturday_Text {
            get {
                return ResourceManager.GetString("Global__hdSaturday_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die So. ähnelt.
        /// </summary>
        public static string Global__hdSunday_Text {
            get {
                return ResourceManager.GetString("Global__hdSunday_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do. ähnelt.
        /// </summary>
        public static string Global__hdThursday_Text {
            get {
                return ResourceManager.GetString("Global__hdThursday_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Di. ähnelt.
        /// </summary>
        public static string Global__hdTuesday_Text {
            get {
                return ResourceManager.GetString("Global__hdTuesday_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mi. ähnelt.
        /// </summary>
        public static string Global__hdWednesday_Text {
            get {
                return ResourceManager.GetString("Global__hdWednesday_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bildschirmmaske gestalten ähnelt.
        /// </summary>
        public static string Global__ifdScreenmaskDesign_Text {
            get {
                return ResourceManager.GetString("Global__ifdScreenmaskDesign_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hilfslinie ähnelt.
        /// </summary>
        public static string Global__ihGuideline_Text {
            get {
                return ResourceManager.GetString("Global__ihGuideline_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingabefeld ähnelt.
        /// </summary>
        public static string Global__ihInputfield_Text {
            get {
                return ResourceManager.GetString("Global__ihInputfield_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überschrift ähnelt.
        /// </summary>
        public static string Global__ihTitle_Text {
            get {
                return ResourceManager.GetString("Global__ihTitle_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ganzes Element ähnelt.
        /// </summary>
        public static string Global__ihWholeElement_Text {
            get {
                return ResourceManager.GetString("Global__ihWholeElement_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die erforderliche digitale Signatur für den Statuswechsel konnte nicht verifiziert werden. ähnelt.
        /// </summary>
        public static string Global__incorrectDigitalSignatureForWorkflowStateChange_Text {
            get {
                return ResourceManager.GetString("Global__incorrectDigitalSignatureForWorkflowStateChange_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erweiterte Farbe ähnelt.
        /// </summary>
        public static string Global__labDesignColors {
            get {
                return ResourceManager.GetString("Global__labDesignColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Weitere Farben ähnelt.
        /// </summary>
        public static string Global__labMoreColors {
            get {
                return ResourceManager.GetString("Global__labMoreColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standardfarbe ähnelt.
        /// </summary>
        public static string Global__labStandardColors {
            get {
                return ResourceManager.GetString("Global__labStandardColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anhänge ähnelt.
        /// </summary>
        public static string Global__lblAttachments_Text {
            get {
                return ResourceManager.GetString("Global__lblAttachments_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BCC: ähnelt.
        /// </summary>
        public static string Global__lblBCC_Text {
            get {
                return ResourceManager.GetString("Global__lblBCC_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CC: ähnelt.
        /// </summary>
        public static string Global__lblCC_Text {
            get {
                return ResourceManager.GetString("Global__lblCC_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Von: ähnelt.
        /// </summary>
        public static string Global__lblFrom_Text {
            get {
                return ResourceManager.GetString("Global__lblFrom_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Empfänger ähnelt.
        /// </summary>
        public static string Global__lblSendTo_Text {
            get {
                return ResourceManager.GetString("Global__lblSendTo_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Betreff: ähnelt.
        /// </summary>
        public static string Global__lblSubject_Text {
            get {
                return ResourceManager.GetString("Global__lblSubject_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank-Objekt: ähnelt.
        /// </summary>
        public static string Global__listTileSources_DatabaseObject {
            get {
                return ResourceManager.GetString("Global__listTileSources_DatabaseObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lua Datatables: ähnelt.
        /// </summary>
        public static string Global__listTileSources_LuaDataTable {
            get {
                return ResourceManager.GetString("Global__listTileSources_LuaDataTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lua SQL: ähnelt.
        /// </summary>
        public static string Global__listTileSources_LuaSql {
            get {
                return ResourceManager.GetString("Global__listTileSources_LuaSql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SQL: ähnelt.
        /// </summary>
        public static string Global__listTileSources_Sql {
            get {
                return ResourceManager.GetString("Global__listTileSources_Sql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lage ähnelt.
        /// </summary>
        public static string Global__location_Text {
            get {
                return ResourceManager.GetString("Global__location_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufgrund einer Datenbank-Migration ist ein Neustart der Applikation notwendig! ähnelt.
        /// </summary>
        public static string Global__mbServerNewInitRestart_Text {
            get {
                return ResourceManager.GetString("Global__mbServerNewInitRestart_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eigene ähnelt.
        /// </summary>
        public static string Global__me_Text {
            get {
                return ResourceManager.GetString("Global__me_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einfügen ähnelt.
        /// </summary>
        public static string Global__MenuItemInsert {
            get {
                return ResourceManager.GetString("Global__MenuItemInsert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Textmodul ähnelt.
        /// </summary>
        public static string Global__MenuItemTextModule {
            get {
                return ResourceManager.GetString("Global__MenuItemTextModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie den Datensatz wirklich ändern? ähnelt.
        /// </summary>
        public static string Global__mgbAreYouSureToEdit_Text {
            get {
                return ResourceManager.GetString("Global__mgbAreYouSureToEdit_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Box konnte nicht geladen werden. ähnelt.
        /// </summary>
        public static string Global__mgbBoxLoadError_Text {
            get {
                return ResourceManager.GetString("Global__mgbBoxLoadError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Telefonnummer konnte nicht angerufen werden. ähnelt.
        /// </summary>
        public static string Global__mgbCallPhoneNumberError_Text {
            get {
                return ResourceManager.GetString("Global__mgbCallPhoneNumberError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Element konnte nicht ausgecheckt werden, da es von {0} {1} ausgecheckt ist. ähnelt.
        /// </summary>
        public static string Global__mgbCannotCheckOut_Text {
            get {
                return ResourceManager.GetString("Global__mgbCannotCheckOut_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Status erfolgreich geändert ähnelt.
        /// </summary>
        public static string Global__mgbChangeStatus_Text {
            get {
                return ResourceManager.GetString("Global__mgbChangeStatus_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte fügen Sie einen Grund hinzu. ähnelt.
        /// </summary>
        public static string Global__mgbCommentRequired_Text {
            get {
                return ResourceManager.GetString("Global__mgbCommentRequired_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Daten haben sich seit dem Öffnen des Fensters geändert.\n\nDaten erst laden ähnelt.
        /// </summary>
        public static string Global__mgbDataChangedError_Text {
            get {
                return ResourceManager.GetString("Global__mgbDataChangedError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte warten Sie bis der Upload der Bilder abgeschlossen ist, um zu Speichern ähnelt.
        /// </summary>
        public static string Global__mgbDataUploadsNow_Text {
            get {
                return ResourceManager.GetString("Global__mgbDataUploadsNow_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grundwert konnte nichtgelöscht werden ähnelt.
        /// </summary>
        public static string Global__mgbDefaultValueDeleted_Text {
            get {
                return ResourceManager.GetString("Global__mgbDefaultValueDeleted_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grundwert konnte nicht gespeichert werden ähnelt.
        /// </summary>
        public static string Global__mgbDefaultValueSaved_Text {
            get {
                return ResourceManager.GetString("Global__mgbDefaultValueSaved_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grundwert erfolgreichgespeichert ähnelt.
        /// </summary>
        public static string Global__mgbDefaultValueSaveError_Text {
            get {
                return ResourceManager.GetString("Global__mgbDefaultValueSaveError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Löschen ähnelt.
        /// </summary>
        public static string Global__mgbDelete_Text {
            get {
                return ResourceManager.GetString("Global__mgbDelete_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie das Datum &quot;{0}&quot; wirklich löschen? ähnelt.
        /// </summary>
        public static string Global__mgbDeleteAppointment_Text {
            get {
                return ResourceManager.GetString("Global__mgbDeleteAppointment_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Datei {0} wird gelöscht. ähnelt.
        /// </summary>
        public static string Global__mgbDeleteAttachment_Text {
            get {
                return ResourceManager.GetString("Global__mgbDeleteAttachment_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie die Box wirklich löschen? ähnelt.
        /// </summary>
        public static string Global__mgbDeleteBox_Text {
            get {
                return ResourceManager.GetString("Global__mgbDeleteBox_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Box konnte nicht gelöscht werden. Gründe könnten sein, dass die Box von einer anderen Box verwendet wird. ähnelt.
        /// </summary>
        public static string Global__mgbDeleteBoxError_Text {
            get {
                return ResourceManager.GetString("Global__mgbDeleteBoxError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Datum konnte nicht gelöscht werden. ähnelt.
        /// </summary>
        public static string Global__mgbDeleteDateError_Text {
            get {
                return ResourceManager.GetString("Global__mgbDeleteDateError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Verzeichnis wird gelöscht. ähnelt.
        /// </summary>
        public static string Global__mgbDeleteDirectory_Text {
            get {
                return ResourceManager.GetString("Global__mgbDeleteDirectory_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Löschen ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbDeleteError_Text {
            get {
                return ResourceManager.GetString("Global__mgbDeleteError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Verzeichnis, die Datei oder der Filter konnte nicht gelöscht werden ähnelt.
        /// </summary>
        public static string Global__mgbDeleteFailed_Text {
            get {
                return ResourceManager.GetString("Global__mgbDeleteFailed_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hiermit stimme ich zu, alle nicht gespeicherte Änderungen zu verwerfen ähnelt.
        /// </summary>
        public static string Global__mgbDiscardChangesAgree_Text {
            get {
                return ResourceManager.GetString("Global__mgbDiscardChangesAgree_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie die E-Mail-Ansicht wirklich schließen? Ihre Eingaben werden dabei verworfen. ähnelt.
        /// </summary>
        public static string Global__mgbDiscardNewEmail_Text {
            get {
                return ResourceManager.GetString("Global__mgbDiscardNewEmail_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokument öffnen: ähnelt.
        /// </summary>
        public static string Global__mgbDocumentOpenOption_Text {
            get {
                return ResourceManager.GetString("Global__mgbDocumentOpenOption_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte speichern Sie erst die Datei, wenn diese geöffnet ist und modifiziert wurde. ähnelt.
        /// </summary>
        public static string Global__mgbDocumentSaveError_Text {
            get {
                return ResourceManager.GetString("Global__mgbDocumentSaveError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokument speichern: ähnelt.
        /// </summary>
        public static string Global__mgbDocumentSaveOption_Text {
            get {
                return ResourceManager.GetString("Global__mgbDocumentSaveOption_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die E-Mail konnte nicht verschickt werden. Bitte überprüfen Sie den Mailserver und die E-Mail-Adresse. ähnelt.
        /// </summary>
        public static string Global__mgbEmailSendError_Text {
            get {
                return ResourceManager.GetString("Global__mgbEmailSendError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die E-Mail wurde erfolgreich versendet. ähnelt.
        /// </summary>
        public static string Global__mgbEmailSendSucceed_Text {
            get {
                return ResourceManager.GetString("Global__mgbEmailSendSucceed_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte geben Sie einen Namen ein. ähnelt.
        /// </summary>
        public static string Global__mgbEnterDesignName_Text {
            get {
                return ResourceManager.GetString("Global__mgbEnterDesignName_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Löschen des Datums ähnelt.
        /// </summary>
        public static string Global__mgbErrorDeleteAppointment_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorDeleteAppointment_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Löschen des Grundwerts ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorDeleteDefaultValue_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorDeleteDefaultValue_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Löschen des Designs ist ein Fehler aufgetreten! ähnelt.
        /// </summary>
        public static string Global__mgbErrorDeleteDesign_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorDeleteDesign_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Ausführen des Menüs ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorExecutiongMenu_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorExecutiongMenu_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Export in Excel ähnelt.
        /// </summary>
        public static string Global__mgbErrorExportToExcel_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorExportToExcel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Einfügen der Box ist ein Fehler aufgetreten! ähnelt.
        /// </summary>
        public static string Global__mgbErrorInsertBox_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorInsertBox_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die E-Mails konnten nicht geladen werden! ähnelt.
        /// </summary>
        public static string Global__mgbErrorLoadingEmails_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorLoadingEmails_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim verschieben der Position ist ein Fehler aufgetreten! ähnelt.
        /// </summary>
        public static string Global__mgbErrorMovePositions_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorMovePositions_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Webseite verfügbar. ähnelt.
        /// </summary>
        public static string Global__mgbErrorNoAvailableWebsite_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorNoAvailableWebsite_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Daten für diese Aktion verfügbar! ähnelt.
        /// </summary>
        public static string Global__mgbErrorNoDataForAction_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorNoDataForAction_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine gültigen Daten für dieses Element vorhanden. ähnelt.
        /// </summary>
        public static string Global__mgbErrorNoDateForBIObject_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorNoDateForBIObject_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Öffnen des PrintDesigns ähnelt.
        /// </summary>
        public static string Global__mgbErrorOpenPrintDesign_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorOpenPrintDesign_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Speichern des Formulars ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorSaveDocument_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorSaveDocument_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Speichern der Position ist ein Fehler aufgetreten! ähnelt.
        /// </summary>
        public static string Global__mgbErrorSavePosition_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorSavePosition_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Änderung! ähnelt.
        /// </summary>
        public static string Global__mgbErrorSelectDesign_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorSelectDesign_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Anhängen ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileAttach_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileAttach_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bei der Button Aktion ist ein Abstrakter Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileButtonWorking_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileButtonWorking_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Kopieren der Datei ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileCopy_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileCopy_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Einfügen des Textelementes ist ein Fehler aufgetreten! ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileInsertTextElement_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileInsertTextElement_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Während des Ladens ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileLoadData_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileLoadData_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Laden ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileLoadingData_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileLoadingData_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die E-Mails konnten nicht geladen werden! ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileLoadingEmails_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileLoadingEmails_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Laden der Datei ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileLoadingFilter_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileLoadingFilter_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Laden des Objekts ist ein Fehler aufgetreten. Bitte wenden Sie sich an den Administrator. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileLoadObject_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileLoadObject_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die beim Öffnen vom E-Mail Konto ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileOpenEmailAccount_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileOpenEmailAccount_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Öffnen der Datei ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileOpenFile_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileOpenFile_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Öffnen der Menüs ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileOpenMenus_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileOpenMenus_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bei der Plugin Ausführung ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhilePluginEvent_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhilePluginEvent_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Speichern der Filter ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileSaveFilter_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileSaveFilter_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Speichern des Designs ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileSavingDesign_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileSavingDesign_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Speichern vom E-Mail ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileSavingEmail_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileSavingEmail_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Speichern ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileSavingPDF_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileSavingPDF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Daten konnte nicht geladen werden. Bitte versuchen Sie es erneut oder wenden Sie sich an die Administration. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileStart_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileStart_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Connectionswitch ist ein Fehler aufgetreten. ähnelt.
        /// </summary>
        public static string Global__mgbErrorWhileUpdateField_Text {
            get {
                return ResourceManager.GetString("Global__mgbErrorWhileUpdateField_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbindung zum IMAP-Server hergestellt! ähnelt.
        /// </summary>
        public static string Global__mgbImapOk_Text {
            get {
                return ResourceManager.GetString("Global__mgbImapOk_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Informationen ähnelt.
        /// </summary>
        public static string Global__mgbLlInformations_Text {
            get {
                return ResourceManager.GetString("Global__mgbLlInformations_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte fügen Sie mindestens einen Empfänger hinzu. ähnelt.
        /// </summary>
        public static string Global__mgbMinOneReceiverIsNeeded_Text {
            get {
                return ResourceManager.GetString("Global__mgbMinOneReceiverIsNeeded_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuigkeiten konnte nicht geladen werden. ähnelt.
        /// </summary>
        public static string Global__mgbNewsLoadError_Text {
            get {
                return ResourceManager.GetString("Global__mgbNewsLoadError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Designverzeichnis nicht gefunden! ähnelt.
        /// </summary>
        public static string Global__mgbNoDesignFolder_Text {
            get {
                return ResourceManager.GetString("Global__mgbNoDesignFolder_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kein existierendes Printlayout vorhanden ähnelt.
        /// </summary>
        public static string Global__mgbNoExistingPrintLayout_Text {
            get {
                return ResourceManager.GetString("Global__mgbNoExistingPrintLayout_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kein Datensatz ausgewählt. ähnelt.
        /// </summary>
        public static string Global__mgbNoRecordsSelected_Text {
            get {
                return ResourceManager.GetString("Global__mgbNoRecordsSelected_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ungültige E-Mail-Adresse ähnelt.
        /// </summary>
        public static string Global__mgbNotValidEmailAddress_Text {
            get {
                return ResourceManager.GetString("Global__mgbNotValidEmailAddress_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Webseite konnte nicht geöffnet werden! ähnelt.
        /// </summary>
        public static string Global__mgbOpenWebsiteError_Text {
            get {
                return ResourceManager.GetString("Global__mgbOpenWebsiteError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Design überschreiben? ähnelt.
        /// </summary>
        public static string Global__mgbOverrideDesign_Text {
            get {
                return ResourceManager.GetString("Global__mgbOverrideDesign_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bilder werden gerade hochgeladen ähnelt.
        /// </summary>
        public static string Global__mgbPicturesAreUploadingNow_Text {
            get {
                return ResourceManager.GetString("Global__mgbPicturesAreUploadingNow_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Position nicht verfügbar ähnelt.
        /// </summary>
        public static string Global__mgbPositionNotAvailable_Text {
            get {
                return ResourceManager.GetString("Global__mgbPositionNotAvailable_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Design speichern? ähnelt.
        /// </summary>
        public static string Global__mgbSaveDesing_Text {
            get {
                return ResourceManager.GetString("Global__mgbSaveDesing_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte speichern Sie erst den Datensatz, bevor Sie etwas anhängen. ähnelt.
        /// </summary>
        public static string Global__mgbSaveFirstRecordsThanAttach_Text {
            get {
                return ResourceManager.GetString("Global__mgbSaveFirstRecordsThanAttach_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speichern nicht verfügbar ähnelt.
        /// </summary>
        public static string Global__mgbSaveNotAvailable_Text {
            get {
                return ResourceManager.GetString("Global__mgbSaveNotAvailable_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Änderungen speichern? ähnelt.
        /// </summary>
        public static string Global__mgbSaveRecords_Text {
            get {
                return ResourceManager.GetString("Global__mgbSaveRecords_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Layout gespeichert ähnelt.
        /// </summary>
        public static string Global__mgbScreenDesignSaved_Text {
            get {
                return ResourceManager.GetString("Global__mgbScreenDesignSaved_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sie haben keinen Betreff angegeben. Wollen Sie die Nachricht wirklich senden? ähnelt.
        /// </summary>
        public static string Global__mgbSendEmailWithoutSubject_Text {
            get {
                return ResourceManager.GetString("Global__mgbSendEmailWithoutSubject_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Senden der Mail ist ein Fehler aufgetreten. Bitte überprüfen Sie ihre Leitung und JobEnterprise-Einstellungen zur Mailserver-Verbindung ähnelt.
        /// </summary>
        public static string Global__mgbSendMailError_Text {
            get {
                return ResourceManager.GetString("Global__mgbSendMailError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Layout ist bereits das Standardlayout ähnelt.
        /// </summary>
        public static string Global__mgbSetAsDefaultDesignFailed_Text {
            get {
                return ResourceManager.GetString("Global__mgbSetAsDefaultDesignFailed_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Layout erfolgreich als Standardlayout gespeichert ähnelt.
        /// </summary>
        public static string Global__mgbSetAsDefaultDesignSucceed_Text {
            get {
                return ResourceManager.GetString("Global__mgbSetAsDefaultDesignSucceed_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbindung zum SMPT-Server hergestellt! ähnelt.
        /// </summary>
        public static string Global__mgbSmtpOk_Text {
            get {
                return ResourceManager.GetString("Global__mgbSmtpOk_Text", resourceCulture);
            }
        }
    }
}
