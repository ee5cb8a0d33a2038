/*
 * Copies the note settings saved for vm.lblUserId in SettingsImplementationChanges.ObjPlayerNote
 * into the popup's view model and mute checkbox, or resets them to empty, transparent and unmuted
 * when no entry exists. It also builds the emoji item template, which shows each item's Value as
 * an image.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.StaticClasses;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BraroDex.UtilityClasses.ModCommon;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileData : PopupPage, IDisposable
    {
        public async Task SetPlayerViewWithSettingChanges()
        {
            try
            {                
                // Both branches set the colour, tag and mute fields, so values left over from a
                // previously shown player are always replaced.
                if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                {
                    IsExists = true;

                    PlayerNoteDetails playerdetails = SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId];
                    vm.NoteColorCode = playerdetails.PlayerColorCode;


                    // An empty colour code gives a transparent colour instead of being parsed by
                    // FromHex.
                    if (vm.NoteColorCode != "")
                    {
                        vm.PlayerCodeColor = (System.Drawing.Color)Xamarin.Forms.Color.FromHex(vm.NoteColorCode);
                    }
                    else
                    {
                        vm.PlayerCodeColor = (System.Drawing.Color)Xamarin.Forms.Color.Transparent;

                    }

                    // The chained assignment gives the checkbox and the view model the same mute
                    // value.
                    vm.IsPlayerMute = chkMutePlayer.IsChecked = playerdetails.IsMutePlayer;

                    if (playerdetails.PlayerTagText != "")
                    {
                        vm.TagText = playerdetails.PlayerTagText;
                    }
                    else
                    {
                        vm.TagText = "";

                    }

                }
                else
                {

                    IsExists = false;


                    vm.NoteColorCode = "";

                    vm.PlayerCodeColor = (System.Drawing.Color)Xamarin.Forms.Color.Transparent;

                    vm.TagText = "";


                    vm.IsPlayerMute = false;


                }


            }
            catch (Exception ex)
            {
                // Failures are only logged, so fields set before the failing step keep their new
                // values.
                TraceLog("Error ShowOtherProfileData GetPlayerCodeData " + ex.Message + ex.StackTrace);
            }
        }

        private DataTemplate CreateEmojiItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // A single fixed 135-high row and one star-sized column give every emoji cell the
                // same height and let the image fill the width.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(135) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

                var image = new Xamarin.Forms.Image
                {
                    Margin = new Thickness(5),
                    HeightRequest = 128,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 0);
                // Each bound item needs a Value property that can serve as an image source.
                image.SetBinding(Xamarin.Forms.Image.SourceProperty, "Value");

                grid.Children.Add(image);
                return grid;
            });
        }

    }
}
