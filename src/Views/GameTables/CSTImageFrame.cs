/*
 * Shows one playing card as an Image and changes its picture, opacity, visibility, position and
 * rotation in response to string commands. Callers pass a command or a card number to SetCardValue
 * or SetTableCardValue, which set IsTableCardSet and raise OnImageChanged. The constructor
 * subscribes a handler that switches on that string. Any string not matched by a case is treated
 * as a card number and becomes a file name built from ModCommon.PlayerCardDeck. The image Source
 * is bound to CardSource with the control as its own binding context, so assigning CardSource
 * changes the picture shown.
 */
using System;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using static BraroDex.UtilityClasses.ModCommon;

namespace BraroDex.Views.GameTables
{
    /// <summary>
    /// Receives either a command name (see GameCardValues, plus "blank" and "CHANGETHEME") or a
    /// card number.
    /// </summary>
    public delegate void ImageChanged(string CardValue);
    public class CSTImageFrame : Image, IDisposable
    {
        public event ImageChanged OnImageChanged;
        /// <summary>
        /// Resting position and rotation that the reset commands restore; callers must set these
        /// before sending those commands.
        /// </summary>
        public double DefaultX { get; set; }
        public double DefaultY { get; set; }
        public double DefaultRotation { get; set; }
        public bool IsTableCardSet { get; set; }
        /// <summary>
        /// Last card number shown, kept so CHANGETHEME can rebuild the file name for a new deck.
        /// </summary>
        public string CardNo { get; set; }
        /// <summary>
        /// Starts as GameTableCard.BLANKIMAGE and is two-way, so a bound source can also write back
        /// into it.
        /// </summary>
        public static readonly BindableProperty CardSourceProperty =
    BindableProperty.Create("CardSource", typeof(string), typeof(CSTImageFrame), GameTableCard.BLANKIMAGE, BindingMode.TwoWay);
        public string CardSource
        {
            get { return (string)GetValue(CardSourceProperty); }
            set { SetValue(CardSourceProperty, value); }
        }

        private bool disposed = false;
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle false, so disposing it closes no operating system
        /// handle.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle =
       new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public CSTImageFrame()
        {
            try
            {
                Aspect = Aspect.Fill;
                // Both sides are scaled by the same factor so the card keeps its shape: with DSF 2
                // and DisplayScaleX 1.5, width 54.06 becomes 81.09, offset is 1.5, and height 74.2
                // becomes 111.3.
                double width = (108.12 / App.DSF);
                double height = (148.4 / App.DSF);
                double rw = (width * (App.DisplayScaleX));
                double offset = rw / width;
                double rh = (height * (offset));

                WidthRequest = rw;
                HeightRequest = rh;
                HorizontalOptions = LayoutOptions.FillAndExpand;
                VerticalOptions = LayoutOptions.FillAndExpand;

                // The handler is attached once for each instance; both public setters reach the
                // switch below only through this event.
                OnImageChanged += async (obj) =>
                {
                    await CSTImageFrame_OnImageChanged(obj);
                };

                // Binds to this control's own CardSource because BindingContext is the control
                // itself.
                this.SetBinding(SourceProperty, "CardSource");
                BindingContext = this;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Clears the table flag before raising the event so the default case makes the card
        /// visible.
        /// </summary>
        public void SetCardValue(string cardValue)
        {
            IsTableCardSet = false;
            OnImageChanged?.Invoke(cardValue);
        }

        /// <summary>
        /// Sets the flag first so the default case hides the card while still recording its number
        /// and source.
        /// </summary>
        public void SetTableCardValue(string cardValue)
        {
            IsTableCardSet = true;
            OnImageChanged?.Invoke(cardValue);
        }

        private async System.Threading.Tasks.Task CSTImageFrame_OnImageChanged(string ObjCard)
        {
            try
            {
                switch (ObjCard)
                {
                    case "CLEARIMAGE":
                        CardNo = "";
                        // These one-tick animations ignore their animated value and just apply a
                        // fixed setting on the animation timer; each uses its own name because
                        // starting an animation with a name already running replaces it.
                        this.Animate("CARDIMAGEOPACITY", v =>
                        {
                            Opacity = 1;
                        }, 0, 1, 1U, 1);
                        this.Animate("CARDIMAGEVISIBILITY", v =>
                        {
                            IsVisible = false;
                        }, 0, 1, 1U, 1);
                        this.Animate("CARDIMAGESCALE", v =>
                        {
                            Scale = 1;
                        }, 0, 1, 1U, 1);
                        // Restores the blank picture, which is also CardSource's default, so a
                        // cleared frame matches a new one.
                        this.CardSource = GameTableCard.BLANKIMAGE;
                        this.Animate("CSTIMAGEANIMATEX", v =>
                        {
                            TranslationX = DefaultX;
                        }, 0, 1, 1U, 1);
                        this.Animate("CSTIMAGEANIMATEY", v =>
                        {
                            TranslationY = DefaultY;
                        }, 0, 1, 1U, 1);
                        IsTableCardSet = false;
                        break;
                    case "PARTIALIMAGE":
                        // The callback ignores its value, so opacity is set to 0.8 on each 16 ms
                        // tick over 100 ms rather than faded gradually.
                        this.Animate("CARDPARTIALIMAGE", v =>
                        {
                            Opacity = 0.8;
                        }, 0, 1, 16U, 100U, Easing.CubicOut);
                        break;
                    case "HIGHLIGHTIMAGE":
                        this.Animate("CSTIMAGEHIGHLIGHTY", v =>
                        {
                            Opacity = 0.5;
                        }, 0, 1, 16U, 100U, Easing.CubicOut);
                        break;
                    case "SETBACKCARD":
                        // The back image name comes from settings, not from PlayerCardDeck.
                        this.CardSource = SettingsImplementationChanges.BACKCARDNAME;
                        this.Animate("CSTIMAGEANIMATEBACKX", v =>
                        {
                            TranslationX = DefaultX;
                        }, 0, 1, 1U, 1);
                        this.Animate("CSTIMAGEANIMATEBACKY", v =>
                        {
                            TranslationY = DefaultY;
                        }, 0, 1, 1U, 1);
                        // Rotation is set to 0 and then to DefaultRotation.
                        this.Animate("CSTIMAGEANIMATEBACKDR", v =>
                        {
                            Rotation = 0;
                        }, 0, 1, 1U, 1);
                        this.Animate("CSTIMAGEANIMATEBACKR", v =>
                        {
                            Rotation = DefaultRotation;
                        }, 0, 1, 1U, 1);

                        break;
                    case "SHOWBACKCARD":
                        this.Animate("SHOWBACKCARDIMAGE", v =>
                        {
                            Opacity = 1;
                        }, 0, 1, 1U, 1);
                        break;
                    case "HIDEBACKCARD":
                        // Makes the back card transparent and returns it to its resting position
                        // and rotation.
                        this.Animate("HIDEBACKCARDIMAGE", v =>
                        {
                            Opacity = 0;
                        }, 0, 1, 1U, 1);
                        this.Animate("CSTIMAGEANIMATEBACKHDX", v =>
                        {
                            TranslationX = DefaultX;
                        }, 0, 1, 1U, 1);
                        this.Animate("CSTIMAGEANIMATEBACKHDY", v =>
                        {
                            TranslationY = DefaultY;
                        }, 0, 1, 1U, 1);
                        this.Animate("CSTIMAGEANIMATEBACKHDR", v =>
                        {
                            Rotation = 0;
                        }, 0, 1, 1U, 1);
                        this.Animate("CSTIMAGEANIMATEBACKHDR", v =>
                        {
                            Rotation = DefaultRotation;
                        }, 0, 1, 1U, 1);
                        break;
                    // Lowercase literal: the source becomes the string "blank" itself and the
                    // stored card number is cleared.
                    case "blank":
                        CardNo = "";
                        this.CardSource = ObjCard;
                        break;
                    case "SETFACECARDPOS":
                        this.Animate("CSTIMAGEANIMATEFACEX", v =>
                        {
                            TranslationX = DefaultX;
                        }, 0, 1, 1U, 1);
                        this.Animate("CSTIMAGEANIMATEFACEY", v =>
                        {
                            TranslationY = DefaultY;
                        }, 0, 1, 1U, 1);
                        break;
                    case "CHANGETHEME":
                        // Rebuilds the file name from the current deck prefix: deck "deckA_" with
                        // CardNo "12" gives "deckA_12.png"; with CardNo empty it gives
                        // "deckA_.png".
                        CardSource = ModCommon.PlayerCardDeck + CardNo + ".png";
                        break;
                    default:
                        // Only visibility depends on the table flag; the number and source are
                        // updated in both branches.
                        if (!IsTableCardSet)
                        {
                            this.Animate("CARDIMAGEVISIBLE1", v =>
                            {
                                IsVisible = true;
                            }, 0, 1, 1U, 1);
                        }
                        else
                        {
                            //We dont show cards in UI
                            this.Animate("CARDIMAGEVISIBLE2", v =>
                            {
                                IsVisible = false;
                            }, 0, 1, 1U, 1);
                        }

                        // Stored before building the source so a later CHANGETHEME can reuse it.
                        CardNo = ObjCard;
                        CardSource = ModCommon.PlayerCardDeck + CardNo + ".png";
                        break;
                }
            }
            catch (Exception Ex)
            {
                // Failures are logged with message and stack trace and not rethrown, so callers
                // that raise the event never see them.
                TraceLog("Error CSTImageFrame CSTImageFrame_OnImageChanged " + Ex.Message.ToString() + Ex.StackTrace);
            }

            // All work above runs before this point; awaiting a completed task only satisfies the
            // async signature.
            await System.Threading.Tasks.Task.CompletedTask;
        }
        // Dispose() calls Dispose(true)
        ~CSTImageFrame()
        {
            Dispose();
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag turns repeated calls into no-ops; the handle is released only on the
        /// disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;


            if (disposing)
            {
                // Free any other managed objects here.
                handle.Dispose();
            }

            disposed = true;
        }
    }

    /// <summary>
    /// Command names that match case labels in the image handler; any other string reaching the
    /// handler is read as a card number.
    /// </summary>
    public static class GameCardValues
    {
        public static string PARTIALIMAGE = "PARTIALIMAGE";
        public static string HIGHLIGHTIMAGE = "HIGHLIGHTIMAGE";
        public static string CLEARIMAGE = "CLEARIMAGE";
        public static string SETFACECARDPOS = "SETFACECARDPOS";
        public static string SETBACKCARD = "SETBACKCARD";
        public static string SHOWBACKCARD = "SHOWBACKCARD";
        public static string HIDEBACKCARD = "HIDEBACKCARD";
    }
}
