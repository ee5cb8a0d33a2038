namespace BraroDex.Views.Profile {
    using System;
    using Rg.Plugins.Popup.Services;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DetailedFeedbackMessage : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        private global::BraroDex.ViewModels.Profile.ProfilePageViewModel vm = new global::BraroDex.ViewModels.Profile.ProfilePageViewModel();

        public DetailedFeedbackMessage(object obj)
        {
            this.BindingContext = vm;
            InitializeComponent();
            vm.FeedbackType = ((dynamic)obj).FeedbackTypeDetail;
            vm.FeedbackMessage = ((dynamic)obj).Message;
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                { PopupNavigation.Instance.PopAsync(true); }
            }
            catch (Exception e)
            {
                UtilityClasses.ModCommon.TraceLog("Error Tournament-OnBtnClosePopup " + e.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
