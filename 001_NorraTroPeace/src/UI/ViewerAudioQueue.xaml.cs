/*
 * Shows the user's audio queue as a list and toggles a wait button in response to app-wide
 * messages. Each time the page appears, it logs entry and exit, reloads the ordered queue from the
 * user database into the list view and re-registers its show-wait and hide-wait message handlers.
 * Those handlers, and tapping the wait button, only change the button's visibility. Exceptions are
 * written to the log with the current method name, so the page stays open when a step fails.
 */
using System;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Code;
using VelraVan.Code;
using NorraTro.Peace.Code.GoMenus;
using NorraTro.Peace.Models;
using NorraTro.Peace.Data;
using static NorraTro.Peace.Code.Defaults;
using static VelraVan.Code.Enums;
using Utilities = NorraTro.Peace.Code.Utilities;


namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewerAudioQueue
    {
        #region ***** FIELDS *****
        /// <summary>
        /// Set to the number of queue entries loaded by the latest DataInit call.
        /// </summary>
        int sumSearchResult = 0;
        #endregion

        #region ***** INIT *****
        /// <summary>
        /// The title and the automation id are looked up with English passed explicitly, so they
        /// stay English whatever language the app uses.
        /// </summary>
        public ViewerAudioQueue()
        {
            InitializeComponent();

            this.Title = Utilities.GetResourceLng(EnmString.audioqueueTitle.ToString(), EnmAppLanguage.ENG);
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(EnmString.hmAudioQueueTitle.ToString(), EnmAppLanguage.ENG));
            this.IconImageSource = (ImageSource)VelraVan.Code.Utilities.GetResource(EnmResources.QueueIcon.ToString());
        }

        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.ViewerAudioQueue);
                setBackButton = true;
                base.OnAppearing();
                // The queue is reloaded on every appearance, not just once in the constructor, so
                // entries changed elsewhere show up when the user returns to this page.
                LoadQueuedAudios();
                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.ViewerAudioQueue);
            }
            catch (Exception ex)
            {
                ex.WriteLog(VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        void LoadQueuedAudios()
        {
            try
            {
                Quran.SAction(Screen.ViewerAudioQueue, true, ActionSubType.Enter, null, null, null, null, null);
                Utilities.ApplyStackLayoutBackground(sl_settings);
                // DataInit fills the list before InitAction registers the message handlers; if
                // DataInit throws, the catch below skips InitAction for this appearance.
                DataInit();
                InitAction();
            }
            catch (Exception ex)
            {
                ex.WriteLog(VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        void InitAction()
        {
            try
            {
                // InitAction runs on every appearance, so each old subscription is removed before
                // it is added again; without this the same callback could be registered more than
                // once for this page.
                MessagingCenter.Unsubscribe<object>(this, Constants.showPleaseWaitMessage);
                MessagingCenter.Subscribe<object>(this, Constants.showPleaseWaitMessage, ShowPleaseWaitCallback);

                MessagingCenter.Unsubscribe<object>(this, Constants.hidePleaseWaitMessage);
                MessagingCenter.Subscribe<object>(this, Constants.hidePleaseWaitMessage, HidePleaseWaitCallback);

            }
            catch (Exception ex)
            {
                ex.WriteLog(VelraVan.Code.Utilities.GetCurrentMethod(), $@"SendBookmark");
            }
        }


        #endregion

        #region ***** VARIABLES *****
        void DataInit()
        {
            // The list view's items are replaced with the freshly ordered list rather than updated
            // in place, and its count is kept in sumSearchResult.
            var lstSearch = DalUser.GetDbUser.GetAudioQueueOrdered();
            sumSearchResult = lstSearch.Count;
            lv_audio_queue.ItemsSource = lstSearch;
        }
        #endregion

        #region ***** LIST *****
        void Edit_Bind(object sender, System.EventArgs e)
        {
            try
            {
                var viewCell = (ViewCell)sender;
                if (viewCell != null && viewCell.BindingContext != null)
                {
                    var index1 = viewCell.BindingContext;
                
                }
            }
            catch (Exception ex)
            {
                ex.WriteLog(VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        void Lv_audio_queue_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                var hadith = (AudioQueue)((ListView)sender).SelectedItem;

            }
            catch (Exception ex)
            {
                ex.WriteLog(VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
     
        void Lv_audio_queue_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
        }
        #endregion

        #region ***** BasePage METHODS *****#
     

        /// <summary>
        /// Any exception while setting visibility is ignored rather than logged.
        /// </summary>
        private void ShowPleaseWaitCallback(object obj)
        {
            try
            {
                btn_wait.IsVisible = true;
            }
            catch { }
        }

        private void HidePleaseWaitCallback(object obj)
        {
            try
            {
                btn_wait.IsVisible = false;
            }
            catch { }
        }

        /// <summary>
        /// On Android the last open context menu is closed through the platform service before the
        /// button is hidden; on other platforms only the button is hidden.
        /// </summary>
        void Btn_wait_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    DependencyService.Get<IContextManager>().CloseLastContextMenu();
                }
                btn_wait.IsVisible = false;
            }
            catch (Exception ex)
            {
                ex.WriteLog(VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        internal void ShowToastMessage(System.Object sender, System.EventArgs e)
        {
            // Shows a long toast with the English "operation progressing" text.
            VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(EnmString.toastOperationProgressing.ToString(), EnmAppLanguage.ENG), EnmToastLength.Long, false);
        }
        #endregion
    }
}
