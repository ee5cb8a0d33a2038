/*
 * Drives the career statistics screen of the Career page: it switches between the Data and Report
 * panels, picks a day, month or last-seven-days report window, and picks which club game or
 * tournament type the statistics are filtered by. SetReoprtTab and OnClubTap both write filter and
 * date strings onto vm, await vm.GetCareerTabData, then bind the returned game list, animate six
 * progress bars with their percentage labels, and hand graph data to one of three chart views.
 * They share StartDate, EndDate, StartDay, EndDay and ObjCarrerTabData with the rest of the page.
 * OnClubTap reuses whatever ReportType, StartDay and EndDay the last SetReoprtTab call left
 * behind. OnDisappearing zeroes the bars and labels so the next load animates up from zero.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;
using BraroDex.ViewModels;
using BraroDex.ViewModels.MicochartModel;
using BraroDex.UtilityClasses;
using BraroDex.Interfaces;

namespace BraroDex.Views.Career
{
    public partial class Career : ContentPage
    {
        /// <summary>
        /// Accepts "DAY", "MONTH" or "LAST 7 DAYS". Each branch highlights one tab, shows its
        /// matching chart frame, and sets the one-letter ReportType that later decides which chart
        /// view receives the graph. Any other string changes no tab visuals or vm dates, yet the
        /// data fetch below still runs with whatever ReportType and dates vm already holds.
        /// </summary>
        private async void SetReoprtTab(string v)
        {
            try
            {
                // Matching is exact and case-sensitive, so a value such as "Day" falls through
                // every branch.
                if (v == "DAY")
                {
                    // The opacity of the three background images marks the selected tab; in each
                    // branch exactly one of them is 1.
                    ImgDayTabBG.Opacity = 1;
                    ImgMonthTabBG.Opacity = 0;
                    ImgweekTabBG.Opacity = 0;

                    // The selected tab's label takes the highlight color and the other two go
                    // white, mirroring the background opacities above.
                    lblDay.TextColor = Color.FromHex("#A71D22");
                    lblMonth.TextColor = Color.White;
                    lblWeek.TextColor = Color.White;

                    // Only the frame that hosts the selected period's chart stays visible.
                    FrmDayTab.IsVisible = true;
                    FrmMonthTab.IsVisible = false;
                    FrmWeekTab.IsVisible = false;

                    // For the day report the list range runs from StartDate to EndDate. Both are
                    // written as MM/dd/yyyy with the invariant culture, so the string format does
                    // not follow the device locale.
                    vm.ReportType = "D";
                    vm.RptStartDate = StartDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptEndDate = EndDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                    // The graph window reaches about a month back rather than one day. For
                    // StartDate on the 15th, StartDay becomes the 15th of the previous month and
                    // EndDay the 16th of the current one. These DateTime values are passed to
                    // ChartData.GetGraphData further down.
                    StartDay = StartDate.AddMonths(-1);
                    EndDay = StartDate.AddDays(1);

                    // The graph start string is StartDay plus one day and the end string is EndDay
                    // itself, so in the same example they read the 16th of the previous month and
                    // the 16th of this month.
                    vm.RptGraphStartDate = StartDay.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptGraphEndDate = EndDay.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                else if (v == "MONTH")
                {
                    ImgDayTabBG.Opacity = 0;
                    ImgMonthTabBG.Opacity = 1;
                    ImgweekTabBG.Opacity = 0;

                    lblMonth.TextColor = Color.FromHex("#A71D22");
                    lblDay.TextColor = Color.White;
                    lblWeek.TextColor = Color.White;

                    FrmDayTab.IsVisible = false;
                    FrmMonthTab.IsVisible = true;
                    FrmWeekTab.IsVisible = false;

                    // The month report's list range starts on the first day of StartDate's month
                    // and keeps its year, so StartDate on the 20th gives the 1st.
                    vm.ReportType = "M";

                    var startMonth = new DateTime(StartDate.Year, StartDate.Month, 1);
                    vm.RptStartDate = startMonth.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptEndDate = EndDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                    // The graph range equals the list range. StartDay and EndDay are not set in
                    // this branch, so GetGraphData receives whatever values they already hold.
                    vm.RptGraphStartDate = vm.RptStartDate;
                    vm.RptGraphEndDate = vm.RptEndDate;
                }
                else if (v == "LAST 7 DAYS")
                {
                    ImgDayTabBG.Opacity = 0;
                    ImgMonthTabBG.Opacity = 0;
                    ImgweekTabBG.Opacity = 1;

                    lblWeek.TextColor = Color.FromHex("#A71D22");
                    lblDay.TextColor = Color.White;
                    lblMonth.TextColor = Color.White;

                    FrmDayTab.IsVisible = false;
                    FrmMonthTab.IsVisible = false;
                    FrmWeekTab.IsVisible = true;

                    vm.ReportType = "L";

                    // Going back six days from StartDate gives seven calendar days counting
                    // StartDate itself; StartDate on the 20th gives a start of the 14th.
                    var startDate = StartDate.AddDays(-6);
                    vm.RptStartDate = startDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    vm.RptEndDate = EndDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                    // StartDay sits one day before the window start and EndDay one day after
                    // StartDate, so in the same example they are the 13th and the 21st, bracketing
                    // the seven days.
                    StartDay = startDate.AddDays(-1);
                    EndDay = StartDate.AddDays(1);

                    vm.RptGraphStartDate = vm.RptStartDate;
                    vm.RptGraphEndDate = vm.RptEndDate;
                }

                // The fetch reads the vm fields set above. The result is kept in ObjCarrerTabData,
                // which is shared with the rest of the page.
                ObjCarrerTabData = await vm.GetCareerTabData();
                if (ObjCarrerTabData != null)
                {
                    //Load Game List Item
                    LobbyGameHandList.ItemsSource = ObjCarrerTabData.CareerClubGameList;

                    //Progress Bar............
                    (ProgressBar as BindableObject).Animate("ProgressBarAnimation",
                                            new Animation((v2) => ProgressBar.ProgressValue = v2, 0, vm.Career_ProgressVPIP, Easing.CubicInOut),
                                            length: 1000);

                    (zero_count as BindableObject).Animate("VIPIAnimation",
                                           new Animation((v2) => zero_count.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_VIPI), Easing.CubicInOut),
                                           length: 1000);

                    (ProgressBar1 as BindableObject).Animate("ProgressBa1rAnimation",
                                            new Animation((v2) => ProgressBar1.ProgressValue = v2, 0, vm.Career_ProgressPFR, Easing.CubicInOut),
                                            length: 1000);
                    (zero_count_one as BindableObject).Animate("PFRAnimation",
                                           new Animation((v2) => zero_count_one.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_PFR), Easing.CubicInOut),
                                           length: 1000);

                    (ProgressBar2 as BindableObject).Animate("ProgressBar2Animation",
                                           new Animation((v2) => ProgressBar2.ProgressValue = v2, 0, vm.Career_ProgressWTSD, Easing.CubicInOut),
                                           length: 1000);
                    (zero as BindableObject).Animate("WTSDAnimation",
                                          new Animation((v2) => zero.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_WTSD), Easing.CubicInOut),
                                          length: 1000);

                    (ProgressBar3 as BindableObject).Animate("ProgressBar3Animation",
                                           new Animation((v2) => ProgressBar3.ProgressValue = v2, 0, vm.Career_ProgressWSSD, Easing.CubicInOut),
                                           length: 1000);
                    (text3 as BindableObject).Animate("WSSDAnimation",
                                          new Animation((v2) => text3.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_WSSD), Easing.CubicInOut),
                                          length: 1000);

                    (ProgressBar4 as BindableObject).Animate("ProgressBar4Animation",
                                           new Animation((v2) => ProgressBar4.ProgressValue = v2, 0, vm.Career_ProgressBET3, Easing.CubicInOut),
                                           length: 1000);
                    (text4 as BindableObject).Animate("Bet3Animation",
                                           new Animation((v2) => text4.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_BET3), Easing.CubicInOut),
                                           length: 1000);

                    (ProgressBar5 as BindableObject).Animate("ProgressBar5Animation",
                                           new Animation((v2) => ProgressBar5.ProgressValue = v2, 0, vm.Career_ProgressCBET, Easing.CubicInOut),
                                           length: 1000);
                    (text6 as BindableObject).Animate("CBETAnimation",
                                           new Animation((v2) => text6.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_CBET), Easing.CubicInOut),
                                           length: 1000);


                    //Game Data View
                    var someData = ChartData.GetGraphData(ObjCarrerTabData.CareerGraphDataList, vm.ReportType, StartDay, EndDay);

                    // Only the first element of GetGraphData's result is used. An empty result
                    // would make the index throw into the catch.
                    if (someData != null)
                    {
                        // ReportType "D" fills DayView, "M" fills MonthView and "L" fills
                        // WeekView; any other value draws no chart.
                        if (vm.ReportType == "D") DayView.Chart = someData[0];
                        else if (vm.ReportType == "M") MonthView.Chart = someData[0];
                        else if (vm.ReportType == "L") WeekView.Chart = someData[0];
                    }
                }
                else
                {
                    // With no data, the game list is cleared, but bars, labels and charts keep
                    // showing what they last held.
                    LobbyGameHandList.ItemsSource = null;
                }

            }
            catch (Exception ex)
            {
                // A failure in the branches, the fetch or the UI updates is logged with the method
                // name and message. The page keeps whatever partly updated state it reached.
                ModCommon.TraceLog("Error Career-SetReoprtTab " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Switches between the Data and Report panels by swapping the two background-image
        /// opacities and the two grids' visibility. A Header other than "Data" or "Report" changes
        /// nothing.
        /// </summary>
        public void SetTab(string Header)
        {
            try
            {
                if (Header == "Data")
                {
                    ImgDataTabBG.Opacity = 1;
                    ImgReportTabBG.Opacity = 0;
                    DataGrid.IsVisible = true;
                    ReportGrid.IsVisible = false;
                    // The user name and URL labels are hidden whichever panel is chosen.
                    UserNameLable.IsVisible = false;
                    UrlLable.IsVisible = false;
                }
                else if (Header == "Report")
                {
                    ImgReportTabBG.Opacity = 1;
                    ImgDataTabBG.Opacity = 0;
                    DataGrid.IsVisible = false;
                    ReportGrid.IsVisible = true;
                    UserNameLable.IsVisible = false;
                    UrlLable.IsVisible = false;
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Toggles the career menu overlay. OnClubTap and OnGridTap are the other places that close
        /// it.
        /// </summary>
        public void OnCarrerMenuTap(object sender, EventArgs args)
        {
            try
            {
                if (CareerMenu.IsVisible == false)
                {
                    CareerMenu.IsVisible = true;
                }
                else
                {
                    CareerMenu.IsVisible = false;
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// A null club name is ignored. Any other string, known or not, goes to OnClubTap, where
        /// unknown names fall back to the Texas Holdem filter.
        /// </summary>
        public void OnClubItemClicked(string SomeData)
        {
            try
            {
                if (SomeData == null) return;
                OnClubTap(SomeData);

            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Sets the game filter for the chosen club entry, then refetches and redraws the
        /// statistics the way SetReoprtTab does, without changing the selected report tab.
        /// </summary>
        public async void OnClubTap(string strMenuName)
        {
            try
            {
                switch (strMenuName)
                {
                    // Every cash game entry sets FilterMainType "G" and an empty TournamentType.
                    // Each one shows lblDaily, hides the tournament ID label and uses the Games,
                    // Winner and Hands column headings. The entries differ only in HeaderText and
                    // FilterSubType.
                    case "CashGameTexas":
                        vm.HeaderText = "Texas Holdem";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Texas";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmaha":
                        vm.HeaderText = "Omaha";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Omaha";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmahaHilo":
                        vm.HeaderText = "Omaha HiLo";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "OmahaHilo";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmahaHilo5":
                        vm.HeaderText = "Big-O";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "BIGO";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameTexasRTI":
                        vm.HeaderText = "Texas RIT";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "TexasRIT";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmahaRTI":
                        vm.HeaderText = "Omaha RIT";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "OmahaRIT";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmaha5Card":
                        vm.HeaderText = "PLO5";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Omaha5Card";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmahaRIT5Card":
                        vm.HeaderText = "PLO5 RIT";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "OmahaRIT5Card";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmaha6Card":
                        vm.HeaderText = "PLO6";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Omaha6Card";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmahaRIT6Card":
                        vm.HeaderText = "PLO6 RIT";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "OmahaRIT6Card";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmaha7Card":
                        vm.HeaderText = "PLO7";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Omaha7Card";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    case "CashGameOmahaRIT7Card":
                        vm.HeaderText = "PLO7 RIT";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "OmahaRIT7Card";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                    // Tournament entries set FilterMainType "T", with TournamentType "S" here and
                    // "M" for MTT. They show the tournament ID, hide lblDaily, and relabel the
                    // columns Registered and Won, with a dash where the hands heading would be.
                    case "GlobalSNG":
                        vm.HeaderText = "Global Tournament SNG";
                        vm.FilterMainType = "T";
                        vm.FilterSubType = "SNG";
                        vm.TournamentType = "S";
                        LblTournamentID.IsVisible = true;
                        lblDaily.IsVisible = false;
                        lblTotalGames.Text = "Registered";
                        lblWinner.Text = "Won";
                        lblNoHands.Text = "-";

                        break;
                    case "GlobalMTT":
                        vm.HeaderText = "Global Tournament MTT";
                        vm.FilterMainType = "T";
                        vm.FilterSubType = "MTT";
                        vm.TournamentType = "M";
                        LblTournamentID.IsVisible = true;
                        lblDaily.IsVisible = false;
                        lblTotalGames.Text = "Registered";
                        lblWinner.Text = "Won";
                        lblNoHands.Text = "-";

                        break;
                    // Any unmatched name gets exactly the same settings as CashGameTexas.
                    default:
                        vm.HeaderText = "Texas Holdem";
                        vm.FilterMainType = "G";
                        vm.FilterSubType = "Texas";
                        vm.TournamentType = "";
                        LblTournamentID.IsVisible = false;
                        lblDaily.IsVisible = true;
                        lblTotalGames.Text = "Games";
                        lblWinner.Text = "Winner";
                        lblNoHands.Text = "Hands";
                        break;
                }
                // The menu closes before the fetch, so it is already gone while the data loads.
                CareerMenu.IsVisible = false;
                // The start date is recomputed for the current ReportType with the same rules as
                // SetReoprtTab: the first of the month for "M", six days back for "L", and
                // StartDate otherwise. The otherwise case covers "D" and also a ReportType that
                // was never set. The graph date strings and StartDay and EndDay are not touched,
                // so the chart keeps the window from the last tab selection.
                if (vm.ReportType == "M")
                    vm.RptStartDate = new DateTime(StartDate.Year, StartDate.Month, 1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                else if (vm.ReportType == "L")
                    vm.RptStartDate = StartDate.AddDays(-6).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                else
                    vm.RptStartDate = StartDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                // The end date is always EndDate, whatever the report type.
                vm.RptEndDate = EndDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                // This fetch sees the new filter fields together with the report dates.
                ObjCarrerTabData = await vm.GetCareerTabData();
                // Uses the same binding and animation sequence as SetReoprtTab, with the same
                // animation names on the same elements, so a tap while an earlier run is still
                // animating restarts those animations from 0. Unlike SetReoprtTab, a null result
                // here leaves the current list in place.
                if (ObjCarrerTabData != null)
                {
                    //Load Game List Item
                    LobbyGameHandList.ItemsSource = ObjCarrerTabData.CareerClubGameList;

                    //Progress Bar............
                    (ProgressBar as BindableObject).Animate("ProgressBarAnimation",
                                            new Animation((v2) => ProgressBar.ProgressValue = v2, 0, vm.Career_ProgressVPIP, Easing.CubicInOut),
                                            length: 1000);

                    (zero_count as BindableObject).Animate("VIPIAnimation",
                                           new Animation((v2) => zero_count.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_VIPI), Easing.CubicInOut),
                                           length: 1000);

                    (ProgressBar1 as BindableObject).Animate("ProgressBa1rAnimation",
                                            new Animation((v2) => ProgressBar1.ProgressValue = v2, 0, vm.Career_ProgressPFR, Easing.CubicInOut),
                                            length: 1000);
                    (zero_count_one as BindableObject).Animate("PFRAnimation",
                                           new Animation((v2) => zero_count_one.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_PFR), Easing.CubicInOut),
                                           length: 1000);

                    (ProgressBar2 as BindableObject).Animate("ProgressBar2Animation",
                                           new Animation((v2) => ProgressBar2.ProgressValue = v2, 0, vm.Career_ProgressWTSD, Easing.CubicInOut),
                                           length: 1000);
                    (zero as BindableObject).Animate("WTSDAnimation",
                                          new Animation((v2) => zero.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_WTSD), Easing.CubicInOut),
                                          length: 1000);

                    (ProgressBar3 as BindableObject).Animate("ProgressBar3Animation",
                                           new Animation((v2) => ProgressBar3.ProgressValue = v2, 0, vm.Career_ProgressWSSD, Easing.CubicInOut),
                                           length: 1000);
                    (text3 as BindableObject).Animate("WSSDAnimation",
                                          new Animation((v2) => text3.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_WSSD), Easing.CubicInOut),
                                          length: 1000);

                    (ProgressBar4 as BindableObject).Animate("ProgressBar4Animation",
                                           new Animation((v2) => ProgressBar4.ProgressValue = v2, 0, vm.Career_ProgressBET3, Easing.CubicInOut),
                                           length: 1000);
                    (text4 as BindableObject).Animate("Bet3Animation",
                                           new Animation((v2) => text4.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_BET3), Easing.CubicInOut),
                                           length: 1000);

                    (ProgressBar5 as BindableObject).Animate("ProgressBar5Animation",
                                           new Animation((v2) => ProgressBar5.ProgressValue = v2, 0, vm.Career_ProgressCBET, Easing.CubicInOut),
                                           length: 1000);
                    (text6 as BindableObject).Animate("CBETAnimation",
                                           new Animation((v2) => text6.Text = v2.ToString("0") + "%", 0, Convert.ToDouble(vm.Career_CBET), Easing.CubicInOut),
                                           length: 1000);


                    //Game Data View
                    var someData = ChartData.GetGraphData(ObjCarrerTabData.CareerGraphDataList, vm.ReportType, StartDay, EndDay);

                    // The chart goes to the view for the current ReportType and is built from the
                    // StartDay and EndDay left by the last SetReoprtTab.
                    if (someData != null)
                    {
                        if (vm.ReportType == "D") DayView.Chart = someData[0];
                        else if (vm.ReportType == "M") MonthView.Chart = someData[0];
                        else if (vm.ReportType == "L") WeekView.Chart = someData[0];
                    }
                }

            }
            catch (Exception ex)
            {
                var someErr = ex.Message.ToString();
            }

        }
        /// <summary>
        /// Tapping the grid background closes the menu without changing any filter or reloading
        /// data.
        /// </summary>
        void OnGridTap(object sender, EventArgs args)
        {
            CareerMenu.IsVisible = false;
        }

        /// <summary>
        /// Taps that carry no item are ignored; a tapped item is passed on unchanged to
        /// OnReportListTap.
        /// </summary>
        public void HandleClubGameList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;

                OnReportListTap(e.Item);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Resets all six bars and their labels to zero when the page leaves view, so the next
        /// load's animations visibly climb from zero. The labels get a bare "0", without the
        /// percent sign the animations append.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ProgressBar.ProgressValue = 0;
            ProgressBar1.ProgressValue = 0;
            ProgressBar2.ProgressValue = 0;
            ProgressBar3.ProgressValue = 0;
            ProgressBar4.ProgressValue = 0;
            ProgressBar5.ProgressValue = 0;
            zero_count.Text = "0";
            zero_count_one.Text = "0";
            zero.Text = "0";
            text3.Text = "0";
            text4.Text = "0";
            text6.Text = "0";
        }
    }

}
