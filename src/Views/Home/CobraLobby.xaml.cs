/*
 * A Xamarin.Forms lobby page that builds an empty dark HTML placeholder and then points its top
 * banner web view at a banner page. The page is picked by whether the user plays with play money.
 * The cash-games and brarodex buttons each open a CobraGameTable as a modal from the same fixed
 * table description. Pressing back clears the shared view model's back-button flag before the
 * default handling runs. A dispose pattern guarded by a flag releases a handle at most once.
 */
using Microsoft.Win32.SafeHandles;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.Views.IPhone;
using BraroDex.Views.Menu;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CobraLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Banner URLs are set later in SetLeaderBoardPage; only TopBannerSource is ever shown by
        /// the shown code.
        /// </summary>
        UrlWebViewSource TopBannerSource;
        UrlWebViewSource BottomBannerSource;
        HtmlWebViewSource htmlSource;
        public CobraLobby()
        {
            TopBannerSource = new UrlWebViewSource();
            BottomBannerSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            // The placeholder has zero margins, a #0A0A0A background and an empty body, so the
            // banner area shows as a dark strip.
            htmlSource.Html = @"
                <!DOCTYPE html>
                <html>
                    <head>
                        <style>
                            body {
                                         margin:0;padding:0;font-size:20; text-align:justify;
                                         background-color: #0A0A0A;
                            }
                        </style>
                    </head>
                    <body>
                    </body>
                </html>";
            InitializeComponent();
            // Must follow InitializeComponent, because CV_TopAdvertiseBanner is only assigned when
            // the XAML is loaded.
            SetLeaderBoardPage();
        }
        protected override bool OnBackButtonPressed()
        {
            // Any exception from the view model is swallowed, so the base back handling below
            // still runs.
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = false;
            }
            catch (Exception ex)
            {
            }
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// Contains no await, so it runs to the end on the calling thread; any exception is logged
        /// through TraceLog rather than thrown to the constructor.
        /// </summary>
        public async void SetLeaderBoardPage()
        {
            try
            {
                var encrypt = new Encryption();
                string Data = "";
                Data = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + App.objMainUserViewModel.SkinID;
                Data = encrypt.Encrypt(Data);
                // The HTML placeholder is set first; both branches below then replace it with
                // TopBannerSource.
                CV_TopAdvertiseBanner.Source = htmlSource;
                // For example, with IsPlayMoneyUser true, the top URL becomes BaseURL followed by
                // "APP/mobile/topbanner-ios.asp"; otherwise it ends in "topbanner-android.asp".
                if (ModCommon.IsPlayMoneyUser == true)
                {
                    TopBannerSource.Url = ModCommon.BaseURL + "APP/mobile/topbanner-ios.asp";
                    BottomBannerSource.Url = ModCommon.BaseURL + "APP/mobile/topbanner-ios.asp";
                    CV_TopAdvertiseBanner.Source = TopBannerSource;
                }
                else
                {
                    TopBannerSource.Url = ModCommon.BaseURL + "APP/mobile/topbanner-android.asp";
                    BottomBannerSource.Url = ModCommon.BaseURL + "APP/mobile/bottombanner-android.asp";
                    CV_TopAdvertiseBanner.Source = TopBannerSource;
                }
                // The Encryption instance is released here, after the branches, and is not reached
                // if an earlier line throws.
                encrypt.Dispose();
                encrypt = null;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraLobby SetLeaderBoardPage " + ex.Message.ToString());
            }
        }
        void OnNickname_Tapped(object sender, EventArgs e)
        {

        }
        async void Onbtn_cashgamesClick(object sender, EventArgs e)
        {
            try
            {
                // If a CobraGameTable is already the topmost modal page, the tap does nothing;
                // with an empty modal stack the table is always pushed.
                if(Navigation.ModalStack.Count ==0 || Navigation.ModalStack.Last().GetType() != typeof(GameTables.CobraGameTable))
                {

                    // CobraGameTable receives the table description as an ExpandoObject whose
                    // members are all strings, including the numeric limits and player count.
                    dynamic objGameTable = new System.Dynamic.ExpandoObject();
                    objGameTable.tableid = "1234";
                    objGameTable.TournamentName = "";
                    objGameTable.TableName = "Test Table";
                    objGameTable.Min_Limit = "1.0";
                    objGameTable.Max_Limit = "500.00";
                    objGameTable.GameID = "27";
                    objGameTable.PointValue = "0.5";
                    objGameTable.MoneyType = "R";
                    objGameTable.Maxplayers = "4";
                    objGameTable.MRake = "";
                    objGameTable.RPercent = "";

                    GameTables.CobraGameTable t = new GameTables.CobraGameTable(objGameTable);
                    await Navigation.PushModalAsync(t);

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        async void Onbtn_brarodexClick(object sender, EventArgs e)
        {
            try
            {
                // Same guard and same table values as the cash-games handler, so both buttons open
                // an identical table.
                if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(GameTables.CobraGameTable))
                {

                    dynamic objGameTable = new System.Dynamic.ExpandoObject();
                    objGameTable.tableid = "1234";
                    objGameTable.TournamentName = "";
                    objGameTable.TableName = "Test Table";
                    objGameTable.Min_Limit = "1.0";
                    objGameTable.Max_Limit = "500.00";
                    objGameTable.GameID = "27";
                    objGameTable.PointValue = "0.5";
                    objGameTable.MoneyType = "R";
                    objGameTable.Maxplayers = "4";
                    objGameTable.MRake = "";
                    objGameTable.RPercent = "";

                    GameTables.CobraGameTable t = new GameTables.CobraGameTable(objGameTable);
                    await Navigation.PushModalAsync(t);

                }



            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        async void Onbtn_sitngoClick(object sender, EventArgs e)
        {
        }
        async void Onbtn_TourniesClick(object sender, EventArgs e)
        {
        }

        #region "OtherCode"


        #region Public properties

        #endregion

        #region Private variables

        /// <summary>
        /// Set once Dispose(bool) has run, making every later call return at once.
        /// </summary>
        bool disposed;

        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle false, so disposing it closes no operating-system
        /// handle.
        /// </summary>
        readonly SafeFileHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        #endregion

        #region Cosntructors

        #endregion

        #region Implementation

        /// <summary>
        /// Goes through the public Dispose, which takes the same Dispose(true) path as an explicit
        /// call.
        /// </summary>
        ~CobraLobby()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        /// <param name="disposing">The indicator when it's true this means to dispose. false otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls, whether explicit or from the finalizer, stop here.
            if (disposed)
                return;

            // The handle is disposed only when the disposing flag is true, but the disposed flag
            // is set either way.
            if (disposing)
                handle.Dispose();

            disposed = true;
        }

        #endregion

        #endregion
    }
}
