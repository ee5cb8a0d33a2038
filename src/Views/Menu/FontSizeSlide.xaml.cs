/*
 * Shows a three-option font-size picker in which exactly one check mark is visible, by giving the
 * chosen mark opacity 1 and the other two opacity 0. Each tap handler updates the marks and then
 * raises FontSizeCommand with "Small", "Medium" or "Large". FontSizeViewLoad sets the same marks
 * from a stored name without raising the event, so a caller can show the current choice without
 * being notified again. Errors are written with ModCommon.TraceLog and not rethrown.
 */
namespace BraroDex.Views.Menu
{
    #region  USING_DIRECTIVES

    using System;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using BraroDex.UtilityClasses;
    #endregion

    // ********************************************************************
    /// <summary>
    /// FontSizeSlide
    /// </summary>
    // ********************************************************************
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FontSizeSlide : ContentView
    {

        #region EVENTS

        /// <summary>
        /// Raised once per tap with the chosen size name; with no subscriber the null-conditional
        /// invoke does nothing and only the marks change.
        /// </summary>
        public event FontSizeCommandDelegate FontSizeCommand;

        #endregion

        #region  CONSTRUCTORS

        // ********************************************************************
        /// <summary>
        /// FontSizeSlide
        /// </summary>
        // ********************************************************************
        public FontSizeSlide( )
        {
            // Creates Chk_Small, Chk_Medium and Chk_Large from the XAML; the handlers and
            // FontSizeViewLoad use them, so this must run first.
            InitializeComponent( );
        }

        #endregion

        #region  Font Size

        // ********************************************************************
        /// <summary>
        /// OnItemSmallClick
        /// </summary>
        // ********************************************************************
        void OnItemSmallClick( object sender,EventArgs args )
        {
            try
            {
                // Opacity is used rather than visibility, so a hidden mark still takes its layout
                // space and the rows do not shift.
                Chk_Small.Opacity = 1;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 0;

                // The marks change before the event, so if a subscriber throws, the catch below
                // logs it and the Small mark stays shown.
                FontSizeCommand?.Invoke("Small");
            }
            catch ( Exception ex )
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemSmallClick "+ ex.Message.ToString( ));
            }
        }

        // ********************************************************************
        /// <summary>
        /// OnItemMediumClick
        /// </summary>
        // ********************************************************************
        void OnItemMediumClick( object sender,EventArgs args )
        {
            try
            {
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 1;
                Chk_Large.Opacity = 0;

                // As in the Small handler, subscribers see "Medium" only after the Medium mark is
                // shown.
                FontSizeCommand?.Invoke("Medium");
            }
            catch ( Exception ex )
            {
                ModCommon.TraceLog( "Error Menus-FontSizeSlide-OnItemMediumClick " + ex.Message.ToString( ) );
            }
        }

        // ********************************************************************
        /// <summary>
        /// OnItemLargeClick
        /// </summary>
        // ********************************************************************
        void OnItemLargeClick( object sender,EventArgs args )
        {
            try
            {
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 1;

                FontSizeCommand?.Invoke("Large");
            }
            catch ( Exception ex )
            {
                ModCommon.TraceLog( "Error Menus-FontSizeSlide-OnItemLargeClick " + ex.Message.ToString( ) );
            }
        }

        // ********************************************************************
        /// <summary>
        /// FontSizeViewLoad
        /// </summary>
        // ********************************************************************
        public void FontSizeViewLoad( string StrName )
        {
            try
            {
                // The comparisons are exact and case-sensitive, so null, "small" or any other text
                // matches no branch and leaves the marks unchanged.
                if ( StrName=="Small" )
                {
                    Chk_Small.Opacity = 1;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 0;
                }
                else if ( StrName == "Medium" )
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 1;
                    Chk_Large.Opacity = 0;
                }
                else if ( StrName == "Large" )
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 1;
                }
            }
            catch ( Exception ex )
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick "+ ex.Message.ToString( ));
            }
        }

        #endregion
    }
}
