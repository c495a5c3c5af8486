/*
 * Declares carousel auto-play and pan-interaction processor fields for RecentsView, plus a nested
 * builder that carries an object array and a RecentsView reference.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Rg.Plugins.Popup.Extensions;
using PanCardView.Processors;
using NorraTro.Peace.Models;

namespace NorraTro.Peace.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RecentsView : ContentView
	{
		private CarouselViewAutoPlayProcessor _cardViewAutoPlayProcessor;

		private CarouselViewPanInteractionProcessor _cardViewPanInteractionProcessor;

		private sealed partial class ContentBuilder
		{
			internal object[] Values;

			internal RecentsView View;

			/// <summary>
			/// The constructor sets nothing, so Values and View stay null until something assigns
			/// them.
			/// </summary>
			public ContentBuilder()
			{
			}
		}
	}
}
