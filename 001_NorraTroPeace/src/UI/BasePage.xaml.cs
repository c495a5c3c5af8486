/*
 * A Xamarin.Forms base page that, each time it appears, sets its flow direction from the
 * IsRtl/IsLtr checks, runs SetBackButton and then sends MessagingCenter messages from itself. Each
 * handler catches its own exceptions and hands them to WriteLog with a method label, so a failure
 * in ApplyFlowDirection does not stop SetBackButton or the later message.
 */
using System;
using Localization;
using NorraTro.Peace.Code;
using VelraVan.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Utilities;
using static VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePage : ContentPage
    {
        #region --Declartions--
        public bool setBackButton;
        #endregion

        #region -- Constructor

        public BasePage()
        {
        }

        #endregion

        #region -- Overrides --     
        
        protected override void OnAppearing()
        {
            try
            {
                // The base call runs first, before the page-specific setup in PageAppearing.
                base.OnAppearing();

                PageAppearing();                             
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetString1()));
            }
        }

        private void PageAppearing()
        {
            try
            {               
                // Flow direction is set before the message at the end of this block, so its
                // subscribers see the page in its final direction.
                ApplyFlowDirection();

                SetBackButton();

                MessagingCenter.Send<object>(this, StringTable.GetString565());
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetString566()));
            }
        }

        internal void ApplyFlowDirection()
        {
            try
            {
                // Writes only when the value differs; if neither IsRtl nor IsLtr is true, the
                // current direction stays as it was.
                if (IsRtl() && FlowDirection != FlowDirection.RightToLeft)
                {
                    FlowDirection = FlowDirection.RightToLeft;
                }
                else if (IsLtr() && FlowDirection != FlowDirection.LeftToRight)
                {
                    FlowDirection = FlowDirection.LeftToRight;
                }

                // Sent on every call, even when no change was made; the choice rests on IsRtl
                // alone, so any non-RTL state takes the else branch.
                if (IsRtl())
                {
                    MessagingCenter.Send<object>(this, StringTable.GetString567());
                }
                else
                {
                    MessagingCenter.Send<object>(this, StringTable.GetString568());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetString569()));
            }
        }

        private void BackButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // Pops the topmost page of the modal stack, which is this page only when it was
                // pushed modally.
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(StringTable.GetString574()));
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning the base result keeps the platform's default back-button handling.
            return base.OnBackButtonPressed();
        }
        #endregion
    }
}
