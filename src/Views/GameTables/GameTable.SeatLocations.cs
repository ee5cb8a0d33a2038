/*
 * Builds and times the visual moves of a card table page. It creates animations that carry each of
 * the five board cards onto its matching TableRITCard view. It has handlers that clear the main
 * pot and the side pots a second after a pot-to-winner move finishes. It also has lookups that
 * turn a seat number from 1 to 10 into chip or player coordinates. The animation builder only
 * returns an Animation, and the caller must commit it. The pot handlers take a (double, bool)
 * pair, the shape of an animation finished callback, and each one resets its pot through a delayed
 * continuation rather than at once.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BraroDex.FBModels;
using System.Runtime.CompilerServices;
using CardTableCustomRenderer;
using Xamarin.Forms;
using CardTableCustomRenderer.CSTGameTable;
using BraroDex.Models.SitAndGoMLTournament;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Components;
using BraroDex.Views.GameTables;
using BraroDex.Views.HomePage;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Returns an animation for board card id 1 to 5, or null for any other id, so callers must
        /// check the result before committing it. Each move's start point is read from the card's
        /// TranslationX/Y when this method runs, not when the animation is committed. A card moved
        /// in between will therefore start from the earlier captured spot on the first frame.
        /// </summary>
        public Animation RITCommunityCardAnimTask(int id)
        {
            Animation animation = new Animation();
            switch (id)
            {
                case 1:
                    // In the first 1% of the timeline the card is made fully visible. The lambda
                    // ignores its value, so it just sets Opacity to 1 on every tick in that span.
                    animation.Add(0, 0.01, new Animation((vo) => TableCard01.Opacity = 1, 0, 1));
                    // From 1% to the end the card grows from 70% to full size while it moves. For
                    // example, at parent progress 0.5 the child span 0.01 to 1 is at (0.5 - 0.01)
                    // / 0.99 ≈ 0.495, so Scale ≈ 0.7 + 0.3 × 0.495 ≈ 0.85.
                    animation.Add(0.01, 1, new Animation((v1) => TableCard01.Scale = v1, 0.7, 1, Easing.Linear));
                    // X and Y travel from the card's current translation to the TableRITCard1
                    // translation, so the card ends on that view's translation values.
                    animation.Add(0.01, 1, new Animation((v1) => TableCard01.TranslationX = v1, TableCard01.TranslationX, TableRITCard1.TranslationX, Easing.Linear));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard01.TranslationY = v1, TableCard01.TranslationY, TableRITCard1.TranslationY, Easing.Linear));

                    // The concurrent callback has beginAt 0.99 and finishAt 1, so it runs only in
                    // the last 1% of the timeline. That window can span more than one tick, so its
                    // body may run more than once. The resets inside give the same result each
                    // time.
                    animation.WithConcurrent((obj) =>
                    {
                        // Each reset is a 1 ms animation whose lambda ignores its value. It hides
                        // the moving card, returns it to X 0 and the default Y, then shows the
                        // TableRITCard1 view in its place. The fixed name for each card means a
                        // later Animate call with the same name replaces one still pending.
                        TableCard01.Animate("TableCard01HD", new Animation((vo) => TableCard01.Opacity = 0, 0, 1), 1, 1);
                        TableCard01.Animate("TableCard01XHD", new Animation((vo) => TableCard01.TranslationX = 0, 0, 1), 1, 1);
                        TableCard01.Animate("TableCard01YHD", new Animation((vo) => TableCard01.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
                        TableRITCard1.Animate("TableRITCard1", new Animation((v1) => TableRITCard1.IsVisible = true, 0, 1), 1, 1);
                        // A failure in the sound call is swallowed so it cannot stop the handoff
                        // to TableRITCard1, which is already scheduled above.
                        try
                        {
                            PlayGameTableSound("DealCCard");
                        }
                        catch (Exception) { }

                    }, 0, 1, null, 0.99, 1);

                    return animation;
                // Cases 2 to 5 repeat case 1 for their own card pair. Only cases 1 and 2 play the
                // deal sound, and only case 4 eases its move with SinInOut.
                case 2:

                    animation.Add(0, 0.01, new Animation((vo) => TableCard02.Opacity = 1, 0, 1));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard02.Scale = v1, 0.7, 1, Easing.Linear));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard02.TranslationX = v1, TableCard02.TranslationX, TableRITCard2.TranslationX, Easing.Linear));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard02.TranslationY = v1, TableCard02.TranslationY, TableRITCard2.TranslationY, Easing.Linear));

                    animation.WithConcurrent((obj) =>
                    {
                        TableCard02.Animate("TableCard02HD", new Animation((vo) => TableCard02.Opacity = 0, 0, 1), 1, 1);
                        TableCard02.Animate("TableCard02XHD", new Animation((vo) => TableCard02.TranslationX = 0, 0, 1), 1, 1);
                        TableCard02.Animate("TableCard02YHD", new Animation((vo) => TableCard02.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
                        TableRITCard2.Animate("TableRITCard2", new Animation((v1) => TableRITCard2.IsVisible = true, 0, 1), 1, 1);
                        try
                        {
                            PlayGameTableSound("DealCCard");
                        }
                        catch (Exception) { }
                    }, 0, 1, null, 0.99, 1);

                    return animation;
                case 3:

                    animation.Add(0, 0.01, new Animation((vo) => TableCard03.Opacity = 1, 0, 1));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard03.Scale = v1, 0.7, 1, Easing.Linear));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard03.TranslationX = v1, TableCard03.TranslationX, TableRITCard3.TranslationX, Easing.Linear));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard03.TranslationY = v1, TableCard03.TranslationY, TableRITCard3.TranslationY, Easing.Linear));


                    animation.WithConcurrent((obj) =>
                    {
                        TableCard03.Animate("TableCard03HD", new Animation((vo) => TableCard03.Opacity = 0, 0, 1), 1, 1);
                        TableCard03.Animate("TableCard03XHD", new Animation((vo) => TableCard03.TranslationX = 0, 0, 1), 1, 1);
                        TableCard03.Animate("TableCard03YHD", new Animation((vo) => TableCard03.TranslationY = defualtCardYLocation, 0, 1), 1, 1);

                        TableRITCard3.Animate("TableRITCard3", new Animation((v1) => TableRITCard3.IsVisible = true, 0, 1), 1, 1);

                    }, 0, 1, null, 0.99, 1);

                    return animation;
                case 4:

                    animation.Add(0, 0.01, new Animation((vo) => TableCard04.Opacity = 1, 0, 1));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard04.Scale = v1, 0.7, 1, Easing.Linear));
                    // SinInOut starts and ends the move slowly, unlike the linear moves of the
                    // other cards, though Scale here stays linear.
                    animation.Add(0.01, 1, new Animation((v1) => TableCard04.TranslationX = v1, TableCard04.TranslationX, TableRITCard4.TranslationX, Easing.SinInOut));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard04.TranslationY = v1, TableCard04.TranslationY, TableRITCard4.TranslationY, Easing.SinInOut));

                    animation.WithConcurrent((obj) =>
                    {
                        TableCard04.Animate("TableCard04HD", new Animation((vo) => TableCard04.Opacity = 0, 0, 1), 1, 1);
                        TableCard04.Animate("TableCard04XHD", new Animation((vo) => TableCard04.TranslationX = 0, 0, 1), 1, 1);
                        TableCard04.Animate("TableCard04YHD", new Animation((vo) => TableCard04.TranslationY = defualtCardYLocation, 0, 1), 1, 1);

                        TableRITCard4.Animate("TableRITCard4", new Animation((v1) => TableRITCard4.IsVisible = true, 0, 1), 1, 1);

                    }, 0, 1, null, 0.99, 1);

                    return animation;
                case 5:

                    animation.Add(0, 0.01, new Animation((vo) => TableCard05.Opacity = 1, 0, 1));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard05.Scale = v1, 0.7, 1, Easing.Linear));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard05.TranslationX = v1, TableCard05.TranslationX, TableRITCard5.TranslationX, Easing.Linear));
                    animation.Add(0.01, 1, new Animation((v1) => TableCard05.TranslationY = v1, TableCard05.TranslationY, TableRITCard5.TranslationY, Easing.Linear));

                    animation.WithConcurrent((obj) =>
                    {
                        TableCard05.Animate("TableCard05HD", new Animation((vo) => TableCard05.Opacity = 0, 0, 1), 1, 1);
                        TableCard05.Animate("TableCard05XHD", new Animation((vo) => TableCard05.TranslationX = 0, 0, 1), 1, 1);
                        TableCard05.Animate("TableCard05YHD", new Animation((vo) => TableCard05.TranslationY = defualtCardYLocation, 0, 1), 1, 1);

                        TableRITCard5.Animate("TableRITCard5", new Animation((v1) => TableRITCard5.IsVisible = true, 0, 1), 1, 1);

                    }, 0, 1, null, 0.99, 1);

                    return animation;
                // Ids outside 1 to 5 fall through to the null return.
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Finished callback for the main pot move; both parameters are unused. It starts the side
        /// pot move at once and puts the main pot back to its default position one second later.
        /// </summary>
        void OnCompleteMovePotToWinner(double v1, bool v2)
        {
            try
            {
                // The delay is not awaited, so this method returns before the reset. The catch
                // below sees only exceptions from scheduling the delay or from
                // MoveSidePotToWinner, not ones thrown inside the continuation.
                Task.Delay(1000).ContinueWith(t =>
                 {
                     SetMainPotDefaultPosition();
                 });

                // Runs immediately, so the side pot move overlaps the one-second wait before the
                // main pot reset.
                MoveSidePotToWinner();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnCompleteMovePotToWinner " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Finished callback for a side pot move; after a one-second delay it clears the side pot
        /// chips on the UI thread.
        /// </summary>
        void OnCompleteMoveSidePotToWinner(double SidePotNo, bool v2)
        {
            try
            {
                Task.Delay(1000).ContinueWith(t =>
                {
                    // The Task.Delay continuation runs on a thread pool thread, so the reset is
                    // marshalled back to the main thread before it touches the views.
                    Device.BeginInvokeOnMainThread(() => SetDeafultSidePotChipLocation(SidePotNo));
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MoveSidePotToWinner " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Zeros the chip value of all nine side pot views. SidePotNo is passed in but not read, so
        /// every side pot is cleared whichever one finished. Any exception is swallowed, so if an
        /// earlier assignment throws, the later pots stay uncleared.
        /// </summary>
        void SetDeafultSidePotChipLocation(double SidePotNo)
        {
            try
            {

                SidePot1.PlayerChipValue = 0;
                SidePot2.PlayerChipValue = 0;
                SidePot3.PlayerChipValue = 0;
                SidePot4.PlayerChipValue = 0;
                SidePot5.PlayerChipValue = 0;
                SidePot6.PlayerChipValue = 0;
                SidePot7.PlayerChipValue = 0;
                SidePot8.PlayerChipValue = 0;
                SidePot9.PlayerChipValue = 0;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Maps seat 1 to 10 to the default chip position stored on that seat's PlayerChip view.
        /// Any other seat skips the switch and returns a freshly constructed PlayerChipCoOrdinates
        /// with no X or Y assigned here.
        /// </summary>
        PlayerChipCoOrdinates GetChipLocation(int SeatNumer)
        {
            // Created before the try so that a logged exception still leaves an object to return
            // rather than null.
            PlayerChipCoOrdinates playerChipCoOrdinates = new PlayerChipCoOrdinates();
            try
            {
                switch (SeatNumer)
                {
                    case 1:
                        playerChipCoOrdinates.X = PlayerChip1.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip1.DefaultY;
                        break;
                    case 2:
                        playerChipCoOrdinates.X = PlayerChip2.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip2.DefaultY;
                        break;
                    case 3:
                        playerChipCoOrdinates.X = PlayerChip3.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip3.DefaultY;
                        break;
                    case 4:
                        playerChipCoOrdinates.X = PlayerChip4.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip4.DefaultY;
                        break;
                    case 5:
                        playerChipCoOrdinates.X = PlayerChip5.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip5.DefaultY;
                        break;
                    case 6:
                        playerChipCoOrdinates.X = PlayerChip6.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip6.DefaultY;
                        break;
                    case 7:
                        playerChipCoOrdinates.X = PlayerChip7.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip7.DefaultY;
                        break;
                    case 8:
                        playerChipCoOrdinates.X = PlayerChip8.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip8.DefaultY;
                        break;
                    case 9:
                        playerChipCoOrdinates.X = PlayerChip9.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip9.DefaultY;
                        break;
                    case 10:
                        playerChipCoOrdinates.X = PlayerChip10.DefaultX;
                        playerChipCoOrdinates.Y = PlayerChip10.DefaultY;
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableLayer -  GetChipLocation " + ex.Message + ex.StackTrace);
            }
            return playerChipCoOrdinates;
        }

        /// <summary>
        /// Maps seat 1 to 10 to the current TranslationX/Y of that seat's Player view. Unlike
        /// GetChipLocation, the result follows wherever the player view has been moved.
        /// Out-of-range seats return an unassigned PlayerChipCoOrdinates, and errors are logged
        /// under the GetChipLocation label.
        /// </summary>
        PlayerChipCoOrdinates GetPlayerLocation(int SeatNumer)
        {
            PlayerChipCoOrdinates playerCoOrdinates = new PlayerChipCoOrdinates();
            try
            {
                switch (SeatNumer)
                {
                    case 1:
                        playerCoOrdinates.X = Player1.TranslationX;
                        playerCoOrdinates.Y = Player1.TranslationY;
                        break;
                    case 2:
                        playerCoOrdinates.X = Player2.TranslationX;
                        playerCoOrdinates.Y = Player2.TranslationY;
                        break;
                    case 3:
                        playerCoOrdinates.X = Player3.TranslationX;
                        playerCoOrdinates.Y = Player3.TranslationY;
                        break;
                    case 4:
                        playerCoOrdinates.X = Player4.TranslationX;
                        playerCoOrdinates.Y = Player4.TranslationY;
                        break;
                    case 5:
                        playerCoOrdinates.X = Player5.TranslationX;
                        playerCoOrdinates.Y = Player5.TranslationY;
                        break;
                    case 6:
                        playerCoOrdinates.X = Player6.TranslationX;
                        playerCoOrdinates.Y = Player6.TranslationY;
                        break;
                    case 7:
                        playerCoOrdinates.X = Player7.TranslationX;
                        playerCoOrdinates.Y = Player7.TranslationY;
                        break;
                    case 8:
                        playerCoOrdinates.X = Player8.TranslationX;
                        playerCoOrdinates.Y = Player8.TranslationY;
                        break;
                    case 9:
                        playerCoOrdinates.X = Player9.TranslationX;
                        playerCoOrdinates.Y = Player9.TranslationY;
                        break;
                    case 10:
                        playerCoOrdinates.X = Player10.TranslationX;
                        playerCoOrdinates.Y = Player10.TranslationY;
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableLayer -  GetChipLocation " + ex.Message + ex.StackTrace);
            }
            // Always non-null, so callers cannot tell an unknown seat from one whose view sits at
            // the constructor's default values.
            return playerCoOrdinates;
        }


    }
}
