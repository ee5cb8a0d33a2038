/*
 * Shows ItemDataSource entries in the ListItems list and raises ListItemClicked when one is
 * tapped. A tap marks as selected every entry whose Value matches the tapped entry, both in the
 * list's current source and in the ItemDataSource property. The list is then rebound so rows show
 * the new state. Any later change of binding context reloads ListItems from ItemDataSource, so
 * that property should be set before such a change.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropDownMenu : ContentView
    {
        public List<ItemDataSource> ItemDataSource { get; set; }
        public int SelectedIndex = -1;
        public event EventHandler ListItemClicked;
        PropertyInfo[] ItemList;
        object TapData;

        public DropDownMenu()
        {
            try
            {
                InitializeComponent();
                BindingContext = ItemDataSource;
                // Subscribed after BindingContext is assigned here, so only later binding context
                // changes reload the list.
                this.BindingContextChanged += OnBindingContextChenge;
            }
            catch (Exception)
            {
            }
        }

        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                var dat = (ItemDataSource)e.Item;
                foreach (ItemDataSource item in (List<ItemDataSource>)ListItems.ItemsSource)
                {
                    // Each item is cleared before the Value check, so duplicates all stay
                    // selected: values "A","B","A" with "A" tapped leave the first and third
                    // selected.
                    item.IsSelected = false;

                    if (item.Value == dat.Value)
                    {
                        dat.IsSelected = true;
                        item.IsSelected = true;
                    }
                }
                // Repeats the pass on the ItemDataSource property, which can hold other objects
                // than the list's current source.
                foreach (ItemDataSource item in (List<ItemDataSource>)ItemDataSource)
                {
                    item.IsSelected = false;

                    if (item.Value == dat.Value)
                    {
                        dat.IsSelected = true;
                        item.IsSelected = true;
                    }
                }

                // Clearing then reassigning makes the list rebuild its rows, because
                // ItemDataSource raises no change notice for IsSelected.
                ListItems.ItemsSource = null;
                ListItems.ItemsSource = ItemDataSource;

                // Listeners get the list as sender and the tap args, after selection is updated.
                ListItemClicked(sender, e);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error DropDownMenu-Handle_ItemTapped " + ex.Message);
            }

        }
        void OnBindingContextChenge(object sender, EventArgs e)
        {
            try
            {
                ListItems.ItemsSource = ItemDataSource;
            }
            catch (Exception)
            {
            }

            Console.WriteLine("BindingContext changed");
        }
    }
    /// <summary>
    /// Value is the key used to match a tapped row.
    /// </summary>
    public class ItemDataSource
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string AccountNumber { get; set; }
        public string BankID { get; set; }
        public string BankName { get; set; }
        public string DocumentID { get; set; }
        public string DisplayString { get; set; }
        public string Value { get; set; }
        public bool IsSelected { get; set; }
    }
}
