/*
 * Keeps the table settings that the settings popup shows and opens the popup at most once.
 * UpdateTableProperties replaces all six values together, turning null strings into empty ones.
 * OpenPopup pushes the page onto the popup stack only while IsPageOpen is false.
 */
using System;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTableSettingPopup
    {
        public string TableSpeed { get; private set; } = "";
        public bool IsSitOut { get; private set; }
        public bool IsStandUpNxtRound { get; private set; }
        public string TableName { get; private set; } = "";
        public string TableBlinds { get; private set; } = "";
        public bool IsChatBan { get; private set; }

        /// <summary>
        /// All six values are written together, so a caller must pass current values even for
        /// settings that did not change.
        /// </summary>
        public void UpdateTableProperties(string TableSpeed, bool IsSitOut, bool IsStandUpNxtRound, string TableName, string TableBlinds, bool IsChatBan)
        {
            try
            {
                // Null strings become empty, so readers can use these properties without null
                // checks.
                this.TableSpeed = TableSpeed ?? "";
                this.IsSitOut = IsSitOut;
                this.IsStandUpNxtRound = IsStandUpNxtRound;
                this.TableName = TableName ?? "";
                this.TableBlinds = TableBlinds ?? "";
                this.IsChatBan = IsChatBan;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableSettingPopup-UpdateTableProperties " + ex.Message);
            }
        }

        public async Task OpenPopup()
        {
            try
            {
                // IsPageOpen is set before the await, so a second call during the push does not
                // push the page twice. This method never clears it, so a later open depends on
                // other code resetting it.
                if (!IsPageOpen)
                {
                    IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableSettingPopup-OpenPopup " + ex.Message);
            }
        }
    }
}
