/*
 * Builds the card-deal animation for one seat of a table with up to ten seats. The seat number
 * picks that seat's player view and its deal-card view, and the method records the seat position
 * on the player before building a composite Xamarin.Forms Animation. That animation shows the deal
 * card at once, spins it half a turn and slides it to the player view's offset. At the very end it
 * snaps the card back, invisible, to its origin and asks the player view to show the dealt card.
 * Nothing moves until the returned Animation is committed, and a null return means no animation
 * was built.
 */
using System;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Returns null for a seat number outside 1 to 10 or when building throws, so a result must
        /// be checked before it is committed. cardPos is used to make the reset handle names
        /// distinct and is passed with CardNo to ShowPlayerCard. The card's destination is read
        /// from the player view's TranslationX and TranslationY now, at build time, not when the
        /// animation runs.
        /// </summary>
        public Animation GetAnimationObjectNew(int delayCount, int PlayerId, int cardPos, int CardNo)
        {
            // An exception raised while building, for example from a null player model, is logged
            // and turned into a null result. The completion callback runs later, after this method
            // has returned, so exceptions thrown inside it are not caught by this block.
            try
            {
                // Each case is the same recipe bound to a different pair of named views, PlayerN
                // and DealCardsN. A change to the recipe has to be repeated in all ten cases to
                // keep the seats consistent.
                switch (PlayerId)
                {
                    case 1:
                        // Only the local user's seat also gets its player model's MySeatNo set.
                        // The chained assignment gives PlayerSeatPosition the value 1 and then
                        // writes that same value into the model. If OBJPlayerModel is null, the
                        // assignment throws and the catch returns null.
                        if (objGameTablesViewModel.MySeatNo == 1)
                        {
                            Player1.OBJPlayerModel.MySeatNo = Player1.PlayerSeatPosition = 1;
                        }
                        else
                        {
                            // Other seats only record their position; their model's MySeatNo is
                            // left as it was.
                            Player1.PlayerSeatPosition = 1;
                        }

                        // Child animations run on fractions of this parent's timeline: 0 to 0.01
                        // for showing the card, and 0.01 to 1 for the spin and slide. If the
                        // parent is committed with a length of 1000 ms, for example, the card
                        // appears within the first 10 ms and travels for the remaining 990 ms.
                        var D1Animation = new Animation();
                        // The callback ignores its value and sets Opacity to 1 on every tick, so
                        // the card becomes fully visible at once rather than fading in.
                        D1Animation.Add(0, 0.01, new Animation(d => DealCards1.Opacity = 1, 0, 1));
                        // Rotation runs from 0 to -180 degrees at constant speed. At parent
                        // progress 0.505 the child progress is (0.505 - 0.01) / 0.99 = 0.5, so the
                        // card sits at -90 degrees.
                        D1Animation.Add(0.01, 1, new Animation(d => DealCards1.Rotation = d, 0, -180, Easing.Linear));
                        // Both ends are captured here: the slide starts from the deal card's
                        // current offset and ends at Player1's offset, and SinOut slows the card
                        // as it arrives. Moving Player1 after this call does not change where the
                        // card goes.
                        D1Animation.Add(0.01, 1, new Animation(v => DealCards1.TranslationX = v, DealCards1.TranslationX, Player1.TranslationX, Easing.SinOut));
                        // The vertical slide uses the same capture rule, span and easing as the
                        // horizontal one, so X and Y advance together and the card follows a
                        // straight line.
                        D1Animation.Add(0.01, 1, new Animation(v => DealCards1.TranslationY = v, DealCards1.TranslationY, Player1.TranslationY, Easing.SinOut));

                        // The callback covers the last tenth of the parent timeline (beginAt 0.9)
                        // with values from 0 to 1. It is called on several ticks, but the guard
                        // below lets it act only on the tick where the value reaches 1, which
                        // normally is the final one.
                        D1Animation.WithConcurrent(async obj =>
                        {
                            // Without this guard, the resets and ShowPlayerCard would run on every
                            // tick between 0.9 and 1 instead of once.
                            if (obj < 1) return;
                            // Each reset is a 1 ms animation at rate 1 whose callback writes a
                            // constant, so it snaps the card to invisible and back to offset 0,
                            // ready for the next deal. The handle names add cardPos: for seat 1
                            // and cardPos 2 they are DEALOPACITY12, DEAL1X2 and DEAL1Y2, so resets
                            // for different card positions on the same view get different handles.
                            DealCards1.Animate("DEALOPACITY1" + cardPos.ToString(), new Animation(v => DealCards1.Opacity = 0, 0, 1), 1, 1);
                            DealCards1.Animate("DEAL1X" + cardPos.ToString(), new Animation(v => DealCards1.TranslationX = 0, 0, 1), 1, 1);
                            DealCards1.Animate("DEAL1Y" + cardPos.ToString(), new Animation(v => DealCards1.TranslationY = 0, 0, 1), 1, 1);
                            // This call starts right after the three resets are launched, not
                            // after they finish. The lambda is async and its caller does not await
                            // it, so the parent animation does not wait for ShowPlayerCard.
                            await Player1.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);
                        // The animation is returned uncommitted; committing it sets its length and
                        // starts it.
                        return D1Animation;
                    // Seat 2 repeats the seat-1 recipe with Player2 and DealCards2. For cardPos 3,
                    // its handles are DEALOPACITY23, DEAL2X3 and DEAL2Y3.
                    case 2:
                        if (objGameTablesViewModel.MySeatNo == 2)
                        {
                            // The model's MySeatNo is written only when the local user sits in
                            // seat 2.
                            Player2.OBJPlayerModel.MySeatNo = Player2.PlayerSeatPosition = 2;
                        }
                        else
                        {
                            Player2.PlayerSeatPosition = 2;
                        }

                        var D2Animation = new Animation();
                        D2Animation.Add(0, 0.01, new Animation(d => DealCards2.Opacity = 1, 0, 1));
                        D2Animation.Add(0.01, 1, new Animation(d => DealCards2.Rotation = d, 0, -180, Easing.Linear));
                        // The destination is Player2's offset at build time, eased with SinOut
                        // like every seat.
                        D2Animation.Add(0.01, 1, new Animation(v => DealCards2.TranslationX = v, DealCards2.TranslationX, Player2.TranslationX, Easing.SinOut));
                        D2Animation.Add(0.01, 1, new Animation(v => DealCards2.TranslationY = v, DealCards2.TranslationY, Player2.TranslationY, Easing.SinOut));

                        D2Animation.WithConcurrent(async obj =>
                        {
                            // As in every seat, only the tick where the value reaches 1 resets the
                            // card and reveals it.
                            if (obj < 1) return;
                            DealCards2.Animate("DEALOPACITY2" + cardPos.ToString(), new Animation(v => DealCards2.Opacity = 0, 0, 1), 1, 1);
                            DealCards2.Animate("DEAL2X" + cardPos.ToString(), new Animation(v => DealCards2.TranslationX = 0, 0, 1), 1, 1);
                            DealCards2.Animate("DEAL2Y" + cardPos.ToString(), new Animation(v => DealCards2.TranslationY = 0, 0, 1), 1, 1);
                            await Player2.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);
                        return D2Animation;
                    // Seat 3 follows the same recipe on Player3 and DealCards3.
                    case 3:
                        if (objGameTablesViewModel.MySeatNo == 3)
                        {
                            Player3.OBJPlayerModel.MySeatNo = Player3.PlayerSeatPosition = 3;
                        }
                        else
                        {
                            Player3.PlayerSeatPosition = 3;
                        }
                        var D3Animation = new Animation();
                        D3Animation.Add(0, 0.01, new Animation(d => DealCards3.Opacity = 1, 0, 1));
                        D3Animation.Add(0.01, 1, new Animation(d => DealCards3.Rotation = d, 0, -180, Easing.Linear));
                        // If Player3 and DealCards3 already share an offset, the slide has zero
                        // length and only the spin is visible.
                        D3Animation.Add(0.01, 1, new Animation(v => DealCards3.TranslationX = v, DealCards3.TranslationX, Player3.TranslationX, Easing.SinOut));
                        D3Animation.Add(0.01, 1, new Animation(v => DealCards3.TranslationY = v, DealCards3.TranslationY, Player3.TranslationY, Easing.SinOut));

                        D3Animation.WithConcurrent(async obj =>
                        {
                            if (obj < 1) return;
                            DealCards3.Animate("DEALOPACITY3" + cardPos.ToString(), new Animation(v => DealCards3.Opacity = 0, 0, 1), 1, 1);
                            DealCards3.Animate("DEAL3X" + cardPos.ToString(), new Animation(v => DealCards3.TranslationX = 0, 0, 1), 1, 1);
                            DealCards3.Animate("DEAL3Y" + cardPos.ToString(), new Animation(v => DealCards3.TranslationY = 0, 0, 1), 1, 1);
                            await Player3.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);
                        return D3Animation;
                    // Seat 4 follows the same recipe on Player4 and DealCards4.
                    case 4:
                        if (objGameTablesViewModel.MySeatNo == 4)
                        {
                            Player4.OBJPlayerModel.MySeatNo = Player4.PlayerSeatPosition = 4;
                        }
                        else
                        {
                            Player4.PlayerSeatPosition = 4;
                        }

                        var D4Animation = new Animation();
                        D4Animation.Add(0, 0.01, new Animation(d => DealCards4.Opacity = 1, 0, 1));
                        D4Animation.Add(0.01, 1, new Animation(d => DealCards4.Rotation = d, 0, -180, Easing.Linear));
                        D4Animation.Add(0.01, 1, new Animation(v => DealCards4.TranslationX = v, DealCards4.TranslationX, Player4.TranslationX, Easing.SinOut));
                        D4Animation.Add(0.01, 1, new Animation(v => DealCards4.TranslationY = v, DealCards4.TranslationY, Player4.TranslationY, Easing.SinOut));

                        D4Animation.WithConcurrent(async obj =>
                        {
                            if (obj < 1) return;
                            DealCards4.Animate("DEALOPACITY4" + cardPos.ToString(), new Animation(v => DealCards4.Opacity = 0, 0, 1), 1, 1);
                            DealCards4.Animate("DEAL4X" + cardPos.ToString(), new Animation(v => DealCards4.TranslationX = 0, 0, 1), 1, 1);
                            DealCards4.Animate("DEAL4Y" + cardPos.ToString(), new Animation(v => DealCards4.TranslationY = 0, 0, 1), 1, 1);
                            // The dealt card appears on Player4 only after the deal card has been
                            // sent back to its origin.
                            await Player4.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);
                        return D4Animation;
                    // Seat 5 follows the same recipe on Player5 and DealCards5.
                    case 5:
                        if (objGameTablesViewModel.MySeatNo == 5)
                        {
                            Player5.OBJPlayerModel.MySeatNo = Player5.PlayerSeatPosition = 5;
                        }
                        else
                        {
                            Player5.PlayerSeatPosition = 5;
                        }

                        var D5Animation = new Animation();
                        D5Animation.Add(0, 0.01, new Animation(d => DealCards5.Opacity = 1, 0, 1));
                        D5Animation.Add(0.01, 1, new Animation(d => DealCards5.Rotation = d, 0, -180, Easing.Linear));
                        D5Animation.Add(0.01, 1, new Animation(v => DealCards5.TranslationX = v, DealCards5.TranslationX, Player5.TranslationX, Easing.SinOut));
                        D5Animation.Add(0.01, 1, new Animation(v => DealCards5.TranslationY = v, DealCards5.TranslationY, Player5.TranslationY, Easing.SinOut));

                        D5Animation.WithConcurrent(async obj =>
                        {
                            if (obj < 1) return;
                            DealCards5.Animate("DEALOPACITY5" + cardPos.ToString(), new Animation(v => DealCards5.Opacity = 0, 0, 1), 1, 1);
                            DealCards5.Animate("DEAL5X" + cardPos.ToString(), new Animation(v => DealCards5.TranslationX = 0, 0, 1), 1, 1);
                            DealCards5.Animate("DEAL5Y" + cardPos.ToString(), new Animation(v => DealCards5.TranslationY = 0, 0, 1), 1, 1);
                            await Player5.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);
                        return D5Animation;
                    // Seat 6 follows the same recipe on Player6 and DealCards6.
                    case 6:
                        if (objGameTablesViewModel.MySeatNo == 6)
                        {
                            Player6.OBJPlayerModel.MySeatNo = Player6.PlayerSeatPosition = 6;
                        }
                        else
                        {
                            Player6.PlayerSeatPosition = 6;
                        }

                        var D6Animation = new Animation();
                        D6Animation.Add(0, 0.01, new Animation(d => DealCards6.Opacity = 1, 0, 1));
                        D6Animation.Add(0.01, 1, new Animation(d => DealCards6.Rotation = d, 0, -180, Easing.Linear));
                        D6Animation.Add(0.01, 1, new Animation(v => DealCards6.TranslationX = v, DealCards6.TranslationX, Player6.TranslationX, Easing.SinOut));
                        D6Animation.Add(0.01, 1, new Animation(v => DealCards6.TranslationY = v, DealCards6.TranslationY, Player6.TranslationY, Easing.SinOut));

                        D6Animation.WithConcurrent(async obj =>
                        {
                            if (obj < 1) return;
                            DealCards6.Animate("DEALOPACITY6" + cardPos.ToString(), new Animation(v => DealCards6.Opacity = 0, 0, 1), 1, 1);
                            DealCards6.Animate("DEAL6X" + cardPos.ToString(), new Animation(v => DealCards6.TranslationX = 0, 0, 1), 1, 1);
                            DealCards6.Animate("DEAL6Y" + cardPos.ToString(), new Animation(v => DealCards6.TranslationY = 0, 0, 1), 1, 1);
                            await Player6.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);
                        return D6Animation;
                    // Seat 7 follows the same recipe on Player7 and DealCards7.
                    case 7:
                        if (objGameTablesViewModel.MySeatNo == 7)
                        {
                            Player7.OBJPlayerModel.MySeatNo = Player7.PlayerSeatPosition = 7;
                        }
                        else
                        {
                            Player7.PlayerSeatPosition = 7;
                        }

                        var D7Animation = new Animation();
                        D7Animation.Add(0, 0.01, new Animation(d => DealCards7.Opacity = 1, 0, 1));
                        D7Animation.Add(0.01, 1, new Animation(d => DealCards7.Rotation = d, 0, -180, Easing.Linear));
                        D7Animation.Add(0.01, 1, new Animation(v => DealCards7.TranslationX = v, DealCards7.TranslationX, Player7.TranslationX, Easing.SinOut));
                        D7Animation.Add(0.01, 1, new Animation(v => DealCards7.TranslationY = v, DealCards7.TranslationY, Player7.TranslationY, Easing.SinOut));

                        D7Animation.WithConcurrent(async obj =>
                        {
                            if (obj < 1) return;
                            DealCards7.Animate("DEALOPACITY7" + cardPos.ToString(), new Animation(v => DealCards7.Opacity = 0, 0, 1), 1, 1);
                            DealCards7.Animate("DEAL7X" + cardPos.ToString(), new Animation(v => DealCards7.TranslationX = 0, 0, 1), 1, 1);
                            DealCards7.Animate("DEAL7Y" + cardPos.ToString(), new Animation(v => DealCards7.TranslationY = 0, 0, 1), 1, 1);
                            await Player7.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);
                        return D7Animation;
                    // Seat 8 follows the same recipe on Player8 and DealCards8.
                    case 8:
                        if (objGameTablesViewModel.MySeatNo == 8)
                        {
                            Player8.OBJPlayerModel.MySeatNo = Player8.PlayerSeatPosition = 8;
                        }
                        else
                        {
                            Player8.PlayerSeatPosition = 8;
                        }

                        var D8Animation = new Animation();
                        D8Animation.Add(0, 0.01, new Animation(d => DealCards8.Opacity = 1, 0, 1));
                        D8Animation.Add(0.01, 1, new Animation(d => DealCards8.Rotation = d, 0, -180, Easing.Linear));
                        D8Animation.Add(0.01, 1, new Animation(v => DealCards8.TranslationX = v, DealCards8.TranslationX, Player8.TranslationX, Easing.SinOut));
                        D8Animation.Add(0.01, 1, new Animation(v => DealCards8.TranslationY = v, DealCards8.TranslationY, Player8.TranslationY, Easing.SinOut));

                        D8Animation.WithConcurrent(async obj =>
                        {
                            if (obj < 1) return;
                            DealCards8.Animate("DEALOPACITY8" + cardPos.ToString(), new Animation(v => DealCards8.Opacity = 0, 0, 1), 1, 1);
                            DealCards8.Animate("DEAL8X" + cardPos.ToString(), new Animation(v => DealCards8.TranslationX = 0, 0, 1), 1, 1);
                            DealCards8.Animate("DEAL8Y" + cardPos.ToString(), new Animation(v => DealCards8.TranslationY = 0, 0, 1), 1, 1);
                            await Player8.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);
                        return D8Animation;
                    // Seat 9 follows the same recipe on Player9 and DealCards9.
                    case 9:
                        if (objGameTablesViewModel.MySeatNo == 9)
                        {
                            Player9.OBJPlayerModel.MySeatNo = Player9.PlayerSeatPosition = 9;
                        }
                        else
                        {
                            Player9.PlayerSeatPosition = 9;
                        }

                        var D9Animation = new Animation();
                        D9Animation.Add(0, 0.01, new Animation(d => DealCards9.Opacity = 1, 0, 1));
                        D9Animation.Add(0.01, 1, new Animation(d => DealCards9.Rotation = d, 0, -180, Easing.Linear));
                        D9Animation.Add(0.01, 1, new Animation(v => DealCards9.TranslationX = v, DealCards9.TranslationX, Player9.TranslationX, Easing.SinOut));
                        D9Animation.Add(0.01, 1, new Animation(v => DealCards9.TranslationY = v, DealCards9.TranslationY, Player9.TranslationY, Easing.SinOut));

                        D9Animation.WithConcurrent(async obj =>
                        {
                            if (obj < 1) return;
                            DealCards9.Animate("DEALOPACITY9" + cardPos.ToString(), new Animation(v => DealCards9.Opacity = 0, 0, 1), 1, 1);
                            DealCards9.Animate("DEAL9X" + cardPos.ToString(), new Animation(v => DealCards9.TranslationX = 0, 0, 1), 1, 1);
                            DealCards9.Animate("DEAL9Y" + cardPos.ToString(), new Animation(v => DealCards9.TranslationY = 0, 0, 1), 1, 1);
                            await Player9.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);
                        return D9Animation;
                    // Seat 10 is the highest seat handled here. Its handles start with the
                    // two-digit seat number, for example DEAL10X1 for cardPos 1.
                    case 10:
                        if (objGameTablesViewModel.MySeatNo == 10)
                        {
                            Player10.OBJPlayerModel.MySeatNo = Player10.PlayerSeatPosition = 10;
                        }
                        else
                        {
                            Player10.PlayerSeatPosition = 10;
                        }

                        // The timeline split is the same as in the other seats: the card shows for
                        // the first 1 percent, then spins and slides.
                        var D10Animation = new Animation();
                        D10Animation.Add(0, 0.01, new Animation(d => DealCards10.Opacity = 1, 0, 1));
                        D10Animation.Add(0.01, 1, new Animation(d => DealCards10.Rotation = d, 0, -180, Easing.Linear));
                        D10Animation.Add(0.01, 1, new Animation(v => DealCards10.TranslationX = v, DealCards10.TranslationX, Player10.TranslationX, Easing.SinOut));
                        D10Animation.Add(0.01, 1, new Animation(v => DealCards10.TranslationY = v, DealCards10.TranslationY, Player10.TranslationY, Easing.SinOut));

                        D10Animation.WithConcurrent(async obj =>
                        {
                            if (obj < 1) return;
                            DealCards10.Animate("DEALOPACITY10" + cardPos.ToString(), new Animation(v => DealCards10.Opacity = 0, 0, 1), 1, 1);
                            DealCards10.Animate("DEAL10X" + cardPos.ToString(), new Animation(v => DealCards10.TranslationX = 0, 0, 1), 1, 1);
                            DealCards10.Animate("DEAL10Y" + cardPos.ToString(), new Animation(v => DealCards10.TranslationY = 0, 0, 1), 1, 1);
                            // The reveal runs on Player10 with the same cardPos and CardNo that
                            // were passed in.
                            await Player10.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9);

                        return D10Animation;

                    // Any seat number other than 1 to 10, including 0 and negatives, gets no
                    // animation and no seat position update.
                    default:
                        return null;

                }               
               
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged together as one string, and the exception
                // is not rethrown.
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error GameTable - GetAnimationObjectNew " + ex.Message.ToString() + ex.StackTrace);
                // This is the same null as the default case, so a caller cannot tell a bad seat
                // number from a failure while building.
                return null;
            }
        }
    }
}
