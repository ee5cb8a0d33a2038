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
		public string TableBackground
		{
			get { return _TableBackground; }
			set { this.SetProperty(ref _TableBackground, value); }
		}


		public string MainTableBackground
		{
			get { return _MainTableBackground; }
			set { this.SetProperty(ref _MainTableBackground, value); }
		}

		public string LevelTime
		{
			get { return _LevelTime; }
			set { this.SetProperty(ref _LevelTime, value); }
		}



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


		public string TableDealCard
		{
			get { return _TableDealCard; }
			set { this.SetProperty(ref _TableDealCard, value); }
		}

		/// <summary>
		/// this flag is for prefloptable
		/// </summary>
        public bool IsPreFlopTable
		{
			get { return _IsPreFlopTable; }
			set { this.SetProperty(ref _IsPreFlopTable, value); }
		}



        
		public string EmojiMoverSrc1
		{
			get { return _EmojiMoverSrc1; }
			set { this.SetProperty(ref _EmojiMoverSrc1, value); }
		}

		public string EmojiMoverSrc2
		{
			get { return _EmojiMoverSrc2; }
			set { this.SetProperty(ref _EmojiMoverSrc2, value); }
		}

		public string EmojiMoverSrc3
		{
			get { return _EmojiMoverSrc3; }
			set { this.SetProperty(ref _EmojiMoverSrc3, value); }
		}


		public string EmojiMoverSrc4
		{
			get { return _EmojiMoverSrc4; }
			set { this.SetProperty(ref _EmojiMoverSrc4, value); }
		}

		public string EmojiMoverSrc5
		{
			get { return _EmojiMoverSrc5; }
			set { this.SetProperty(ref _EmojiMoverSrc5, value); }
		}
		public string EmojiMoverSrc6
		{
			get { return _EmojiMoverSrc6; }
			set { this.SetProperty(ref _EmojiMoverSrc6, value); }
		}
		public string EmojiMoverSrc7
		{
			get { return _EmojiMoverSrc7; }
			set { this.SetProperty(ref _EmojiMoverSrc7, value); }
		}
		public string EmojiMoverSrc8
		{
			get { return _EmojiMoverSrc8; }
			set { this.SetProperty(ref _EmojiMoverSrc8, value); }
		}
		public string EmojiMoverSrc9
		{
			get { return _EmojiMoverSrc9; }
			set { this.SetProperty(ref _EmojiMoverSrc9, value); }
		}
		public string EmojiMoverSrc10
		{
			get { return _EmojiMoverSrc10; }
			set { this.SetProperty(ref _EmojiMoverSrc10, value); }
		}


		public string RebuyCount
		{
			get { return _RebuyCount; }
			set { this.SetProperty(ref _RebuyCount, value); }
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

		
		public string SponserLogo
		{
			get { return _SponserLogo; }
			set { this.SetProperty(ref _SponserLogo, value); }
		}


		public string SponserLink
		{
			get { return _SponserLink; }
			set { this.SetProperty(ref _SponserLink, value); }
		}

		public bool IsVisibleBombPot
		{
			get { return _IsVisibleBombPot; }
			set { this.SetProperty(ref _IsVisibleBombPot, value); }
		}

		public string BombPotImage
		{
			get { return _BombPotImage; }
			set { this.SetProperty(ref _BombPotImage, value); }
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

		public bool IsVisibleGestureAnimation
		{
			get { return _IsVisibleGestureAnimation; }
			set { this.SetProperty(ref _IsVisibleGestureAnimation, value); }
		}


		/// <summary>
		/// user can use Emoji icon after delay of 15 seconds
		/// </summary>
		public bool IsEmojiTimerEnds
        {
			get => _IsEmojiTimerEnds;
			set
			{
				SetProperty<bool>(ref _IsEmojiTimerEnds, value);
			}
        }

		public int EmojiSendTimeLeft
		{
			get => _EmojiSendTimeLeft;
			set
			{
				SetProperty<int>(ref _EmojiSendTimeLeft, value);
			}
		}

		internal void StartEmojiTimer()
		{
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
