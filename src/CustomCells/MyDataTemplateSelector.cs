/*
 * Picks one of two chat-message cell templates per item: items whose IsIncoming property reads
 * true get the start-aligned cell, and every other item gets the end-aligned one. Both templates
 * are built once in the constructor and returned as the same instances on every call. The property
 * is read by reflection, so any item type exposing IsIncoming works.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.CustomCells
{
    public class MyDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate IncomingDataTemplate;
        private readonly DataTemplate OutgoingDataTemplate;

        public MyDataTemplateSelector()
        {
            IncomingDataTemplate = new DataTemplate(() => CreateMessageCell(true));
            OutgoingDataTemplate = new DataTemplate(() => CreateMessageCell(false));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            bool IsIncoming = false;
            try
            {
                // A missing property makes the lookup yield null, and Convert.ToBoolean(null)
                // returns false, so such items are outgoing; a value Convert cannot read as
                // boolean throws, is logged, and also leaves false.
                IsIncoming = item != null && Convert.ToBoolean(item.GetType().GetProperty("IsIncoming")?.GetValue(item));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MyDataTemplateSelector-OnSelectTemplate " + ex.Message);
            }
            return IsIncoming ? IncomingDataTemplate : OutgoingDataTemplate;
        }

        /// <summary>
        /// Builds one cell: a small grey header bound to TimeNPlayerName above a white,
        /// word-wrapped body bound to Text, with the texts and the whole stack pushed to the start
        /// for incoming messages and to the end for outgoing ones.
        /// </summary>
        private static ViewCell CreateMessageCell(bool IsIncoming)
        {
            Label lblTimeNPlayerName = new Label { FontSize = 11, TextColor = Color.FromHex("#adafae"), HorizontalTextAlignment = IsIncoming ? TextAlignment.Start : TextAlignment.End };
            lblTimeNPlayerName.SetBinding(Label.TextProperty, "TimeNPlayerName");
            Label lblMessage = new Label { TextColor = Color.White, LineBreakMode = LineBreakMode.WordWrap, HorizontalTextAlignment = IsIncoming ? TextAlignment.Start : TextAlignment.End };
            lblMessage.SetBinding(Label.TextProperty, "Text");
            return new ViewCell
            {
                View = new StackLayout
                {
                    Padding = new Thickness(10, 4),
                    Spacing = 2,
                    HorizontalOptions = IsIncoming ? LayoutOptions.Start : LayoutOptions.End,
                    Children = { lblTimeNPlayerName, lblMessage }
                }
            };
        }
    }
}
