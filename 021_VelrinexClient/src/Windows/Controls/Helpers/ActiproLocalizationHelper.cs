/*
 * Walks every SRName value, looks up a translation keyed "Actipro." plus its name, and passes each
 * one found to SyntaxEditorTools.SetText; names with no translation are skipped.
 */
using System;
using ActiproSoftware.Products.SyntaxEditor;

namespace Velrinex.Client.Windows.Controls.Helpers;

public abstract class ActiproLocalizationHelper
{
    public static void SetLocalizedTexts()
    {
        var srNames = Enum.GetValues<SRName>();

        for (var i = 0; i < srNames.Length; i++)
        {
            var resourceKey = srNames[i];
            var textKey = $"Actipro.{resourceKey}";

            if (DesignTimeTools.TryGetTranslation(textKey, out var translation))
            {
                SyntaxEditorTools.SetText(resourceKey.ToString(), translation);
            }
        }
    }
}
