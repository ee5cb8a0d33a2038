/*
 * Flies an emoji image to a sender's chip location over 250 ms on the main thread, then hides the
 * image once the move ends.
 */
using System;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public static class EmojiMoverExtensions
    {
        public static void EmojiStartMover(this Image EmojiMover, PlayerChipCoOrdinates SenderLocation)
        {
            // The work is queued to the main thread and this method returns at once, so callers
            // cannot wait for the move.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await EmojiMover.TranslateTo(SenderLocation.X, SenderLocation.Y, 250);
                    // Hidden only after the move completes. An exception inside is logged here and
                    // never reaches the caller.
                    EmojiMover.IsVisible = false;
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error EmojiMoverExtensions-EmojiStartMover " + ex.Message);
                }
            });
        }
    }
}
