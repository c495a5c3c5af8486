/*
 * Runs a four-card intro carousel and then leaves it for the Quran page. Each card that appears is
 * counted and logged. From the third appearance a bottom bar with an animated end button replaces
 * the toolbar button, and the fifth appearance finishes the intro automatically. Finishing happens
 * only once: it logs the result, hides the navigation controls, shows a busy indicator and opens
 * Quran modally. Tap handlers move the carousel with wrap-around and right-to-left handling, but
 * first undo any page zoom above 1.
 */
using Localization;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.UI;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Intro : BasePage
	{
		private const double cNearDefaultScale = 8.0;
		/// <summary>
		/// Page Scale above this value counts as zoomed, so a tap resets the zoom instead of
		/// changing cards.
		/// </summary>
		private const double cNearDefaultZoom = 1.0;
		private const double cNearZoomSensitivity = 0.150;

		private string mSource = string.Empty;
		/// <summary>
		/// Set once finishing starts; it blocks all later counting, repositioning and a second
		/// finish.
		/// </summary>
		private bool mActionStart = false;
		private bool mActionTap = false;
		private bool mActionSwipe = false;
		private bool mNearZoom = false;
		/// <summary>
		/// Also set just before finishing, so card appearances and taps stop being handled before
		/// mActionStart is set.
		/// </summary>
		private bool lFirstZoom = false;

		/// <summary>
		/// Counts handled card appearances, including the first card shown on load.
		/// </summary>
		private int iClicks = 0;
		/// <summary>
		/// Previous card index; iPosition1 holds the current one and is the base for tap
		/// navigation.
		/// </summary>
		private int iPosition2 = 0;
		private int iPosition1 = 0;
		private ConcurrentDictionary<int, int> cMemoryPosition = new ConcurrentDictionary<int, int>();

		public Intro()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			try
			{
				Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingIn, Defaults.Screen.Intro);
				base.OnAppearing();
				// Runs on every appearance, so the slides and ItemsSource are rebuilt each time
				// the page is shown.
				LoadIntroSlides();
				Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingOut, Defaults.Screen.Intro);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private void LoadIntroSlides()
		{
			try
			{
				Quran.SAction(Defaults.Screen.Intro, true, Defaults.ActionSubType.Enter);
				Settings.isRestoring = true;

				List<CardCarouselSource> c = new List<CardCarouselSource>
				{
					new CardCarouselSource(StringTable.GetText4870(), StringTable.GetText4871()),
					new CardCarouselSource(StringTable.GetText4872(), StringTable.GetText4873()),
					new CardCarouselSource(StringTable.GetText4874(), StringTable.GetText4875()),
					new CardCarouselSource(StringTable.GetText4876(), StringTable.GetText4877()),
				};
				carouselView.ItemsSource = c;
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private void CarouselView_ItemAppearing(PanCardView.CardsView view, PanCardView.EventArgs.ItemAppearingEventArgs e)
		{
			try
			{
				ScreenControlViewsEnabled(e.Index, e.Item);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Each handled appearance shifts the index history, updates which controls are visible,
		/// logs a navigation action and may trigger the finish.
		/// </summary>
		private void ScreenControlViewsEnabled(int index, object item)
		{
			try
			{
				if (!mActionStart && !lFirstZoom)
				{
					iClicks++;
					iPosition2 = iPosition1;
					iPosition1 = index;
					cMemoryPosition.TryAdd(index, index);

					// The third and later appearances show the end bar; the first two keep the
					// toolbar button.
					if (iClicks > 2)
					{
						toolbarButton.IsVisible = false;
						bottomStackLayout.IsVisible = true;
						// -1 restores automatic height after the bar was collapsed to 0.
						bottomStackLayout.HeightRequest = -1;

						Utilities.AnimateImageButtonAsync(endIconButton, 50, 6);
					}
					else
					{
						toolbarButton.IsVisible = true;
						bottomStackLayout.IsVisible = false;
						bottomStackLayout.HeightRequest = 0;
					}

					mSource = string.Empty;
					try
					{
						// If the item is not a CardCarouselSource, the cast yields null, the catch
						// swallows the error and mSource stays empty.
						if (item != null)
						{
							CardCarouselSource s = item as CardCarouselSource;
							mSource = s.Source;
						}
					}
					catch { }

					Actions.SAction(Defaults.Screen.Intro, Defaults.ActionType.Navigation, mSource, null, null,
						StringTable.GetText4879() + iClicks.ToString() + StringTable.GetText4880() + iPosition1.ToString() + StringTable.GetText4881() + iPosition2.ToString() + StringTable.GetText4882() + mActionTap.ToString() + StringTable.GetText4883() + mActionSwipe.ToString() + StringTable.GetText4884() + mNearZoom.ToString());

					// On the fifth appearance lFirstZoom is set first, which stops later
					// appearances from counting; EndIconButton_Clicked checks only mActionStart,
					// so it still runs.
					if (iClicks > 4)
					{
						lFirstZoom = true;
						EndIconButton_Clicked(null, null);
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}

			// These flags are cleared after every appearance, so each log line only reflects the
			// input that caused that card to appear.
			mActionTap = false;
			mActionSwipe = false;
			mNearZoom = false;
		}

		private async void EndIconButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (!mActionStart)
				{
					lFirstZoom = true;
					mActionStart = true;

					Actions.SAction(Defaults.Screen.Intro, Defaults.ActionType.Finish, mSource, null, null,
						StringTable.GetText4879() + iClicks.ToString() + StringTable.GetText4880() + iPosition1.ToString() + StringTable.GetText4882() + mActionTap.ToString() + StringTable.GetText4883() + mActionSwipe.ToString() + StringTable.GetText4884() + mNearZoom.ToString());

					endIconButton.IsEnabled = false;
					bottomStackLayout.IsVisible = false;
					toolbarButton.IsVisible = false;
					bottomStackLayout.HeightRequest = 0;
					mPreviousStackLayout.IsVisible = false;
					mNextStackLayout.IsVisible = false;
					mPreviousStackLayout.HeightRequest = 0;
					mNextStackLayout.HeightRequest = 0;
					mPreviousStackLayout.WidthRequest = 0;
					mNextStackLayout.WidthRequest = 0;
					preferenceActivityMessage.IsVisible = true;
					preferenceActivityIndicator.IsRunning = true;
					preferenceActivityIndicator.IsVisible = true;
					preferenceActivityMessage2.IsVisible = true;
					Settings.isSaving = true;
					// After the busy indicator is shown, this pause delays the modal push, which
					// is then queued on the main thread.
					await Task.Delay(500);

					Device.BeginInvokeOnMainThread(OpenQuran);
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private async void OpenQuran()
		{
			try
			{
				await Navigation.PushModalAsync(new Quran(), true);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), StringTable.GetText2715());
			}
		}

		/// <summary>
		/// When zoomed, this only animates the page back to scale 1 and position 0,0 over 250 ms;
		/// otherwise it moves one card. With lNext false in left-to-right layout the index goes up.
		/// For example, at index 3 of 4 cards, 4 wraps to 0. With lNext true it goes down, so from
		/// 0 the value -1 wraps to 3. Right-to-left layout swaps both directions.
		/// </summary>
		private void SetChangePosition(bool lNext)
		{
			try
			{
				if (!mActionStart && !lFirstZoom)
				{
					if (Scale > cNearDefaultZoom)
                    {
						this.ScaleTo(cNearDefaultZoom, 250, Easing.CubicInOut);
						this.TranslateTo(0,0,250,Easing.CubicInOut);
                    }
					else
					{
						int iPosition = iPosition1 + 1;
                        if (Utilities.IsRtl())
                            iPosition = iPosition1 - 1;
						if (lNext)
						{
							if (Utilities.IsRtl())
								iPosition = iPosition1 + 1;
							else
								iPosition = iPosition1 - 1;
						}

						if (iPosition < 0)
                        {
                            iPosition = carouselView.ItemsCount - 1;
                        }
						else if (iPosition >= carouselView.ItemsCount)
						{
							iPosition = 0;
						}

						carouselView.SelectedIndex = iPosition;
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private void CardImage_Tapped(object sender, EventArgs e)
		{
			try
			{
				mActionTap = true;
				SetChangePosition(false);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private void ChangePostionNext_Tapped(object sender, EventArgs e)
		{
			try
			{
				mActionTap = true;
				// Passes false, the same as a tap on the card image.
				SetChangePosition(false);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private void ChangePostionPrevious_Tapped(object sender, EventArgs e)
		{
			try
			{
				mActionTap = true;
				// Passes true, so the index goes down in left-to-right layout.
				SetChangePosition(true);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}
	}
}
