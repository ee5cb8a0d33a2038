/*
 * Lets the player change their avatar, either by picking one of a list of default avatars or by
 * taking or choosing a photo that is then uploaded. Camera and gallery taps branch on the runtime
 * platform: on iOS the popup stack is cleared first and then the cropper is shown, while on
 * Android the cropper is shown first and the popups are cleared afterwards. Both photo paths end
 * in UploadPlayerAvatar, which reads the cropped file into the shared view model and uploads it on
 * the main thread. Tapping a default avatar instead saves that avatar's key through the same view
 * model. Each handler catches and traces its own exceptions rather than letting them escape.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;
using System.IO;
using BraroDex.ViewModels.Profile;
using System.Threading.Tasks;
using BraroDex.Controls;
using Rg.Plugins.Popup.Animations;
using BraroDex.NativeControls;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetPlayerAvatarPopup : PopupPage
    {
        public object objEmoji;
        public bool IsPageOpen;
        /// <summary>
        /// The one view model instance serves as the binding context and is used by both the photo
        /// upload and the default-avatar save, which set properties on it before calling its async
        /// methods.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public SetPlayerAvatarPopup()
        {
            // The binding context is set before InitializeComponent so that bindings declared in
            // the XAML find vm as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The list is rebuilt as a snapshot of AnimationCLS.ObjDefaultAvatar each time the
            // popup appears, then scrolled to the first item without animation, so a reopened
            // popup starts at the top.
            DefaultAvatarList.FlowItemsSource = AnimationCLS.ObjDefaultAvatar.ToList();
            DefaultAvatarList.FlowScrollTo(0, Xamarin.Forms.ScrollToPosition.Start, false);
        }
        #region "Popup Method"
        private async void OnCameraIcon(object sender, EventArgs args)
        {
            try
            { 
                // Only "iOS" and "Android" are handled; on any other platform a tap does nothing.
                if(Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        await ClosePopup();
                        using (var imgCropper = new BraroDex.NativeControls.ImageCropper())
                        {
                            await imgCropper.ShowCamera(this);
                            // The success callback traces the source and passes the cropped
                            // image's file path to UploadPlayerAvatar.
                            imgCropper.Success = (imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnCameraIcon ");
                                UploadPlayerAvatar(imageFile);
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }
                else if(Device.RuntimePlatform == "Android")
                {
                    OpenCameraAndroid();
                }                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon " + ex.Message + ex.StackTrace);
            }
        }

        private async void OnGallaryIcon(object sender, EventArgs args)
        {
            try
            { 
                // Same platform split as the camera handler, but it opens the gallery instead of
                // the camera.
                if(Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        await ClosePopup();
                        using (var imgCropper = new BraroDex.NativeControls.ImageCropper())
                        {
                            await imgCropper.ShowGallary(this);
                            imgCropper.Success = (imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnGallaryIcon ");
                                UploadPlayerAvatar(imageFile);
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    OpenGalleryAndroid();
                }
                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message + ex.StackTrace);
            }
        }
        private async void OpenCameraAndroid()
        {
            try
            {
                // Unlike the iOS branch, Success is assigned in the initializer before the camera
                // is shown, and the popup is closed only after ShowCamera completes.
                ImageCropper cropper = new ImageCropper
                {
                    Success = (imageFile) =>
                    {
                        ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenCameraAndroid ");
                        UploadPlayerAvatar(imageFile);
                    }
                };
                await cropper.ShowCamera(this);

                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenCameraAndroid " + ex.Message + ex.StackTrace);
            }            
        }
        private async void OpenGalleryAndroid()
        {
            try
            {
                // Mirrors OpenCameraAndroid with the gallery: callback first, then ShowGallary,
                // then the popup is closed.
                ImageCropper cropper = new ImageCropper
                {
                    
                    Success = (imageFile) =>
                    {
                        ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenGalleryAndroid ");
                        UploadPlayerAvatar(imageFile);
                    }
                };
                await cropper.ShowGallary(this);

                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenGalleryAndroid " + ex.Message + ex.StackTrace);
            }

        }

        /// <summary>
        /// FileImage is a path on disk. The read and upload run in a main-thread callback, so this
        /// method returns before the upload finishes and errors there are caught by the inner
        /// handler, not the outer one.
        /// </summary>
        public void UploadPlayerAvatar(string FileImage)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        vm.ImageArray = System.IO.File.ReadAllBytes(FileImage);
                        await vm.UploadProfileImage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar[INNER] " + ex.Message + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar " + ex.Message + ex.StackTrace);
            }
        }


        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        private async void Handle_DefaultAvatarItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                object AvatarName = e.Item;
                // The item is read through dynamic, so any item type works as long as it exposes a
                // Key property; a missing Key makes the runtime binder throw, and that error is
                // only logged.
                vm.AvatarName = Convert.ToString(((dynamic)AvatarName).Key);
                await vm.SavePlayerAvatar();
                // The popup closes only after the save completes; if saving throws, the popup
                // stays open.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-Handle_DefaultAvatarItemTapped " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region "Utiltiy Method"
        public async Task ClosePopup()
        {
            try
            {
                // Checking the stack first avoids calling PopAllAsync with nothing open; when
                // popups are open, all of them are removed, not only this page.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAllAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-ClosePopup " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region "Life Cycle Methods"
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // IsPageOpen is cleared whenever the page leaves the screen.
            IsPageOpen = false;

        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false marks the back press as unhandled, so the default back handling
            // runs.
            return false;
        }
        #endregion
    }
}
