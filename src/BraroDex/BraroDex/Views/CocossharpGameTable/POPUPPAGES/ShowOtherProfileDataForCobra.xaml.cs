using Rg.Plugins.Popup.Pages;
using System;
using BraroDex.Helpers;
using BraroDex.ViewModels;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using System.Drawing;
using BraroDex.Models;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileDataForCobra : PopupPage, IDisposable
    {
        public async System.Threading.Tasks.Task GetPlayerCodeData()
        {
            try
            {

                if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                {
                    IsExists = true;

                    PlayerNoteDetails ObjP = (PlayerNoteDetails)SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId];

                    vm.NoteColorCode = ObjP.PlayerColorCode;
                    if (vm.NoteColorCode != "")
                    {
                        vm.PlayerCodeColor = Xamarin.Forms.Color.FromHex(vm.NoteColorCode);
                    }
                    else
                    {
                        vm.PlayerCodeColor = Xamarin.Forms.Color.Transparent;
                    }
                    vm.IsPlayerMute = chkMutePlayer.IsChecked = ObjP.IsMutePlayer;
                    if (ObjP.PlayerTagText != "")
                    {
                        vm.TagText = ObjP.PlayerTagText;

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
                    vm.PlayerCodeColor = Xamarin.Forms.Color.Transparent;

                    vm.TagText = "";
                    vm.IsPlayerMute = false;
                }



            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData GetPlayerCodeData " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private DataTemplate CreateEmojiItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemGrid = new Grid();
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(135) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

                var emojiImage = new Xamarin.Forms.Image
                {
                    Margin = new Thickness(5),
                    HeightRequest = 128,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetRow(emojiImage, 0);
                Grid.SetColumn(emojiImage, 0);
                emojiImage.SetBinding(Xamarin.Forms.Image.SourceProperty, "Value");

                itemGrid.Children.Add(emojiImage);
                return itemGrid;
            });
        }
    }
}
