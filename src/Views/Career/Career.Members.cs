using System;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.ProfileViewModels;

namespace BraroDex.Views.Career
{
    public partial class Career
    {
        private CareerViewModel vm => CareerVM;
        private CareerTabData ObjCarrerTabData;
        private DateTime StartDate = DateTime.Today;
        private DateTime EndDate = DateTime.Today.AddDays(1);
        private DateTime StartDay;
        private DateTime EndDay;

        private void OnReportListTap(object item)
        {
            try
            {
                LobbyGameHandList.SelectedItem = null;
                CareerMenu.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-OnReportListTap " + ex.Message);
            }
        }
    }
}
