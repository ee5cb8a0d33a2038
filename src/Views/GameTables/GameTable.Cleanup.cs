/*
 * Plays seat-to-seat emoji animations from server command arrays, closes open table popups, sends
 * table settings to the server and tears the page down. PlayOtherPlayerEmoji reads seat numbers
 * and a sprite key from a tab-split command and drives one of ten EmojiMover views by seat.
 * CloseMenuControl calls SendTourenySettingsCommand just before popping the settings popup, so the
 * server gets the current slideUp choices whenever that popup is closed through it.
 * ReleaseGameTableMemory first sets IsReleaseMemory, unhooks view-model events, disposes each
 * popup and nulls its field, then calls Dispose, which disposes handle once behind the disposed
 * flag. The short setters at the end take the double, or double and bool, shapes that
 * Xamarin.Forms Animate step and finished callbacks use, and write a translation onto a card, pot
 * or chip view.
 */
using System;
using System.Threading.Tasks;
using BraroDex.DependencyInterfaces;
using BraroDex.GoogleAnalytic;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.AuthHelpers;
using BraroDex.ViewModels.GameTables;
using BraroDex.ViewModels.GameTables.TableDTO;
using BraroDex.ViewModels.Helpers;
using BraroDex.ViewModels.MyAccount.MyProfile;
using BraroDex.ViewModels.Popups;
using BraroDex.Views.Chat;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.Views.GlobalTournaments;
using BraroDex.Views.ValidationPage;
using ScanbotSDK.Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// PlayOtherPlayerEmoji
        /// </summary>
        /// <param name="cmdArray"></param>
        /// <returns></returns>
        public Task PlayOtherPlayerEmoji(string[] cmdArray)
        {
            // Any failure in parsing, lookup or animation setup lands in the empty catch below, so
            // a malformed emoji command plays nothing and is never reported to the caller.
            try
            {
                // cmdArray[4] is the sender seat and cmdArray[2] the receiver seat, while
                // cmdArray[3] is the sprite key used below. Convert.ToInt32 throws on non-numeric
                // text, and a short array throws on indexing, both ending in the silent catch. For
                // example, with cmdArray[2] = "3" and cmdArray[4] = "5", the emoji travels to seat
                // 3's coordinates and the seat-5 branch runs.
                PlayerChipCoOrdinates SenderLocation = GetPlayerLocation(Convert.ToInt32(cmdArray[4]));
                PlayerChipCoOrdinates ReciverLocation = GetPlayerLocation(Convert.ToInt32(cmdArray[2]));

                // The branch is chosen by the sender seat text, so each sender seat owns its own
                // mover view and its own image-source property. Two emojis from different seats
                // can therefore animate at the same time. Seat values outside "1" to "10" match no
                // case and do nothing.
                switch (cmdArray[4].ToString().Trim())
                {
                    case "1":
                        // Sets the image bound to mover 1 from the sprite collection, keyed by the
                        // text in cmdArray[3], before any motion starts.
                        objGameTablesViewModel.EmojiMoverSrc1 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        // A rate and length of 1 run the step-1 callback over 0 to 1 in about one
                        // millisecond, so this works as an almost instant setup step ahead of the
                        // two moves.
                        EmojiMover1.Animate("EMOJIMOVERANIM1",
                        new Animation(d => opEmojiMover1Step1(d), 0, 1),
                        1, 1);
                        // Moves from the mover's current TranslationX to the receiver's X over
                        // 1000 ms, with 16 ms frames and SpringIn easing. The X and Y animations
                        // use different names, so they run side by side. Reusing one name would
                        // abort the animation already running under it.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERX1",
                            new Animation(d => opEmojiMover1Step2(d),
                            EmojiMover1.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        // The Y counterpart of the X move: same 1000 ms length and easing, so both
                        // axes arrive at the receiver together.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERY1",
                           new Animation(d => opEmojiMover1Step3(d),
                           EmojiMover1.TranslationY,
                           ReciverLocation.Y),
                           16, 1000, Easing.SpringIn);
                        
                        // Waits 1200 ms, which leaves a 200 ms gap after the 1000 ms move, then
                        // starts the mover from the sender's location. The continuation is not
                        // awaited, so this method returns long before it runs.
                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                          EmojiMover1.EmojiStartMover(SenderLocation);
                        });
                        break;
                    // Seats 2 through 10 repeat the seat-1 sequence exactly. Each uses its own
                    // mover, source property, op...Step callbacks and animation names ending in
                    // the seat number, so a change to the timing or easing must be made in every
                    // branch.
                    case "2":
                        objGameTablesViewModel.EmojiMoverSrc2 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover2.Animate("EMOJIMOVERANIM2",
                      new Animation(d => opEmojiMover2Step1(d), 0, 1),
                      1, 1);
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERX2",
                            new Animation(d => opEmojiMover2Step2(d),
                            EmojiMover2.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERY2",
                            new Animation(d => opEmojiMover2Step3(d),
                            EmojiMover2.TranslationY,
                            ReciverLocation.Y),
                            16, 1000, Easing.SpringIn);
                        // The same 1200 ms delay as seat 1; the delay has to stay longer than the
                        // 1000 ms move lengths above.
                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                            EmojiMover2.EmojiStartMover(SenderLocation);
                        });
                        break;
                    case "3":
                        objGameTablesViewModel.EmojiMoverSrc3 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover3.Animate("EMOJIMOVERANIM3",
                        new Animation(d => opEmojiMover3Step1(d), 0, 1),
                        1, 1);
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERX3",
                            new Animation(d => opEmojiMover3Step2(d),
                            EmojiMover3.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERY3",
                            new Animation(d => opEmojiMover3Step3(d),
                            EmojiMover3.TranslationY,
                            ReciverLocation.Y),
                            16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                            EmojiMover3.EmojiStartMover(SenderLocation);
                        });
                        break;
                    case "4":
                        objGameTablesViewModel.EmojiMoverSrc4 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover4.Animate("EMOJIMOVERANIM4",
                     new Animation(d => opEmojiMover4Step1(d), 0, 1),
                     1, 1);
                        EmojiMover4.Animate("EMOJIMOVERTRANLATERX4",
                            new Animation(d => opEmojiMover4Step2(d),
                            EmojiMover4.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        EmojiMover4.Animate("EMOJIMOVERTRANLATERY4",
                            new Animation(d => opEmojiMover4Step3(d),
                            EmojiMover4.TranslationY,
                            ReciverLocation.Y),
                            16, 1000, Easing.SpringIn);
                       
                        // Fires after the seat-4 moves have finished, with the same 200 ms margin.
                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                            EmojiMover4.EmojiStartMover(SenderLocation);
                        });
                        break;
                    case "5":
                        objGameTablesViewModel.EmojiMoverSrc5 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover5.Animate("EMOJIMOVERANIM5",new Animation(d => opEmojiMover5Step1(d), 0, 1),
                            1, 1);
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERX5",
                            new Animation(d => opEmojiMover5Step2(d),
                            EmojiMover5.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERY5",
                            new Animation(d => opEmojiMover5Step3(d),
                            EmojiMover5.TranslationY,
                            ReciverLocation.Y),
                            16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                            EmojiMover5.EmojiStartMover(SenderLocation);
                        });
                        break;
                    case "6":
                        objGameTablesViewModel.EmojiMoverSrc6 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover6.Animate("EMOJIMOVERANIM6",
                    new Animation(d => opEmojiMover6Step1(d), 0, 1),
                    1, 1);
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERX6",
                            new Animation(d => opEmojiMover6Step2(d),
                            EmojiMover6.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERY6",
                            new Animation(d => opEmojiMover6Step3(d),
                            EmojiMover6.TranslationY,
                            ReciverLocation.Y),
                            16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                            // The same deferred start as the other seats, here from seat 6's
                            // sender location.
                            EmojiMover6.EmojiStartMover(SenderLocation);
                        });
                        break;
                    case "7":
                        objGameTablesViewModel.EmojiMoverSrc7 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover7.Animate("EMOJIMOVERANIM7",
                    new Animation(d => opEmojiMover7Step1(d), 0, 1),
                    1, 1);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERX7",
                            new Animation(d => opEmojiMover7Step2(d),
                            EmojiMover7.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERY7",
                            new Animation(d => opEmojiMover7Step3(d),
                            EmojiMover7.TranslationY,
                            ReciverLocation.Y),
                            16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                            EmojiMover7.EmojiStartMover(SenderLocation);
                        });
                        break;
                    case "8":
                        objGameTablesViewModel.EmojiMoverSrc8 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover8.Animate("EMOJIMOVERANIM8",
                     new Animation(d => opEmojiMover8Step1(d), 0, 1),
                     1, 1);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERX8",
                            new Animation(d => opEmojiMover8Step2(d),
                            EmojiMover8.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERY8",
                            new Animation(d => opEmojiMover8Step3(d),
                            EmojiMover8.TranslationY,
                            ReciverLocation.Y),
                            16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                            EmojiMover8.EmojiStartMover(SenderLocation);
                        });
                        break;
                    case "9":
                        objGameTablesViewModel.EmojiMoverSrc9 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover9.Animate("EMOJIMOVERANIM9",
                    new Animation(d => opEmojiMover9Step1(d), 0, 1),
                    1, 1);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERX9",
                            new Animation(d => opEmojiMover9Step2(d),
                            EmojiMover9.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERY9",
                            new Animation(d => opEmojiMover9Step3(d),
                            EmojiMover9.TranslationY,
                            ReciverLocation.Y),
                            16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                            EmojiMover9.EmojiStartMover(SenderLocation);
                        });
                        break;
                    // Seat 10 is the highest seat this switch handles.
                    case "10":
                        objGameTablesViewModel.EmojiMoverSrc10 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover10.Animate("EMOJIMOVERANIM10",
                    new Animation(d => opEmojiMover10Step1(d), 0, 1),
                    1, 1);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERX10",
                            new Animation(d => opEmojiMover10Step2(d),
                            EmojiMover10.TranslationX,
                            ReciverLocation.X),
                            16, 1000, Easing.SpringIn);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERY10",
                            new Animation(d => opEmojiMover10Step3(d),
                            EmojiMover10.TranslationY,
                            ReciverLocation.Y),
                            16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith(Task1 =>
                        {
                            EmojiMover10.EmojiStartMover(SenderLocation);
                        });
                        break;
                }
            }
            catch (Exception)
            { }
            // The method does all its work synchronously and only returns a completed task.
            // Awaiting it therefore does not wait for the animations or the delayed
            // EmojiStartMover calls.
            return Task.CompletedTask;
        }

        /// <summary>
        /// CloseMenuControl
        /// </summary>
        public async void CloseMenuControl()
        {
            // Pops each popup only if it was created and reports itself open, one await at a time,
            // in the order written. Because the method is async void, callers cannot await it. One
            // try wraps every pop, so an exception in one pop skips all the popups after it and is
            // only traced.
            try
            {

                #region======Exit popup==========
                // Fields nulled by ReleaseGameTableMemory fail this check, so calling this method
                // after release pops nothing.
                if (ObjTableExitPopup != null && ObjTableExitPopup.IsPageOpen)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjTableExitPopup);
                }
                #endregion
                #region=======Table info==========
                if (ObjgameTableInfoPopup != null && ObjgameTableInfoPopup.IsShowPopup)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjgameTableInfoPopup);
                }
                #endregion
                #region========Table Setting Popup==========
                if (ObjTableSettingPopup != null && ObjTableSettingPopup.IsShowPopup)
                {
                    // Settings are sent before the popup is popped, so the server receives the
                    // rebuy, add-on, deal or straddle state as it stands when the popup closes.
                    SendTourenySettingsCommand();
                    await App.objNavAccessLib.PlayPopPageAsync(ObjTableSettingPopup);
                }
                #endregion
                #region======Tourney Info==========
                if (ObjTourneyInfo != null && ObjTourneyInfo.IsPageOpen)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjTourneyInfo);
                }
                #endregion
                #region======Player Hand History==========
                if (ObjPlayerHandHistory != null && ObjPlayerHandHistory.IsShowPopup)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjPlayerHandHistory);
                }
                #endregion
                #region======RealTime Result==========
                if (ObjplayerRealtimeResult != null && ObjplayerRealtimeResult.IsShowPopup)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjplayerRealtimeResult);
                }
                #endregion
                #region======Tournmentr Status==========
                if (ObjrunningTourneyInfo != null && ObjrunningTourneyInfo.IsShowPopup)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjrunningTourneyInfo);
                }
                #endregion
                #region=====Own Profile Data=========
                if (ObjShowOwnProfileData != null && ObjShowOwnProfileData.IsPageOpen)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjShowOwnProfileData);
                }
                #endregion
                #region======Other Profiel Data==========
                if (ObjShowOtherProfileData != null && ObjShowOtherProfileData.IsPageOpen)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjShowOtherProfileData);
                }
                #endregion
                #region=======ChatBox============
                if (ObjChatBox != null && ObjChatBox.IsPageOpen)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjChatBox);
                }
                #endregion
                #region==============Credit form=============
                if (ObjTableCreditForm != null && ObjTableCreditForm.IsPageOpen)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjTableCreditForm);
                }
                #endregion
                #region============FoldCheckPopup ===========
                if (ObjFoldCheckPopup != null && ObjFoldCheckPopup.IsShowPopup)
                {
                    await App.objNavAccessLib.PlayPopPageAsync(ObjFoldCheckPopup);
                }
                #endregion
            }
            catch (Exception exp)
            {

                // Failures go to the view model's trace rather than to ModCommon.TraceLog, which
                // the other methods here use.
                objGameTablesViewModel.TraceException(string.Format("Game table Preplay CloseMenuControl {0}",exp.Message));
            }

        }

        /// <summary>
        /// SendTourenySettingsCommand
        /// </summary>
        public void SendTourenySettingsCommand()
        {
            try
            {
                // Sends only when the slide-up panel exists and is visible and the user holds a
                // seat (MySeatNo above 0). Otherwise the method does nothing, so an unseated
                // observer never sends settings.
                if (slideUp != null && objGameTablesViewModel.MySeatNo > 0 && slideUp.IsVisible)
                {

                    if (IsTourney)
                    {
                        // Tournament settings are gathered into one string of tab-separated,
                        // newline-ended lines and sent in a single Execute call.
                        string RebuyCmd = "";
                        // Rebuy option 2 wins over option 1, so when both are set only the line
                        // ending in "\t2\n" is added.
                        if (slideUp.IsRebuy2)
                        {
                            RebuyCmd += string.Format("RELOADCHK\t{0}\t{1}\t2\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                        }
                        else if (slideUp.IsRebuy1)
                        {
                            RebuyCmd += string.Format("RELOADCHK\t{0}\t{1}\t1\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                        }
                        // An explicit rebuy-off line is sent only when rebuys are enabled and
                        // neither option is chosen. When rebuys are disabled, no reload line is
                        // sent at all.
                        if (!slideUp.IsRebuy2 && !slideUp.IsRebuy1 && slideUp.IsRebuyEnable)
                        {
                            RebuyCmd += string.Format("RELOADCHKFALSE\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                        }
                        // While add-ons are enabled, exactly one of CHKADDON or CHKADDOFF is
                        // added, on every call, whether or not the value changed.
                        if (slideUp.IsAddOnEnable)
                        {
                            if (slideUp.IsAutoAddOn)
                            {
                                RebuyCmd += string.Format("CHKADDON\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                            }
                            else
                            {
                                RebuyCmd += string.Format("CHKADDOFF\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                            }

                          
                        }

                        // The deal line is added only when dealing is enabled and
                        // DealPropertyChanged is set. An unchanged choice is not resent. For
                        // example, with rebuy 1, add-on on and a changed ready-to-deal choice, the
                        // string holds three lines: RELOADCHK with "1", CHKADDON, then
                        // "ICM\ttrue".
                        if (slideUp.IsDealEnable && slideUp.DealPropertyChanged)
                        {
                            if (slideUp.IsReadyToDeal)
                            {
                                RebuyCmd += string.Format("ICM\ttrue\n");
                            }
                            else
                            {
                                RebuyCmd += string.Format("ICM\tfalse\n");
                            }
                        }

                        // Nothing is sent when no line applies, for example when rebuys, add-ons
                        // and deals are all disabled.
                        if(RebuyCmd != "")
                        {
                            // With no SendCommand wired on the socket client, the gathered
                            // settings are dropped silently.
                            if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                            {
                                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(RebuyCmd);
                            }
                        }
                    }
                    else
                    {
                        /// For Cash Game Send straddle Status
                        if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            // Cash games send only the straddle flag, as "true" or "false", and
                            // send it on every call.
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("STRADDLE\t{0}\n", slideUp.IsStraddle ? "true" : "false"));
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // The log line joins the message and stack trace with no separator after the
                // prefix.
                ModCommon.TraceLog("Error GameTable - SendTourenySettingsCommand" + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// CloseTableAfterTourneyFinish
        /// </summary>
        /// <returns></returns>
        public async Task CloseTableAfterTourneyFinishAsync()
        {
            // The outer catch covers only the setup of the delay. Failures inside the continuation
            // are handled by its own inner catch.
            try
            {
              // Waits 10 seconds after the tournament finishes, then runs the exit sequence on a
              // continuation.
              await Task.Delay(10000).ContinueWith(async (V) =>
                {

                    try
                    {
                        // Only the winner gets the screenshot step. The winner name is trimmed and
                        // compared with the user's email, and a null winner name throws here,
                        // which the inner catch logs.
                        if (objGameTablesViewModel.TourenyWinnerName.Trim() == App.objMainUserViewModel.UserEmail)
                        {
                            TourneyWinnerShareScreenShot();
                            // Gives the share screenshot 5 seconds before the table closes.
                            // Non-winners leave after the 10 second wait alone.
                            await Task.Delay(5000);
                        }

                    }
                    catch(Exception ex)
                    {
                        ModCommon.TraceLog("Error GameTable - CloseTableAfterTourneyFinish[INNER]" + ex.Message.ToString() + ex.StackTrace);
                    }
                    // This sits outside the inner try, so the table exits even when the winner
                    // check or the screenshot step fails.
                    this.OnExitTable(true);
                 });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - CloseTableAfterTourneyFinish" + ex.Message.ToString() + ex.StackTrace);
            }

        }
        #region=======PlayTourneyWinnerAnimation=====
        /// <summary>
        /// PlayTourneyWinnerAnimation
        /// </summary>
        /// <param name="IsShow"></param>
        /// <returns></returns>
        public Task PlayTourneyWinnerAnimation(bool IsShow)
        {
            return Task.CompletedTask;
        }
        #endregion
        /// <summary>
        /// TourneyWinnerShareScreenShot
        /// </summary>
        /// <summary>
        /// ReleaseMemory
        /// </summary>
         public void  ReleaseGameTableMemory()
        {
            try
            {
                // The flag is set before any teardown starts.
                IsReleaseMemory = true;
                #region==========objGameTablesViewModel==========
                // Unhooking the four view-model events stops the view model from calling back into
                // this page once its popups are gone.
                objGameTablesViewModel.UpdateGameTable -= ObjGameTablesViewModel_UpdateGameTable;
                objGameTablesViewModel.UpdateGameTableMove -= ObjGameTablesViewModel_UpdateGameTableMove;

                objGameTablesViewModel.UpdateGameTableAllCommands -= ObjBaseGameTableAllCommandAction_UpdatePlayerControl;
                objGameTablesViewModel.UpdateGameTablePlayerCommands -= ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl;

                #endregion
                #region==============Common Referances=========
                // The gesture field is nulled after unhooking, so a second release skips this
                // block.
                if (SwipeUpGeasture != null)
                {
                    SwipeUpGeasture.Swiped -= SwipeGestureRecognizer_Swiped;
                    SwipeUpGeasture = null;
                }
                #endregion
                #region========Table Setting=======
                // Each popup block follows the same order: unhook its event first, then Dispose,
                // then null the field. The null fields also make later null checks in
                // CloseMenuControl and in this method skip the popup.
                if (ObjTableSettingPopup != null)
                {
                    ObjTableSettingPopup.OnButtonClickEvent -= ObjTableSettingPopup_OnButtonClickEvent;
                    ObjTableSettingPopup.Dispose();
                    ObjTableSettingPopup = null;
                }
                if (ObjChatBox != null)
                {
                    ObjChatBox.ChatCommand -= SendChatToServer;
                    ObjChatBox.Dispose();
                    ObjChatBox = null;
                }
                #endregion

                #region==========Player Hand History==========
                // Hand history, tourney info, table info, real-time result and running-tourney
                // popups have no event unhooked here, only Dispose and null.
                if (ObjPlayerHandHistory != null)
                {
                    ObjPlayerHandHistory.Dispose();
                    ObjPlayerHandHistory = null;
                }
                #endregion
                #region======own/other profiel==========
                // The own and other profile popups are handled separately, each with its own null
                // check.
                if (ObjShowOwnProfileData != null)
                {
                    ObjShowOwnProfileData.PopupCommand -= (string[] obj) => { return All_PopupCommand(obj); };
                    ObjShowOwnProfileData.Dispose();
                    ObjShowOwnProfileData = null;
                }
                if (ObjShowOtherProfileData != null)
                {
                    ObjShowOtherProfileData.PopupCommand -= (string[] obj) => { return All_PopupCommand(obj); };
                    ObjShowOtherProfileData.Dispose();
                    ObjShowOtherProfileData = null;
                }
                #endregion
                #region==========Tourney info==========
                if (ObjTourneyInfo != null)
                {
                    ObjTourneyInfo.Dispose();
                    ObjTourneyInfo = null;
                }
                #endregion
                #region=========Local game Table info=========
                if (ObjgameTableInfoPopup != null)
                {
                    ObjgameTableInfoPopup.Dispose();
                    ObjgameTableInfoPopup = null;
                }
                #endregion
                #region=========real time result===========
                if (ObjplayerRealtimeResult != null)
                {
                    ObjplayerRealtimeResult.Dispose();
                    ObjplayerRealtimeResult = null;
                }
                #endregion
                #region==========Runnigtourneyinfo========
                if (ObjrunningTourneyInfo != null)
                {
                    ObjrunningTourneyInfo.Dispose();
                    ObjrunningTourneyInfo = null;
                }
                #endregion
                #region==========Table exit popup============
                // The exit popup is disposed through the same steps as the other popups.
                if (ObjTableExitPopup != null)
                {
                    ObjTableExitPopup.PopupCommand -= (string[] obj) => { return All_PopupCommand(obj); };
                    ObjTableExitPopup.Dispose();
                    ObjTableExitPopup = null;
                }
                #endregion
                #region===========Table Credit Form============
                if (ObjTableCreditForm != null)
                {
                    ObjTableCreditForm.PopupCommand -= (string[] obj) => { return All_PopupCommand(obj); };
                    ObjTableCreditForm.Dispose();
                    ObjTableCreditForm = null;
                }
                #endregion
                #region==========Fold check popup==============
               
                // The fold-check popup is the last one released before the final Dispose call.
                if (ObjFoldCheckPopup != null)
                {
                    ObjFoldCheckPopup.PopupCommand -= (string[] obj) => { return All_PopupCommand(obj); };
                    ObjFoldCheckPopup.Dispose();
                    ObjFoldCheckPopup = null;
                }

                #endregion
                /// This will also release all unmanaged resources
                Dispose();
            }
            catch (Exception ex)
            {
                // Every step shares one try, so an exception partway through leaves the later
                // popups undisposed and skips the final Dispose call.
                ModCommon.TraceLog("GameTable ReleaseGameTableMemory" + ex.Message);
            }
        }

        /// <summary>
        /// Finalize Method
        /// </summary>
        ~GameTable()
        {
            // Routes through the public Dispose. After a normal Dispose call, SuppressFinalize
            // keeps this from running at all.
            Dispose();
        }

        #region IDisposable Support
        public void Dispose()
        {
            // Does the work with disposing set to true, then tells the GC to skip the finalizer,
            // since cleanup is already done.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes a repeat call a no-op, so handle is disposed at most once.
            // For example, calling ReleaseGameTableMemory twice disposes handle only on the first
            // call.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                // handle is disposed only on the disposing path. Every caller shown here passes
                // true.
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion

        private void ExecutePrePlayAction()
        {

            // Replays the pre-play button's stored action type and value through its own click
            // handler, so the queued pre-play choice goes through the same path as a real tap.
            PlayerPrePlayButton.OnButtonClickClicked(PlayerPrePlayButton.PreplayActionType, PlayerPrePlayButton.PreplayActionValue);
        }

        private void RaiseTableCard1(double v)
        {
            // The animated value v is ignored, and each card is lifted by a fixed amount: -28
            // scaled by DisplayScaleY and rounded. For example, a scale of 1.5 gives -42, and a
            // scale of 1.3 gives -36.4, which rounds to -36.
            TableCard1.TranslationY = System.Math.Round(App.DisplayScaleY * -28f);
        }

        private void RaiseTableCard2(double v)
        {
            // The same fixed lift as card 1; every run of the animation writes the same value.
            TableCard2.TranslationY = System.Math.Round(App.DisplayScaleY * -28f);
        }

        private void RaiseTableCard3(double v)
        {
            TableCard3.TranslationY = System.Math.Round(App.DisplayScaleY * -28f);
        }

        private void RaiseTableCard4(double v)
        {
            TableCard4.TranslationY = System.Math.Round(App.DisplayScaleY * -28f);
        }

        private void RaiseTableCard5(double v)
        {
            // The fifth community card uses the same rounded lift as the other four.
            TableCard5.TranslationY = System.Math.Round(App.DisplayScaleY * -28f);
        }

        private void SetMainPotTranslationX(double v)
        {
            // Writes each animated X value straight onto the main pot view.
            MainPot.TranslationX = v;
        }

        private void SetMainPotTranslationY(double v)
        {
            // The Y counterpart; paired with the X setter, it moves the pot along both axes.
            MainPot.TranslationY = v;
        }

        private void OnMainPotMoveFinished(double v, bool c)
        {
            // The finished callback ignores the final value and the cancelled flag. It always
            // calls OnCompleteMovePotToWinner with 0 and false, so the follow-up step runs even
            // when the pot animation was cancelled.
            OnCompleteMovePotToWinner(0, false);
        }

        private void SetPlayerChip1TranslationX(double v)
        {
            // The Set and Update versions for PlayerChip1 write the same property in the same way.
            PlayerChip1.TranslationX = v;
        }

        private void SetPlayerChip1TranslationY(double v)
        {
            PlayerChip1.TranslationY = v;
        }

        private void UpdatePlayerChip1TranslationX(double v)
        {
            // Writes the animated X value onto PlayerChip1, the same as its Set counterpart.
            PlayerChip1.TranslationX = v;
        }

        private void UpdatePlayerChip1TranslationY(double v)
        {
            PlayerChip1.TranslationY = v;
        }

        private void SetPlayerChip2TranslationX(double v)
        {
            // Chip 2's setters match chip 1's, writing each animated value onto PlayerChip2.
            PlayerChip2.TranslationX = v;
        }

        private void SetPlayerChip2TranslationY(double v)
        {
            PlayerChip2.TranslationY = v;
        }
    }
}
