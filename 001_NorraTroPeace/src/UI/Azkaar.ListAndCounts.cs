/*
 * Manages the azkaar list page: it builds share text, keeps each list cell's visibility, icons and
 * count label in line with its item, and changes counts, favourites and font size. Count,
 * favourite and font changes are saved through the database or settings. After a change,
 * RefreshList or OnFavouriteToggled clears the AppearingDone flags and nudges the list so that
 * OnCellAppearing runs again and reapplies the state. Audio playback is tracked by a one-second
 * StoppableTimer whose OnProgressTick moves the slider. When the end is detected, the tick calls
 * OnAudioFinished, which stops the timer through SetProgressTimer(true) and applies the auto-play
 * mode. The canNavigate flag is cleared on pause and finish and gates the progress icon in cells,
 * the scroll button's behaviour and the notification action.
 */
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using NorraTro.Peace.Code;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class Azkaar : BasePage
    {
        /// <summary>
        /// Post the sharing text (as: Header + Order + Txt + post credit)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private string BuildAzkaarText(Models.Azkaars obj)
        {
            // The builder is created outside the try, so if an exception is thrown part-way, the
            // text appended up to that point is still returned.
            System.Text.StringBuilder mStrMsg = new System.Text.StringBuilder();
            try
            {
                // U+200F is the right-to-left mark; placing it with a space between the Arabic
                // header and the order number keeps both in right-to-left order when shown or
                // shared.
                mStrMsg.Append((obj.HeaderAr + "\u200F ") + obj.OrderNoBind);

                mStrMsg.Append(Environment.NewLine);
                mStrMsg.Append(obj.TextAr);

                mStrMsg.Append(Environment.NewLine);
                mStrMsg.Append(obj.FooterAr);

                mStrMsg.Append(Environment.NewLine);
                mStrMsg.Append(obj.ReferenceBind);

                // A blank line separates the reference from the credit line, so the result is
                // header+order, text, footer, reference, empty line, credit.
                mStrMsg.Append(Environment.NewLine + Environment.NewLine + Defaults.Strings.PostCredit());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod("7;^2;@4Pb`Rl_Hie_k"));
            }

            return mStrMsg.ToString();
        }

        #region Item Appearing

        /// <summary>
        /// When the item appearing in the listview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCellAppearing(object sender, EventArgs e)
        {
            try
            {
                ViewCell mView = sender as ViewCell;

                if (mView != null && mView.BindingContext != null)
                {
                    Models.Azkaars obj = mView.BindingContext as Models.Azkaars;

                    // AppearingDone makes each item's cell be updated only once. RefreshList and
                    // OnFavouriteToggled clear it so that the next appearance reapplies the state.
                    if (!obj.AppearingDone)
                    {
                        // Each visibility or property is compared before it is assigned, so an
                        // unchanged cell is not written to again.
                        StackLayout mStack = mView.FindByName("stackMain") as StackLayout;

                        if (mStack != null && mStack.IsVisible != obj.IsExpended)
                        {
                            mStack.IsVisible = obj.IsExpended;
                        }

                        mStack = mView.FindByName("stackFooter") as StackLayout;

                        if (mStack != null && mStack.IsVisible != obj.IsExpended)
                        {
                            mStack.IsVisible = obj.IsExpended;
                        }

                        // An expanded footer is still hidden when FooterAr is empty. For example,
                        // with IsExpended true and FooterAr "", the stack is first set visible and
                        // then hidden here.
                        if (mStack != null && mStack.IsVisible && string.IsNullOrEmpty(obj.FooterAr))
                        {
                            mStack.IsVisible = false;
                        }

                        mStack = mView.FindByName("stackReference") as StackLayout;

                        if (mStack != null && mStack.IsVisible != obj.IsExpended)
                        {
                            mStack.IsVisible = obj.IsExpended;
                        }

                        // Same rule as the footer: an expanded reference section is hidden when
                        // Reference is null or empty.
                        if (mStack != null && mStack.IsVisible && string.IsNullOrEmpty(obj.Reference))
                        {
                            mStack.IsVisible = false;
                        }


                        Controls.ImageButtonCustom mImgBtn = mView.FindByName("ImgFavourite") as Controls.ImageButtonCustom;

                        if (mImgBtn != null && mImgBtn.Source.ToString() != "resource://" + obj.ImgFavourite)
                        {
                            Utilities.SetSource(mImgBtn, obj.ImgFavourite);
                        }



                        bool mIsAudio = false;

                        // An item counts as having audio when FileNames is at least three
                        // characters and contains '|'. For example, "a|b" qualifies, while "ab" or
                        // "a|" do not.
                        if (!string.IsNullOrEmpty(obj.FileNames) && obj.FileNames.Length >= 3 && obj.FileNames.Contains("|"))
                        {
                            mIsAudio = true;
                        }


                        mImgBtn = mView.FindByName("ImgAudio") as Controls.ImageButtonCustom;

                        if (mImgBtn != null & mIsAudio && mImgBtn.WidthRequest != obj.WidthHeightAudio)
                        {
                            mImgBtn.WidthRequest = obj.WidthHeightAudio;
                        }

                        // When the first '|' segment of FileNames equals screenTitle and
                        // canNavigate is set, this button shows the progress image at width 28
                        // instead of the item's audio icon. Otherwise it is set back to ImgAudio.
                        if (mImgBtn != null & mIsAudio && canNavigate && obj.FileNames.Split('|').Length >= 1 && obj.FileNames.Split('|')[0] == screenTitle)
                        {
                            Utilities.SetSource(mImgBtn, VelraVan.Code.Utilities.GetResource("imgProgressbar"));

                            if (mImgBtn.WidthRequest != 28)
                            {
                                mImgBtn.WidthRequest = 28;
                            }
                        }
                        else if (mImgBtn != null && mImgBtn.Source.ToString() != "resource://" + obj.ImgAudio)
                        {
                            Utilities.SetSource(mImgBtn, obj.ImgAudio);
                        }



                        mImgBtn = mView.FindByName("ImgAudioEvening") as Controls.ImageButtonCustom;

                        if (mImgBtn != null & mIsAudio && mImgBtn.WidthRequest != obj.WidthHeightAudio)
                        {
                            mImgBtn.WidthRequest = obj.WidthHeightAudio;
                        }

                        // Mirrors the first audio button for the second '|' segment, which needs
                        // at least two segments to exist, and falls back to ImgAudioEvening.
                        if (mImgBtn != null & mIsAudio && canNavigate && obj.FileNames.Split('|').Length >= 2 && obj.FileNames.Split('|')[1] == screenTitle)
                        {
                            Utilities.SetSource(mImgBtn, VelraVan.Code.Utilities.GetResource("imgProgressbar"));

                            if (mImgBtn.WidthRequest != 28)
                            {
                                mImgBtn.WidthRequest = 28;
                            }
                        }
                        else if (mImgBtn != null && mImgBtn.Source.ToString() != "resource://" + obj.ImgAudioEvening)
                        {
                            Utilities.SetSource(mImgBtn, obj.ImgAudioEvening);
                        }



                        Label lbl = mView.FindByName("lblCount") as Label;

                        // The count label's font size follows savedSortOrder, the value that
                        // ChangeFontSize steps and saves. A font change therefore reaches every
                        // cell through RefreshList.
                        if (lbl != null && lbl.FontSize != savedSortOrder)
                        {
                            lbl.FontSize = savedSortOrder;
                        }

                        lbl = mView.FindByName("lblCountBtn") as Label;

                        if (lbl != null && lbl.Text != obj.CountsBind)
                        {
                            lbl.Text = obj.CountsBind;
                        }

                        obj.AppearingDone = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod("9R~FgUh>UyYySj"));
            }
        }

        private void RefreshList()
        {
            try
            {
                // An empty or null list needs no refresh, so nothing is touched.
                if (azkaarList != null && azkaarList.Count > 0)
                {
                    // Clearing AppearingDone on every item lets OnCellAppearing reapply
                    // visibility, icons, font size and counts when the cells appear again.
                    foreach (Models.Azkaars mObj in azkaarList)
                    {
                        if (mObj.AppearingDone)
                        {
                            mObj.AppearingDone = false;
                        }
                    }

                    // The throwaway item with AzkaarId 999999 is added and immediately removed,
                    // which leaves the contents unchanged. The add and the removal are there to
                    // make the list bound to azkaarList re-render its cells.
                    Models.Azkaars mObj1 = new Models.Azkaars { AzkaarId = 999999 };

                    azkaarList.Add(mObj1);
                    azkaarList.Remove(mObj1);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"5F:o\;YK9I\\5Vos}Wl7_kQs`\~]}U<Dj]gd@;*"));
            }
        }

        #endregion

        #region Controls Events

        /// <summary>
        /// This will move to next ZIkir or previous Zikir
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScrollButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // With canNavigate set, the button refreshes the list view around currentAzkaar.
                // Otherwise it jumps between the two ends of the list.
                if (canNavigate)
                {
                    RefreshListView(azkaarList2, currentAzkaar, true);
                }
                else
                {
                    if (azkaarList2.ItemsSource != null)
                    {
                        object mItem = null;
                        // isFirstLoad picks the end and is flipped after each jump. For example,
                        // true scrolls to the last item and becomes false, so the next tap scrolls
                        // to the first item and sets it back to true.
                        if (isFirstLoad)
                        {
                            mItem = azkaarList2.ItemsSource.Cast<object>().LastOrDefault();
                        }
                        else
                        {
                            mItem = azkaarList2.ItemsSource.Cast<object>().FirstOrDefault();
                        }

                        if (mItem != null)
                        {
                            azkaarList2.ScrollTo(mItem, ScrollToPosition.End, false);

                            isFirstLoad = !isFirstLoad;

                            // This jump is logged under the Audio screen with the new isFirstLoad
                            // value. The Azkaar-screen log below is written on every tap,
                            // whichever branch ran.
                            Actions.SAction(Defaults.Screen.Audio, Defaults.ActionType.Jump,
                                actionSubType: Defaults.ActionSubType.Scroll, item: isFirstLoad.ToString());
                        }
                    }
                }

                Actions.SAction(Defaults.Screen.Azkaar, Defaults.ActionType.Jump, canNavigate.ToString(),
                                actionSubType: Defaults.ActionSubType.Scroll, item: isFirstLoad.ToString(), value: BuildShareText(currentAzkaar), value1: screenTitle, value2: selectedAzkaarId.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"1^AQ7WZ86`_WD1S3DZ"));
            }
        }

        /// <summary>
        /// Hadith & Favourite segment changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChoiceChanged(object sender, Syncfusion.XForms.Buttons.CheckedChangedEventArgs e)
        {
            // isBusy2 is raised by SelectRadioButton around its own IsChecked change, so a check
            // made there does not save the setting or reload the list here.
            if (!isBusy2)
            {
                try
                {
                    if (e != null && e.CurrentItem != null)
                    {
                        // The previous source is read before it is overwritten, so the logged
                        // action carries both the new and the old value.
                        string mStrCurrentAzkaarFrom = VelraVan.Code.Utilities.GetSettings(VelraVan.Code.Defaults.DBField.AzkaarFromHadith, Defaults.ChoiceTitleKey.AzkaarFromHadith);

                        // The chosen button's ClassId is the value stored as the AzkaarFromHadith
                        // setting, and IsFavouriteMode compares against it.
                        string mStrAzkaarFrom = ((Element)e.CurrentItem).ClassId;

                        VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.DBField.AzkaarFromHadith, mStrAzkaarFrom);

                        Actions.SAction(Defaults.Screen.Azkaar, Defaults.ActionType.Settings,
                                        actionSubType: Defaults.ActionSubType.AzkaarFrom, item: mStrAzkaarFrom, value: mStrCurrentAzkaarFrom);

                        // The list is reloaded after the setting is saved, so LoadItems sees the
                        // new source.
                        LoadItems();
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"10=55qisiPbd=Y"));
                }
            }
        }

        /// <summary>
        /// Method to select SfRadioGroup button
        /// </summary>
        /// <param name="mSegment"></param>
        /// <param name="mStrClassId"></param>
        private void SelectRadioButton(SfRadioGroup mSegment, string mStrClassId)
        {
            try
            {
                // Children are scanned in layout order. The first SfRadioButton whose ClassId
                // matches is checked and the loop stops. If none matches, the selection is left
                // unchanged.
                foreach (Element mSegm in ((ILayoutController)mSegment).GetChildren())
                {
                    if (mSegm is SfRadioButton mSegmItem)
                    {
                        if (((Element)mSegmItem).ClassId == mStrClassId)
                        {
                            isBusy2 = true;
                            ((ToggleButton)mSegmItem).IsChecked = true;
                            isBusy2 = false;

                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Clearing isBusy2 on failure keeps OnChoiceChanged from ignoring every later user
                // choice.
                isBusy2 = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod("9Q[QŌOA;Jh`n^Pc;Y"));
            }
        }

        /// <summary>
        /// Show hide list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAudioLoading(object sender, EventArgs e)
        {
            try
            {
                // isLoading stops repeated taps from queueing ToggleExpand again. In this method
                // it is cleared only on an exception.
                if (!isLoading)
                {
                    isLoading = true;

                    expandButton.IsVisible = false;
                    loadingIndicator.IsVisible = loadingIndicator.IsRunning = true;

                    // ToggleExpand is posted to run later on the main thread rather than called
                    // inline, after the expand button is hidden and the spinner is shown.
                    Device.BeginInvokeOnMainThread(ToggleExpand);
                }
            }
            catch (Exception ex)
            {
                // On failure the loading state is undone so the expand button is usable again and
                // the spinner stops.
                isLoading = false;
                expandButton.IsVisible = true;
                loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;

                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod("4Hb^wLt`K4RWF@B^Gf\\nH}"));
            }
        }

        /// <summary>
        /// Closes the context menu and hides the play all button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuDismissed(object sender, EventArgs e)
        {
            try
            {
                // Only on Android is the last context menu closed through the platform service.
                // The play-all button is hidden on every platform.
                if (Device.RuntimePlatform == VelraVan.Code.Defaults.DevicePlatform.Android.ToString())
                {
                    DependencyService.Get<Code.IContextManager>().CloseLastContextMenu();
                }

                playAllButton.IsVisible = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"5^zYiZk;sfieO?z`_Vh"));
            }
        }

        /// <summary>
        /// Keeps the changed position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFontSizeChanged(object sender, EventArgs e)
        {
            try
            {
                (bool mIsHasChange, double mDblChange, string mStrChange) = Utilities.GetSwipeLRChange(sender, savedPosition);

                if(mIsHasChange)
                {
                    savedPosition = mDblChange;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"8bcR]>5]~?]"));
            }
        }

        /// <summary>
        /// Increase Azkaar font
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIncreaseFontSize(object sender, EventArgs e)
        {
            try
            {
                ChangeFontSize(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"9~RD?gH@;g:sEi{jGX>"));
            }
        }

        /// <summary>
        /// Decrease Azkaar font
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDecreaseFontSize(object sender, EventArgs e)
        {
            try
            {
                ChangeFontSize(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@";A@W{x9U"));
            }
        }

        /// <summary>
        /// Change Azkar font
        /// </summary>
        private void ChangeFontSize(Boolean mBoolPlus)
        {
            try
            {
                // The size before the change is stored as PendingSecondaryFontSize, including when
                // the limit blocks the change.
                Actions.PendingSecondaryFontSize = savedSortOrder;

                bool mBoolChanged = false;

                // The size moves by exactly 1 and stays within MinFontSize..MaxFontSize. For
                // example, at MaxFontSize an increase changes nothing and the toast below is
                // shown.
                if (savedSortOrder < Defaults.MaxFontSize && mBoolPlus)
                {
                    savedSortOrder++;
                    mBoolChanged = true;
                }
                else if (savedSortOrder > Defaults.MinFontSize && !mBoolPlus)
                {
                    savedSortOrder--;
                    mBoolChanged = true;
                }

                if (mBoolChanged)
                {
                    // The new size is saved as a string setting and then pushed to the visible
                    // cells through RefreshList.
                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.DBField.AzkaarTextFontSize, savedSortOrder.ToString());
                    RefreshList();
                }
                else
                {
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng("", global::Localization.StringTable.GetString18()), VelraVan.Code.Enums.EnmToastLength.Short);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"0Y=Q<4oKwLT"));
            }
        }

        /// <summary>
        /// Handle less or add counts
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCountIncreaseClicked(object sender, EventArgs e)
        {
            try
            {
                // The tapped button's direct parent StackLayout carries the item as its
                // BindingContext. A sender that is not an ImageButtonCustom throws, and the
                // exception is logged.
                StackLayout mStack = (((Controls.ImageButtonCustom)sender).Parent) as StackLayout;

                ApplyCountAction(mStack, Defaults.EnmActionMode.CountsIncrease);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@";_YF;mdZ]sju;hbhlrP:?ilfQP}Q6M"));
            }
        }

        /// <summary>
        /// Handle less or add counts
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCountDecreaseClicked(object sender, EventArgs e)
        {
            try
            {
                StackLayout mStack = (((Controls.ImageButtonCustom)sender).Parent) as StackLayout;

                ApplyCountAction(mStack, Defaults.EnmActionMode.CountsDecrease);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"=j=]@CI5]b@`<^yZcKcHC`P}[2xePUf}VL}h!"));
            }
        }

        /// <summary>
        /// Increase+Decrease the azkaar count
        /// </summary>
        /// <param name="mStackLayout"></param>
        /// <param name="mActionMode"></param>
        private void ApplyCountAction(StackLayout mStackLayout, Defaults.EnmActionMode mActionMode)
        {
            // While isTapLocked is set, every count change is ignored silently.
            if (!isTapLocked)
            {
                try
                {
                    // A hard cast is used here, so a BindingContext of another type throws and is
                    // logged below.
                    Models.Azkaars mObjAzkaar = (Models.Azkaars)mStackLayout.BindingContext;
                    Models.Azkaars mObjAzkaarsOld = null;

                    if (mObjAzkaar != null)
                    {
                        try
                        {
                            // A clone is taken only the first time an Id is changed, so
                            // cachedAzkaars keeps the state from before the first change. A failed
                            // clone is ignored and simply leaves no snapshot.
                            if (!cachedAzkaars.ContainsKey(mObjAzkaar.Id))
                            {
                                mObjAzkaarsOld = (Models.Azkaars)mObjAzkaar.Clone();
                            }
                        }
                        catch { }


                        if (mActionMode == Defaults.EnmActionMode.CountsIncrease)
                        {
                            // An increase adds 1 to the current count, the lifetime count and the
                            // page's addedCount.
                            mObjAzkaar.Counts += 1;
                            mObjAzkaar.CountsLife += 1;

                            addedCount++;
                        }
                        else if (mActionMode == Defaults.EnmActionMode.CountsDecrease)
                        {
                            // A decrease never takes Counts below zero. With Counts 0 nothing is
                            // subtracted, but the timestamp is still updated and the item is still
                            // saved below.
                            if (mObjAzkaar.Counts >= 1)
                            {
                                mObjAzkaar.Counts -= 1;
                                mObjAzkaar.CountsLife -= 1;

                                addedCount--;
                            }
                        }
                        else if (mActionMode == Defaults.EnmActionMode.CountsReset)
                        {
                            // A reset zeroes only the current count, leaves CountsLife and
                            // addedCount as they are, and adds 1 to CountsReset.
                            mObjAzkaar.Counts = 0;
                            mObjAzkaar.CountsReset += 1;
                        }

                        // The modification time is stored as UTC ticks before the item is saved,
                        // so the saved row carries it.
                        mObjAzkaar.ModifiedOnUtc = DateTime.UtcNow.Ticks;

                        // The item is saved first, then tracked in the caches, then the list is
                        // redrawn so lblCountBtn shows the new CountsBind.
                        global::Data.MoreDatabase.GetInstance().UpdateAzkaar(mObjAzkaar);

                        UpdateCache(mObjAzkaar, mObjAzkaarsOld);


                        RefreshList();
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"4d@E;lD}!tEC?~O;E{Sdm"));
                }
            }
        }

        /// <summary>
        /// Track azkaar changes
        /// </summary>
        /// <param name="mObjAzkaarsNew"></param>
        /// <param name="mObjAzkaarsOld"></param>
        private void UpdateCache(Models.Azkaars mObjAzkaarsNew, Models.Azkaars mObjAzkaarsOld)
        {
            try
            {
                // TryAdd keeps the first snapshot for an Id. Later snapshots for the same Id are
                // dropped, so the original values survive repeated taps.
                if (mObjAzkaarsOld != null)
                {
                    cachedAzkaars.TryAdd(mObjAzkaarsOld.Id, mObjAzkaarsOld);
                }

                // changedItems always holds the latest object per Id: a new Id is added and an
                // existing one is replaced.
                changedItems.AddOrUpdate(mObjAzkaarsNew.Id, mObjAzkaarsNew, (key, oldValue) => mObjAzkaarsNew);
            }
            catch { }
        }

        /// <summary>
        /// Increase the count on tap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStackIncreaseTapped(object sender, EventArgs e)
        {
            try
            {
                // Unlike the button handlers, the tapped element here is the StackLayout itself,
                // checked for null and for a binding context before use.
                StackLayout mStackLayObject = sender as StackLayout;

                if (mStackLayObject != null && mStackLayObject.BindingContext != null)
                {
                    ApplyCountAction(mStackLayObject, Defaults.EnmActionMode.CountsIncrease);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@":rBSSn0u8u"));
            }
        }

        /// <summary>
        /// Decrease the count on tap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStackDecreaseTapped(object sender, EventArgs e)
        {
            try
            {
                // Same as the increase tap: the stack itself carries the item, and a null sender
                // or context does nothing.
                StackLayout mStackLayObject = sender as StackLayout;

                if (mStackLayObject != null && mStackLayObject.BindingContext != null)
                {
                    ApplyCountAction(mStackLayObject, Defaults.EnmActionMode.CountsDecrease);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(""));
            }
        }

        /// <summary>
        /// Handle set as favourite
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFavouriteToggled(object sender, EventArgs e)
        {
            try
            {
                ImageButton mButton = sender as ImageButton;
                if (mButton != null && mButton.CommandParameter != null)
                {
                    // The item comes from the button's CommandParameter, not from a parent layout.
                    object mObj = mButton.CommandParameter;
                    Models.Azkaars mAzkaarSelected = mObj as Models.Azkaars;

                    if (mAzkaarSelected != null && mAzkaarSelected != null)
                    {
                        // IsFavourite is flipped between 0 and 1. Any non-zero value becomes 0.
                        mAzkaarSelected.IsFavourite = mAzkaarSelected.IsFavourite == 0 ? 1 : 0;
                        global::Data.MoreDatabase.GetInstance().UpdateAzkaar(mAzkaarSelected);


                        bool mIsResetNeeded = true;

                        // In favourites mode the favourites are queried again. If none are left,
                        // the source is switched back to AzkaarFromHadith and the matching radio
                        // button is checked while isBusy2 is raised. mIsResetNeeded becomes false
                        // so LoadItems below rebuilds the list.
                        if (IsFavouriteMode())
                        {
                            ObservableCollection<Models.Azkaars> objAzkaars = new ObservableCollection<Models.Azkaars>(global::Data.MoreDatabase.GetInstance().GetAzkaarsByCategory(Code.Defaults.Sql.AzkaarsFav));
                            if (objAzkaars == null || objAzkaars.Count == 0)
                            {
                                VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.DBField.AzkaarFromHadith, Defaults.ChoiceTitleKey.AzkaarFromHadith);
                                string mStrAzkaarFrom = VelraVan.Code.Utilities.GetSettings(VelraVan.Code.Defaults.DBField.AzkaarFromHadith, Defaults.ChoiceTitleKey.AzkaarFromHadith);
                                SelectRadioButton(filterRadioGroup, mStrAzkaarFrom);

                                mIsResetNeeded = false;
                            }
                        }

                        // IsFavouriteMode is read after the possible switch above, so the log
                        // records the mode that will be shown.
                        Actions.SAction(Defaults.Screen.Azkaar, Defaults.ActionType.Settings,
                                        mAzkaarSelected.HeaderAr, actionSubType: Defaults.ActionSubType.Favourite, item: BuildAzkaarText(mAzkaarSelected), value: IsFavouriteMode().ToString(), value1: mIsResetNeeded.ToString());


                        if (mIsResetNeeded && azkaarList != null && azkaarList.Count > 0)
                        {
                            // The displayed copy is matched by AzkaarId because it may be a
                            // different object from the CommandParameter. The new flag is copied
                            // to it and AppearingDone is cleared so its icon is redrawn.
                            Models.Azkaars mObjOriginal = azkaarList.FirstOrDefault(mAz => mAz.AzkaarId == mAzkaarSelected.AzkaarId);

                            if (mObjOriginal != null)
                            {
                                mObjOriginal.IsFavourite = mAzkaarSelected.IsFavourite;
                                mObjOriginal.AppearingDone = false;


                                // The same add-and-remove of a throwaway item as in RefreshList,
                                // used here to make the list show the changed favourite icon.
                                Models.Azkaars mObjTemp = new Models.Azkaars { AzkaarId = 999999 };

                                azkaarList.Add(mObjTemp);
                                azkaarList.Remove(mObjTemp);
                            }
                            else
                            {
                                // If the item is not in the displayed list, it cannot be patched
                                // in place, so a full LoadItems is done instead.
                                mIsResetNeeded = false;
                            }
                        }

                        if (!mIsResetNeeded)
                        {
                            LoadItems();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"399^eV_`N4QQ/5"));
            }
        }

        /// <summary>
        /// Returns if azkar is from favourite
        /// </summary>
        /// <returns></returns>
        internal static bool IsFavouriteMode()
        {
            try
            {
                // The setting defaults to AzkaarFromHadith, so favourites mode is true only when
                // AzkaarFromFavourite was stored. Any exception gives false.
                return (VelraVan.Code.Utilities.GetSettings(VelraVan.Code.Defaults.DBField.AzkaarFromHadith, Code.Defaults.ChoiceTitleKey.AzkaarFromHadith) == Code.Defaults.ChoiceTitleKey.AzkaarFromFavourite);
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Play Azkaar audio
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAudioPlayPauseClicked(object sender, EventArgs e)
        {
            try
            {
                ImageButton mButton = sender as ImageButton;
                if (mButton != null && mButton.CommandParameter != null)
                {
                    object mObj = mButton.CommandParameter;
                    Models.Azkaars mAzkaarSelected = mObj as Models.Azkaars;

                    if (mAzkaarSelected != null && mAzkaarSelected != null)
                    {
                        // The button's ClassId is passed to GetFileForTime to pick which of the
                        // item's audio files to use.
                        string mStrFilename = GetFileForTime(mAzkaarSelected.AzkaarId, mButton.ClassId, false);

                        // A file that is not empty and differs from screenTitle starts through
                        // Play. Otherwise the same file is toggled by the item's IsAudioPlaying: 0
                        // resumes and any other value pauses.
                        if (!string.IsNullOrEmpty(mStrFilename) && mStrFilename != screenTitle)
                        {
                            //play new audio
                            Play(mAzkaarSelected.AzkaarId, mStrFilename);

                            Actions.SAction(Defaults.Screen.Azkaar, Defaults.ActionType.Audio,
                                            actionSubType: Defaults.ActionSubType.Play, item: BuildAzkaarText(currentAzkaar), value: screenTitle, value1: selectedAzkaarId.ToString());
                        }
                        else
                        {
                            if (mAzkaarSelected.IsAudioPlaying == 0)
                            {
                                StartPlayback();
                                Actions.SAction(Defaults.Screen.Azkaar, Defaults.ActionType.Audio,
                                                actionSubType: Defaults.ActionSubType.Play, item: BuildAzkaarText(currentAzkaar), value: screenTitle, value1: selectedAzkaarId.ToString());
                            }
                            else
                            {
                                //pause the audio
                                PauseAudio(true);
                                Actions.SAction(Defaults.Screen.Azkaar, Defaults.ActionType.Audio,
                                             actionSubType: Defaults.ActionSubType.Pause, item: BuildAzkaarText(currentAzkaar), value: screenTitle, value1: selectedAzkaarId.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"?]C_fg;u;;h:cM|TD}"));
            }
        }

        #endregion

        #region Azkaar Media Player

        /// <summary>
        /// On Value Changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSliderValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                // The slider's own Value is used rather than the event arguments, with false as
                // the second argument to SeekToSliderValue.
                SeekToSliderValue(progressSlider.Value, false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"0E[]gnLCd2^<mR0g01cH8XYCsNDqAt<?"));
            }
        }

        /// <summary>
        /// Show the audio notification
        /// </summary>
        /// <param name="mBoolSetTitle"></param>
        internal void ShowAudioNotification(bool mBoolSetTitle)
        {
            try
            {
                // An empty title falls back to NotificationTitleAzkaar, and sortKey is kept equal
                // to the title sent to the notification.
                if (string.IsNullOrEmpty(currentTitle))
                {
                    currentTitle = Defaults.NotificationTitleAzkaar;
                }

                sortKey = currentTitle;

                string mStrAction1 = null;
                string mStrAction2 = canNavigate ? Utilities.GetResourceLng("", global::Localization.StringTable.GetString18()) : Utilities.GetResourceLng("", global::Localization.StringTable.GetString18());
                // When ShowAudioNotificationActions is off, the notification is shown with both
                // action labels null.
                if (!Defaults.ShowAudioNotificationActions)
                {
                    mStrAction2 = null;
                    mStrAction1 = null;
                }

                DependencyService.Get<Code.IFaces>().ShowNotification(false, sortKey, Utilities.GetNotificationMsg(), mStrAction2, mStrAction1, Defaults.Screen.Azkaar, Defaults.IntentActions.IntentActionAzkaarNotification);

                // The player's notification title is updated only when asked; PauseAudio and
                // OnAudioFinished both ask for it.
                if (mBoolSetTitle)
                {
                    GetAudioPlayer().SetNotificationTitle(sortKey);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"698HF{C{fLs[uF{csqH0"));
            }
        }

        /// <summary>
        /// Handles the end of the audio
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAudioFinished(object sender, EventArgs e)
        {
            try
            {
                // On finish the timer is stopped without restarting, the stopped state is shown,
                // canNavigate is cleared and the slider is moved to its maximum.
                SetProgressTimer(true);

                ShowStopped();

                canNavigate = false;

                ResetSlider();


                // AutoPlayNext sets audioMode to AutoPlayNextAuto and AutoPlayRepeat sets
                // AutoPlayRepeat, and both then call MoveToAdjacentAzkaar(false). Any other mode
                // does not move.
                if (autoPlayMode == Defaults.EnmAudio.AutoPlayNext)
                {
                    audioMode = Defaults.EnmAudio.AutoPlayNextAuto;
                    MoveToAdjacentAzkaar(false);
                }
                else if (autoPlayMode == Defaults.EnmAudio.AutoPlayRepeat)
                {
                    audioMode = Defaults.EnmAudio.AutoPlayRepeat;
                    MoveToAdjacentAzkaar(false);
                }


                // With AutoPlayStop, the auto-play button is animated with 70 and 7 as its
                // arguments.
                if (autoPlayMode == Defaults.EnmAudio.AutoPlayStop)
                {
                    Utilities.AnimateImageButtonAsync(autoPlayButton, 70, 7);
                }

                ShowAudioNotification(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"9I?0Aj?1g!?ID=Ea2SU@}"));
            }
        }

        /// <summary>
        /// Move the slider to the end
        /// </summary>
        private void ResetSlider()
        {
            try
            {
                // The slider is set between isPlaying true and false, the same bracket
                // OnProgressTick uses around its slider update.
                isPlaying = true;
                progressSlider.Value = progressSlider.Maximum;
                isPlaying = false;

                // The UI is updated with the second flag true, unlike the per-tick update in
                // OnProgressTick, which passes false for both.
                UpdateUiOnMainThread(false, true);
            }
            catch { }
        }

        /// <summary>
        /// Pause the audio
        /// </summary>
        /// <param name="mBoolNotify"></param>
        private void PauseAudio(bool mBoolNotify = true)
        {
            try
            {
                // The order is: pause the player, stop the timer, clear canNavigate, then show the
                // stopped state. The notification is refreshed only when mBoolNotify is true,
                // which is the default.
                GetAudioPlayer().Pause();

                SetProgressTimer(true);

                canNavigate = false;

                ShowStopped();

                if (mBoolNotify)
                {
                    ShowAudioNotification(true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(""));
            }
        }

        /// <summary>
        /// Stopping timer and restarting it if required
        /// </summary>
        /// <param name="mBoolKeepStop"></param>
        private void SetProgressTimer(bool mBoolKeepStop)
        {
            try
            {
                // isRepeatEnabled is cleared on every call, so a near-end flag from an earlier
                // track cannot end the next one on its first tick.
                isRepeatEnabled = false;

                // The timer is always stopped first. It is restarted only when mBoolKeepStop is
                // false.
                countdownTimer?.Stop();

                if (!mBoolKeepStop)
                {
                    // The timer is created once, with a one-second interval that calls
                    // OnProgressTick, and is then reused by later starts.
                    if (countdownTimer == null)
                    {
                        countdownTimer = new Code.StoppableTimer(TimeSpan.FromSeconds(1), OnProgressTick, false);
                        countdownTimer.Start();
                    }
                    else
                    {
                        countdownTimer.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"4<@ID^1Q,?Vuj|~K5@KV:WY`nuU}l]"));
            }
        }

        /// <summary>
        /// Refreshed by timer
        /// </summary>
        private void OnProgressTick()
        {
            try
            {
                // While the slider is disabled and the player reports a positive duration, the
                // slider's maximum and enabled state are taken from the player. Once it is enabled
                // this no longer runs.
                if (progressSlider.IsEnabled == false && GetAudioPlayer().Duration > 0)
                {
                    progressSlider.Maximum = GetAudioPlayer().Duration;
                    progressSlider.IsEnabled = GetAudioPlayer().CanSeek;
                }


                // A jump of more than 10 since the last tick, with no seek started, is added to
                // playCount. For example, with currentIndex 20 and a position of 35, playCount
                // grows by 15.
                if (!hasSeekStarted && GetAudioPlayer().CurrentPosition > currentIndex + 10)
                {
                    playCount = GetAudioPlayer().CurrentPosition - currentIndex + playCount;
                }

                // The position is stored for the next tick's comparison. hasSeekStarted is cleared
                // after one tick, so only the tick right after a seek skips the jump check.
                currentIndex = GetAudioPlayer().CurrentPosition;

                if (hasSeekStarted)
                {
                    hasSeekStarted = false;
                }

                isPlaying = true;
                progressSlider.Value = GetElapsedPosition();
                isPlaying = false;

                UpdateUiOnMainThread(false, false);

                // Playback ends when the elapsed position reaches Duration, or on the tick after
                // one that was within 1 of it. For example, with Duration 60, an elapsed 59 sets
                // isRepeatEnabled, and the next tick finishes even if elapsed is still 59.
                if ((GetAudioPlayer().Duration > 0 && GetElapsedPosition() >= GetAudioPlayer().Duration) || isRepeatEnabled)
                {
                    isRepeatEnabled = false;
                    // OnAudioFinished stops this timer through SetProgressTimer(true), so no
                    // further ticks follow.
                    OnAudioFinished(null, null);
                }
                else if (GetAudioPlayer().Duration > 0 && GetElapsedPosition() + 1 >= GetAudioPlayer().Duration)
                {
                    isRepeatEnabled = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(@"8HyZ}nPpRDK[12WQ[6Z}{YjW7o"));
            }
        }

        #endregion
    }
}
