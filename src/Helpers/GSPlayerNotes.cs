/*
 * Keeps an in-memory list of player notes that mirrors the
 * SettingsImplementationChanges.ObjPlayerNote dictionary, turning each stored hex colour into a
 * 1-based index into a fixed palette. The constructor loads the list through RefreshNotes; edits
 * made to the list reach the store only when UpdateNotes copies them back and serializes the whole
 * dictionary into PlayerNoteData. Index 0 means no colour in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BraroDex.Helpers
{
    public class GSPlayerNotes
    {
        /// <summary>
        /// PlayerNote and SendNote both start as the stored text, but UpdateNotes saves only
        /// SendNote.
        /// </summary>
        public class playerNoteList
        {
            public long PlayerID { get; set; }
            public int PlayerColorNoteID { get; set; }
            public string PlayerNote { get; set; }
            public string SendNote { get; set; }
        }

        /// <summary>
        /// IDs 1 to 6 map to these entries in order, so reordering them changes which colour a
        /// saved ID means.
        /// </summary>
        private static readonly string[] NoteColors = { "#ff84ff", "#83d7c0", "#00abe1", "#f3595b", "#ffc875", "#37c766" };

        public List<playerNoteList> lstPlayerInfo = new List<playerNoteList>();

        public GSPlayerNotes()
        {
            RefreshNotes();
        }

        /// <summary>
        /// ID 3 gives "#00abe1"; 0, negatives and anything above 6 give Transparent or Default
        /// depending on the flag.
        /// </summary>
        public Color GetColorForEditNote(int ColorID, bool IsTransparentWhenNone)
        {
            if (ColorID >= 1 && ColorID <= NoteColors.Length)
                return Color.FromHex(NoteColors[ColorID - 1]);
            return IsTransparentWhenNone ? Color.Transparent : Color.Default;
        }

        public void RefreshNotes()
        {
            try
            {
                foreach (KeyValuePair<long, PlayerNoteDetails> note in SettingsImplementationChanges.ObjPlayerNote)
                {
                    // Players already listed are skipped, so calling this again only adds newly
                    // stored players and never overwrites unsaved edits.
                    if (lstPlayerInfo.Any(x => x.PlayerID == note.Key))
                        continue;
                    lstPlayerInfo.Add(new playerNoteList
                    {
                        PlayerID = note.Key,
                        PlayerColorNoteID = Array.IndexOf(NoteColors, note.Value.PlayerColorCode) + 1,
                        PlayerNote = note.Value.PlayerTagText,
                        SendNote = note.Value.PlayerTagText
                    });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GSPlayerNotes-RefreshNotes " + ex.Message);
            }
        }

        public void UpdateNotes()
        {
            try
            {
                foreach (playerNoteList player in lstPlayerInfo)
                {
                    PlayerNoteDetails details;
                    // Players not yet in the store get a fresh entry, so after this loop the store
                    // covers every listed player.
                    if (!SettingsImplementationChanges.ObjPlayerNote.TryGetValue(player.PlayerID, out details))
                    {
                        details = new PlayerNoteDetails();
                        SettingsImplementationChanges.ObjPlayerNote.Add(player.PlayerID, details);
                    }
                    // An ID outside 1 to 6 is saved as an empty code, which RefreshNotes reads
                    // back as 0.
                    details.PlayerColorCode = player.PlayerColorNoteID >= 1 && player.PlayerColorNoteID <= NoteColors.Length ? NoteColors[player.PlayerColorNoteID - 1] : "";
                    details.PlayerTagText = player.SendNote;
                }
                // The whole dictionary is serialized on each call, not only the entries just
                // changed.
                SettingsImplementationChanges.PlayerNoteData = JsonConvert.SerializeObject(SettingsImplementationChanges.ObjPlayerNote);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GSPlayerNotes-UpdateNotes " + ex.Message);
            }
        }
    }
}
