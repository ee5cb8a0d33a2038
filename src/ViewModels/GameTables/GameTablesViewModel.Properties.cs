/*
 * Bindable table properties each store into a backing field through SetProperty, and helpers gate
 * other work on animation timing. While IsAnimating is true, ProcessAllCommands is held back, and
 * each SetAnimationDuration overload runs it once the flag is cleared. Delays wait on
 * TokenSource.Token, so cancelling that source ends a wait early, and the resulting exception is
 * logged instead of the follow-up step running. A one-second timer counts down before emojis may
 * be sent again.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using BraroDex.Models.GameGraphQL;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using BraroDex.ViewModels.LobbyViewModelsContent;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;



namespace BraroDex.ViewModels.GameTables
{
	public partial class GameTablesViewModel : BraroDex.Models.Table
	{
		#region mvvm with data bindings



		public string LevelTime
		{
			get { return _LevelTime; }
			set { this.SetProperty(ref _LevelTime, value); }
		}



		/// <summary>
		/// Passing true only marks animation as running; passing false clears the flag and
		/// immediately runs ProcessAllCommands.
		/// </summary>
		public async Task SetAnimationDuration(bool IsStop)
		{
			try
			{
				IsAnimating = IsStop;
				if(!IsAnimating)
				{
					ProcessAllCommands();

				}

			}
			catch (Exception ex)
			{
				ModCommon.TraceLog($"ERROR = GameTableViewModel - SetAnimationDuration(bool IsStop), MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
			}

		}



		/// <summary>
		/// Holds IsAnimating true for delay milliseconds; if the wait is cancelled, the flag stays
		/// true and ProcessAllCommands is not called.
		/// </summary>
		public async Task SetAnimationDuration(int delay)
		{
			try
			{
				IsAnimating = true;
				await Task.Delay(delay, TokenSource.Token);
				IsAnimating = false;
				ProcessAllCommands();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog($"ERROR = GameTableViewModel - SetAnimationDuration(int delay), MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
			}
			
		}

		/// <summary>
		/// Runs action after delay milliseconds unless TokenSource is cancelled first; exceptions
		/// thrown by action are also caught and logged.
		/// </summary>
		public async Task DelayActionAsync(int delay, Action action)
		{
			try
			{
				await Task.Delay(delay, TokenSource.Token);
				action();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog($"ERROR = GameTableViewModel - DelayActionAsync, MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
			}
		}



		/// <summary>
		/// this flag is for prefloptable
		/// </summary>
        public bool IsPreFlopTable
		{
			get { return _IsPreFlopTable; }
			set { this.SetProperty(ref _IsPreFlopTable, value); }
		}



        








		/// <summary>
		/// Gets or sets a value indicating whether this is tourney.
		/// </summary>
		/// <value><c>true</c> if this instance is tourney; otherwise, <c>false</c>.</value>
        public bool IsTourney
        {
			get { return _IsTourney; }
			set { this.SetProperty(ref _IsTourney, value); }
		}

		



		public bool IsVisibleBombPot
		{
			get { return _IsVisibleBombPot; }
			set { this.SetProperty(ref _IsVisibleBombPot, value); }
		}


		public int SeatNoForReserve
		{
			get { return _SeatNoForReserve; }
			set { this.SetProperty(ref _SeatNoForReserve, value); }
		}

		public string MyRank
		{
			get { return _MyRank; }
			set { this.SetProperty(ref _MyRank, value); }
		}

		public string TourenyWinnerName
        {
			get { return _TourenyWinnerName; }
			set { this.SetProperty(ref _TourenyWinnerName, value); }
		}



		/// <summary>
		/// user can use Emoji icon after delay of 15 seconds
		/// </summary>


		internal void StartEmojiTimer()
		{
			// The end flag is cleared first, then each one-second tick decrements
			// EmojiSendTimeLeft; starting from 15, it reaches 1 after 14 ticks, which sets
			// IsEmojiTimerEnds, resets the counter to 15 and stops the timer.
			this.IsEmojiTimerEnds = false;
			EmojiSendTimer = new SharedTimer(TimeSpan.FromSeconds(1), () =>
			{
				EmojiSendTimeLeft = EmojiSendTimeLeft - 1;
				if (EmojiSendTimeLeft == 1)
				{
					IsEmojiTimerEnds = true;
					EmojiSendTimeLeft = 15;
					EmojiSendTimer.Stop();
				}
			});
			EmojiSendTimer.Start();
		}



		public bool IsPlayerChipsVisible
		{
			get { return _IsPlayerChipsVisible; }
			set { this.SetProperty(ref _IsPlayerChipsVisible, value); }
		}








		#endregion

	}
}
