/*
 * Copies the TabBadge attached properties of a Xamarin.Forms page onto a native Android BadgeView.
 * UpdateFromElement applies every property at once, which fits a fresh badge.
 * UpdateFromPropertyChangedEvent applies only the one property named in a change event.
 * FindChildOfType searches a native view tree for the first view of a given type.
 */
using Android.Content;
using Android.Views;
using Plugin.Badge.Abstractions;
using Plugin.Badge.Droid;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using Element = Xamarin.Forms.Element;
using Page = Xamarin.Forms.Page;

namespace BraroDex.Droid.Helpers
{
    static class BadgeViewExtensions
    {
        /// <summary>
        /// Update from element.
        /// </summary>
        /// <param name="badgeView">Badge view</param>
        /// <param name="element">Element</param>
        public static void UpdateFromElement(this BadgeView badgeView, Page element)
        {
            // Text, margin and position are always copied. Colors and font are copied only when
            // they differ from Default, so the BadgeView keeps its own values otherwise.
            var text = TabBadge.GetBadgeText(element);
            badgeView.Text = text;

            var badgeColor = TabBadge.GetBadgeColor(element);
            if (badgeColor != Xamarin.Forms.Color.Default)
            {
                badgeView.BadgeColor = badgeColor.ToAndroid();
            }

            var textColor = TabBadge.GetBadgeTextColor(element);
            if (textColor != Xamarin.Forms.Color.Default)
            {
                badgeView.TextColor = textColor.ToAndroid();
            }

            var font = TabBadge.GetBadgeFont(element);
            if (font != Xamarin.Forms.Font.Default)
            {
                badgeView.Typeface = font.ToTypeface();
            }

            var margin = TabBadge.GetBadgeMargin(element);
            // Margins are stored as doubles on the Forms side and narrowed to float for the native
            // view.
            badgeView.SetMargins((float)margin.Left, (float)margin.Top, (float)margin.Right, (float)margin.Bottom);

            badgeView.Postion = TabBadge.GetBadgePosition(element);
        }

        /// <summary>
        /// Update from property changed event.
        /// </summary>
        /// <param name="badgeView">Badge view</param>
        /// <param name="element">Element</param>
        /// <param name="e">Event data</param>
        public static void UpdateFromPropertyChangedEvent(this BadgeView badgeView, Element element, PropertyChangedEventArgs e)
        {
            // Only the first matching branch runs. A property name that is not a TabBadge property
            // leaves the view untouched. Unlike UpdateFromElement, colors and fonts here are
            // converted even when they are Default.
            if (e.PropertyName == TabBadge.BadgeTextProperty.PropertyName)
            {
                badgeView.Text = TabBadge.GetBadgeText(element);
            }
            else if (e.PropertyName == TabBadge.BadgeColorProperty.PropertyName)
            {
                badgeView.BadgeColor = TabBadge.GetBadgeColor(element).ToAndroid();
            }
            else if (e.PropertyName == TabBadge.BadgeTextColorProperty.PropertyName)
            {
                badgeView.TextColor = TabBadge.GetBadgeTextColor(element).ToAndroid();
            }
            else if (e.PropertyName == TabBadge.BadgeFontProperty.PropertyName)
            {
                badgeView.Typeface = TabBadge.GetBadgeFont(element).ToTypeface();
            }
            else if (e.PropertyName == TabBadge.BadgePositionProperty.PropertyName)
            {
                badgeView.Postion = TabBadge.GetBadgePosition(element);
            }
            else if (e.PropertyName == TabBadge.BadgeMarginProperty.PropertyName)
            {
                var margin = TabBadge.GetBadgeMargin(element);
                badgeView.SetMargins((float)margin.Left, (float)margin.Top, (float)margin.Right, (float)margin.Bottom);
            }
        }

        #region Utilities

        /// <summary>
        /// Searches depth-first in child order and returns the first view assignable to T, or null
        /// when there is none. Each child is tested before its own subtree is searched. For a
        /// parent holding [FrameLayout containing a TextView, TextView], a search for TextView
        /// returns the nested one before the second direct child is reached.
        /// </summary>
        public static T FindChildOfType<T>(this Android.Views.ViewGroup parent) where T : Android.Views.View
        {
            if (parent == null) return null;
            if (parent.ChildCount == 0) return null;

            for (int i = 0; i < parent.ChildCount; i++)
            {
                Android.Views.View child = parent.GetChildAt(i);

                var result = child as T;
                if (result != null)
                    return result;

                if (child is Android.Views.ViewGroup)
                {
                    var recursiveResult = FindChildOfType<T>(child as Android.Views.ViewGroup);
                    if (recursiveResult != null)
                        return recursiveResult;
                }
            }

            return null;
        }

        #endregion
    }
}
