using CocosSharp;
using BraroDex.Models;
using BraroDex.ModelViews;
using BraroDex.Resources.Strings;
using BraroDex.Utils;
using BraroDex.Utils.Database;
using BraroDex.Views.CocossharpGameTable.Fragments;
using BraroDex.Views.POPUPPAGES;
using Rg.Plugins.Popup.Events;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
	{
	}
}
