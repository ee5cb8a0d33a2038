/*
 * Lays out one child view per PlayerCards item in a horizontal row, using a DataTemplate for each.
 * Assigning ItemsSource fires the GetEnumerator callback, which on the main thread clears the
 * children and adds one view from ViewFor for each item. The "ChangeTopHeader" message is only
 * handled after CreateMessaginCenter has been called; each message resets the source to
 * App.PlayerCardsList, which rebuilds the row. Dispose unsubscribes from the message and clears
 * the template and the source, which also empties the row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BraroDex.Models;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    /// <summary>
    /// Content written inside the element in XAML is assigned to ItemContent, so a template
    /// declared there becomes the per-item template.
    /// </summary>
    [ContentProperty("ItemContent")]
    public class CSTStackLayout : StackLayout, IDisposable
    {
        public static readonly BindableProperty ItemContentProperty = BindableProperty.Create("ItemContent", typeof(DataTemplate), typeof(CSTStackLayout), null, BindingMode.OneWay);
        /// <summary>
        /// The default mode is OneWayToSource; every value change runs GetEnumerator to rebuild the
        /// children.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(ObservableCollection<PlayerCards>), typeof(CSTStackLayout), null, BindingMode.OneWayToSource, propertyChanged: GetEnumerator);
        /// <summary>
        /// FillColor has no CLR wrapper; each new value is copied straight into BackgroundColor.
        /// </summary>
        public static readonly BindableProperty FillColorProperty = BindableProperty.Create("FillColor", typeof(Color), typeof(CSTStackLayout), Color.Transparent, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CSTStackLayout)bindable).BackgroundColor = (Color)newValue);

        public CSTStackLayout()
        {
            this.HorizontalOptions = LayoutOptions.Start;
            this.Orientation = StackOrientation.Horizontal;
        }

        /// <summary>
        /// Creates the messagin center.
        /// </summary>
        public void CreateMessaginCenter()
        {
            try
            {
                MessagingCenter.Subscribe<App>(this, "ChangeTopHeader", obj =>
                {
                    try
                    {
                        // Clearing first guarantees a value change even when App.PlayerCardsList
                        // is the instance already assigned, because a bindable property skips its
                        // change callback when the value is equal; the result is one queued clear
                        // followed by one queued rebuild.
                        if (ItemsSource != null)
                        {
                            ItemsSource = null;
                        }

                        ItemsSource = App.PlayerCardsList;
                    }
                    catch (Exception ex)
                    {
                        BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTSTACKLAOUT GetEnumerator " + ex.Message);
                    }
                }, null);
            }
            catch (Exception)
            {
            }
        }

        public DataTemplate ItemContent
        {
            get { return (DataTemplate)GetValue(ItemContentProperty); }
            set { SetValue(ItemContentProperty, value); }
        }

        public ObservableCollection<PlayerCards> ItemsSource
        {
            get { return (ObservableCollection<PlayerCards>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Returns null when no template is set or when creating the content throws. The template
        /// may yield a View directly or a ViewCell, whose inner View is used.
        /// </summary>
        protected virtual View ViewFor(object item)
        {
            View view = null;

            try
            {
                if (ItemContent != null)
                {

                    var content = ItemContent.CreateContent();

                    view = content is View ? content as View : ((ViewCell)content).View;

                    // Each item becomes the binding context of its own view, so template bindings
                    // resolve against that PlayerCards entry.
                    view.BindingContext = item;

                }
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTSTACKLAOUT ViewFor " + ex.Message + ex.StackTrace);
            }

            return view;
        }

        private static void GetEnumerator(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var control = bindable as CSTStackLayout;
                if (control == null) return;

                // The rebuild is queued rather than run inline, so the children change after the
                // setter returns, on the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        control.Children.Clear();
                        // A null source leaves the row empty after the clear above.
                        var enumerable = (System.Collections.ICollection)newValue;
                        if (enumerable == null) return;

                        foreach (var item in enumerable)
                            control.Children.Add(control.ViewFor(item));
                    }
                    catch (Exception ex)
                    {
                        BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTSTACKLAOUT GetEnumerator[INNER] " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTSTACKLAOUT GetEnumerator " + ex.Message);
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~CSTStackLayout()
        {
            Dispose();
        }

        /// <summary>
        /// The disposing flag is not read, so explicit and finalizer calls take the same steps.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                MessagingCenter.Unsubscribe<App>(this, "ChangeTopHeader");
                ItemContent = null;
                // Setting the source to null runs the change callback, which clears the children.
                ItemsSource = null;
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception)
            {
            }
        }
    }
}
