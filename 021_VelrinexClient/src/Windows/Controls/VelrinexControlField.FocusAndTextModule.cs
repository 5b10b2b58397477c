/*
 * Handles focus, select-all, Alt-code character entry and the import of text modules for a form
 * field that hosts one of several editor kinds. On focus the field stores the active editor's text
 * in currentText and highlights it, while SelectAll forwards to the first editor present in a
 * fixed order. The import lets the user pick an .odt file and collects every "Modul{{...}}" name
 * in it. It then turns each name into a T_FortyFourFieldItem and hands the items to a remote or
 * local connector. A counter field keeps a second import from starting while one is still running.
 */
using Velrinex.Client.Common.PluginAttribute;
using System;
using Velrinex.Client.Windows.Basics;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.RichEdit;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Windows.Controls
{
  /// <summary>
  /// Interaktionslogik für VelrinexControlField.xaml
  /// </summary>
  public partial class VelrinexControlField : UserControl, Forms.IFormDesignerControl, Forms.IFormDesignerControlWithFont, IDisposable, DefaultControls.ITransversableElement, DefaultControls.IFocusableElement
  {

    /// <summary>
    /// Each branch tests the sender's type but mostly reads this control's matching field
    /// (passwordBox, phoneBox and so on), so currentText holds that editor's text when focus
    /// arrived, and for the image viewer its Base64 value as a string.
    /// </summary>
    private void TextBoxValue_GotFocus(object sender, RoutedEventArgs e)
    {
      // Takes the outer field out of the tab order once an inner editor has focus and marks its
      // frame with the system highlight brush.
      IsTabStop = false;
      InputField.BorderBrush = SystemColors.HighlightBrush;

      // The selection box is looked up among the visual children three times rather than taken
      // from sender; the first match supplies the text, gets highlighted and has its text
      // selected.
      if (sender is VelrinexSelectionbox)
      {
        currentText = ClientMethods.FindVisualChildren<VelrinexSelectionbox>(this).FirstOrDefault().GetTextBox().Text;
        WpfTextBox(ClientMethods.FindVisualChildren<VelrinexSelectionbox>(this).FirstOrDefault().GetTextBox());
        ClientMethods.FindVisualChildren<VelrinexSelectionbox>(this).FirstOrDefault().SelectAll();
      }
      else if (sender is PasswordBox)
      {
        currentText = passwordBox.Password;
        passwordBox.SelectAll();
      }
      else if (sender is TextBoxWithButton)
      {
        currentText = textBoxWithButton.Text;
        WpfTextBox(textBoxWithButton.TextBoxInput);
        textBoxWithButton.SelectAll();
      }
      else if (sender is PhoneBox)
      {
        currentText = phoneBox.Text;
        WpfTextBox(phoneBox.TextBoxInput);
        phoneBox.SelectAll();
      }
      else if (sender is RTFBox)
      {
        // The rich text, image and syntax editor branches only record the text, with no highlight
        // and no selection.
        currentText = rtfBox.PlainText;
      }
      else if (sender is VelrinexImageViewer)
      {
        currentText = Convert.ToString(imageViewer.Base64);
      }
      else if (sender is VelrinexComboBox comboBox)
      {
        WpfTextBox(ClientMethods.FindVisualChildren<VelrinexComboBox>(this).FirstOrDefault().FiltertextBox);
        currentText = comboBox.Text;
        comboBox.SelectAll();
      }
      else if (sender is ActiproSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor)
      {
        currentText = syntaxEditor.Text;
      }
      else if (sender is TextBox senderTextBox)
      {
        currentText = senderTextBox.Text;
        WpfTextBox(senderTextBox);
        senderTextBox.SelectAll();
      }

      void WpfTextBox(Control ctr)
      {
        ctr.BorderBrush = SystemColors.HighlightBrush;
        ctr.Background = Brushes.White;
      }
    }

    /// <summary>
    /// Selects text in the first editor found in this order: button text box, phone box, plain text
    /// box, first visual-child combo box, first selection box; only one is selected, and with none
    /// present nothing happens.
    /// </summary>
    public void SelectAll()
    {
      if (textBoxWithButton != null)
      {
        textBoxWithButton.SelectAll();
        return;
      }

      if (phoneBox != null)
      {
        phoneBox.SelectAll();
        return;
      }

      if (textBox != null)
      {
        textBox.SelectAll();
        return;
      }

      if (ClientMethods.FindVisualChildren<VelrinexComboBox>(this).FirstOrDefault() != null)
      {
        ClientMethods.FindVisualChildren<VelrinexComboBox>(this).FirstOrDefault().SelectAll();
        return;
      }

      var rr = ClientMethods.FindVisualChildren<VelrinexSelectionbox>(this).FirstOrDefault();
      rr?.SelectAll();

    }

    /// <summary>
    /// Fügt das per Alt-Zifferncode eingegebene Zeichen an der Cursorposition ein
    /// </summary>
    private void HandleTextKeyInput(object sender, KeyEventArgs e)
    {
      int code;
      char c;
      int us;

      // On an Alt key event the digits in labelText are read as a character code, and at least two
      // characters are required, so "65" inserts 'A' while a lone "7" inserts nothing; labelText
      // is emptied either way.
      if (e.Key.Equals(Key.LeftAlt) || e.Key.Equals(Key.RightAlt))
      {
        if (int.TryParse(labelText, out code) && labelText.Length > 1)
        {
          // The cast keeps only the low 16 bits, so a code of 70000 yields character 4464.
          c = (char)code;
          us = textBox.CaretIndex;
          // The character goes in at the caret and the caret moves past it; Handled stops further
          // processing of the Alt key.
          textBox.Text = textBox.Text.Insert(us, c.ToString());
          textBox.CaretIndex = us + 1;
          e.Handled = true;
        }

        labelText = string.Empty;
      }
    }


    /// <summary>
    /// Runs an import against the configured connector with no record Guid.
    /// </summary>
    public async Task StartInsertTextModule()
    {
      await InsertTextModule(Config.ServerConnector, null);
    }

    int _openFileDialogCounter;

    public async Task InsertTextModule(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector, string recordGuid)
    {
      // The first call raises the counter to 1 and proceeds, while a call made during its awaits
      // sees 2 and leaves without resetting, since the running call resets it on every path it
      // takes.
      _openFileDialogCounter++;
      if (_openFileDialogCounter > 1)
      {
        return;
      }

      var fileDialog = new Microsoft.Win32.OpenFileDialog
      {
        CheckFileExists = true,
        CheckPathExists = true,
        AddExtension = true,
        DefaultExt = "odt",
        Filter = "Odt Dateien (*.odt)|*.odt",
        Multiselect = false,
        RestoreDirectory = false,
        Title = "Datei zum Einfügen auswählen ..."
      };


      // On cancel the method skips straight to the reset at the end.
      if (fileDialog.ShowDialog() == true)
      {

        this.LogInfo("Starte das Durchsuchen der Datei '" + fileDialog.FileName + "' nach Textbausteinen ...");

        try
        {
          // The file is loaded into an off-screen RichEditControl only to get its content as
          // OpenXML bytes, which both the search and the connectors use.
          RichEditControl richEditControl = new RichEditControl();

          richEditControl.LoadDocument(fileDialog.FileName);
          byte[] contentBytes = richEditControl.OpenXmlBytes;

          int intPosOpen;
          int intPosClose;
          string fieldName;
          List<string> fieldNames = new List<string>();

          for (; ; )
          {
            // The remaining bytes are decoded anew on each pass; the found indexes are character
            // indexes into that text, not byte offsets into contentBytes.
            string stringContent = StringHelper.GetString(contentBytes);
            intPosOpen = stringContent.IndexOf("Modul{{");
            // The closing "}}" is searched from the opening marker on, so an earlier "}}" cannot
            // end the name; with no opening marker both stay -1 and the loop stops.
            intPosClose = intPosOpen > -1 ? stringContent.IndexOf("}}", intPosOpen) : -1;


            if (intPosOpen > -1 && intPosClose > -1)
            {
              // The name starts 7 characters after the opening marker, the length of "Modul{{";
              // for "Modul{{Anrede_Herr}}" at index 10 with "}}" at 28, the name is the 11
              // characters from index 17, "Anrede_Herr".
              fieldName = stringContent.Substring(intPosOpen + 7, intPosClose - intPosOpen - 7);
              fieldNames.Add(fieldName);
              // Drops the bytes of everything up to and including the closing "}}", found in the bytes
              // themselves since a character index is no byte offset, so the next pass
              // searches only the rest and finds each marker once; the loop ends when no complete
              // "Modul{{...}}" pair remains.
              int bytePosOpen = contentBytes.AsSpan().IndexOf("Modul{{"u8);
              contentBytes = contentBytes.SkipBytes(bytePosOpen + contentBytes.AsSpan(bytePosOpen).IndexOf("}}"u8) + 2);
            }
            else
            {
              this.LogInfo("Datei durchsucht, beende.");
              break;
            }
          }

          // A file without any marker shows a message and ends the import, resetting the counter
          // itself because it returns early.
          if (fieldNames.Count == 0)
          {
            fileDialog.FileName = null;
            VelrinexMessageBox.Show("In der gewaelten Datei wurde kein Feld gefunden, das fuer einen Textbaustein steht. Dateiformat beachten oder mit dem Bot Kontakt aufnehmen.");

            _openFileDialogCounter = 0;

            return;

          }

          List<T_FortyFourFieldItem> fieldItemList = new List<T_FortyFourFieldItem>();
          T_FortyFourFieldItem fieldItem;
          string[] arr;

          foreach (string fieldStr in fieldNames)
          {
            fieldItem = new T_FortyFourFieldItem();
            // For "Anrede_Herr_X1" the Bezeichnung is Anrede, the Value Herr and the Guid X1,
            // while "Anrede_Herr" gets a fresh id instead. Parts after the third are ignored, and
            // a name without '_' makes arr[1] throw, which the catch below logs.
            arr = fieldStr.Split('_');
            fieldItem.Bezeichnung = arr[0];
            fieldItem.Value = arr[1];

            if (arr.Length > 2)
            {
              fieldItem.Guid = arr[2];
            }
            else
            {
              fieldItem.Guid = StringHelper.GetNewUniqueId();
            }
            fieldItemList.Add(fieldItem);
          }

          fileDialog.FileName = null;


          if (fieldItemList.Count > 0)
          {


            // A missing connector, a NonExistentServerConnector or a ClientCLSLocal one is
            // replaced by a new personal connector before anything is sent.
            if (connector == null || connector.GetType() == typeof(NonExistentServerConnector) || connector.ConnectorType == ParamTypes.ClientCLSLocal)
            {
              connector = Config.GetNewPersonalConnector();
            }

            var firstFieldItem = fieldItemList[0];

            // The exact type is compared, so only a plain ServerConnector takes the remote path,
            // and every other type, subclasses included, inserts locally.
            if (connector.GetType() == typeof(Common.ServerConnector.ServerConnector))
            {
              this.LogInfo($"Verwende Remote-Server-Textbaustein ...");

              // The content is sent as LZMA-compressed Base64 text under a new module Guid with
              // the first field's Guid, and the items are registered against that module Guid only
              // if the call returns true.
              string encodedText = StringHelper.LZMACompressStringToBase64(StringHelper.GetString(contentBytes));
              string textBausteinGuid = StringHelper.GetNewUniqueId();

              bool returnValue = await connector.RemoveInternalAsync(typeof(SmartBox).Name + "." + MethodNames.ReplaceDelayedTextBausteinMethodName, true, true, encodedText, textBausteinGuid, firstFieldItem.Guid);

              if (returnValue == false)
              {
                this.LogError("Fehler beim Einfuegen des Textbausteins am Server");
                _openFileDialogCounter = 0;
                return;
              }
              else
              {
                await connector.TextbausteinInsertAsync(recordGuid, fieldItemList, textBausteinGuid);
              }
            }
            else
            {
              this.LogInfo($"Verwende lokale Textbausteinverwaltung ...");

              // Locally the raw bytes and the first field's Guid are passed instead of a new
              // module Guid.
              await connector.TextbausteinInsertAsync(recordGuid, fieldItemList, contentBytes, firstFieldItem.Guid);
            }
          }
          _openFileDialogCounter = 0;

        }
        catch
        (Exception ex)
        {
          // Failures in loading, parsing or sending end up here, and the counter is reset so a
          // later import can start.
          this.LogError("Fehler beim Einfügen eines Textbausteins", ex);
          _openFileDialogCounter = 0;
        }
      }

      // Reached after a cancelled dialog and after a finished or failed import, releasing the
      // guard held by this call.
      _openFileDialogCounter = 0;
    }
  }
}
