/*
 * Holds a per-instance dictionary of popup pages keyed by string, and translates keys, logging any
 * exception and returning the key itself when the lookup throws.
 */
using System;
using System.Collections.Generic;
using BraroDex.LanguageHelpers;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;

namespace BraroDex.Helpers
{
    public class GSPopUpPopUps
    {
        public Dictionary<string, PopupPage> POPUPPAGES = new Dictionary<string, PopupPage>();

        public string GetTranslationByKey(string key)
        {
            try
            {
                return new TranslateExtension().TranslateTextValue(key);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GSPopUpPopUps-GetTranslationByKey " + ex.Message);
                return key;
            }
        }
    }
}
