/*
 * Shows a list of choices grouped by category key, where at most one choice per category is marked
 * selected, and keeps the list view's height fitted to its measured content. InitializeLvChoice
 * groups the incoming choices, binds them to lvChoice, and resets the height bookkeeping. As cells
 * appear, handlers hide invisible rows, build header text and apply the item margin. Size-change
 * handlers add up each view's height into ListViewHeight and post a height update to the main
 * thread. Tapping a choice selects it within its category and then raises ItemTappedChoice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoicesGroup : ContentView
    {
        /// <summary>
        /// Raised after a tap has changed the selection, with the original ItemTappedEventArgs
        /// passed through.
        /// </summary>
        public event ItemTappedChoiceHandler ItemTappedChoice;

        /// <summary>
        /// Margins are read only once, when the first choice cell appears, so they must be set
        /// before the list is shown.
        /// </summary>
        public double MarginItemTop
        {
            get { return this.marginItemTop; }
            set { this.marginItemTop = value; }
        }

        public double MarginItemBottom
        {
            get { return this.marginItemBottom; }
            set { this.marginItemBottom = value; }
        }

        /// <summary>
        /// Running total of measured row heights, starting at -1; the list view is sized to this
        /// value plus 15.
        /// </summary>
        public double ListViewHeight
        {
            get { return this.listViewHeight; }
            set { this.listViewHeight = value; }
        }

        public double MarginItemLeft { get => marginItemLeft; set => marginItemLeft = value; }
        public double MarginItemRight { get => marginItemRight; set => marginItemRight = value; }
        /// <summary>
        /// When true, tapping the already selected choice raises ItemTappedChoice again instead of
        /// being ignored.
        /// </summary>
        public bool EnableSelfTap { get => enableSelfTap; set => enableSelfTap = value; }
        /// <summary>
        /// When true, a category description in the header is indented by four spaces on its new
        /// line.
        /// </summary>
        public bool PadCategoryDescription { get => padCategoryDescription; set => padCategoryDescription = value; }

        #region Variables

        /// <summary>
        /// Groups in the order their category key first appears in the items given to
        /// InitializeLvChoice; replaced on each call.
        /// </summary>
        private ObservableCollection<Grouping<string, Choices>> theList = new ObservableCollection<Grouping<string, Choices>>();

        /// <summary>
        /// A top of -999 marks the item margin as not yet built; SetMargin replaces it with the
        /// four margin properties.
        /// </summary>
        private Thickness itemMargin = new Thickness(-999);
        private double marginItemTop;
        private double marginItemBottom;
        private double marginItemLeft;
        private double marginItemRight;
        private double listViewHeight = -1;
        private bool enableSelfTap;

        private bool padCategoryDescription = true;

        /// <summary>
        /// Last height added per view, so a view that resizes replaces its earlier share instead of
        /// adding it again.
        /// </summary>
        private Dictionary<View, double> heightContributions = new Dictionary<View, double>();

        #endregion

        public ChoicesGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selects the choice whose category and title keys both match, and clears every other
        /// choice in that category, leaving other categories unchanged. With a null item and a
        /// non-empty list, reading its keys throws and the catch logs the error.
        /// </summary>
        public void SetSelected(Choices item)
        {
            try
            {
                if (theList != null)
                {
                    foreach (Grouping<string, Choices> lstGroups in theList)
                    {
                        foreach (Choices choices in lstGroups)
                        {
                            if (choices.CategoryKey == item.CategoryKey && choices.TitleKey == item.TitleKey)
                            {
                                choices.IsSelected = true;
                            }
                            else if (choices.CategoryKey == item.CategoryKey)
                            {
                                choices.IsSelected = false;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(VelraVan.Code.Utilities.GetException(exc), VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
        }

        /// <summary>
        /// Updates each choice's bullet image to match its IsSelected flag, for use after selection
        /// changes made elsewhere.
        /// </summary>
        public void RefreshBullets()
        {
            try
            {
                if (theList != null)
                {
                    foreach (Grouping<string, Choices> lstGroups in theList)
                    {
                        foreach (Choices choices in lstGroups)
                        {
                            choices.SetBulletImage(choices.IsSelected);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(VelraVan.Code.Utilities.GetException(exc), VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
        }

        /// <summary>
        /// Returns the first selected choice in the given category, searching groups in order, or
        /// null when none is selected or an exception is logged.
        /// </summary>
        public Choices GetSelected(string categoryKey)
        {
            try
            {
                if (theList != null)
                {
                    foreach (Grouping<string, Choices> lstGroups in theList)
                    {
                        foreach (Choices choices in lstGroups)
                        {
                            if (choices.CategoryKey == categoryKey && choices.IsSelected)
                            {
                                return choices;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(VelraVan.Code.Utilities.GetException(exc), VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
            return null;
        }

        /// <summary>
        /// Builds the item margin only while the -999 marker is still present, so later changes to
        /// the margin properties are not picked up.
        /// </summary>
        private void SetMargin()
        {
            try
            {
                if (this.itemMargin.Top == -999)
                {
                    this.itemMargin = new Thickness(marginItemLeft, marginItemTop, marginItemRight, marginItemBottom);
                }
            }
            catch { }
        }

        #region Event Handlers for lvChoice

        /// <summary>
        /// Runs for each choice row as it appears. A choice with IsVisible false has its view
        /// hidden and given a height of 0, so it adds nothing to the measured height.
        /// </summary>
        private void ViewCell_Appearing(object sender, EventArgs e)
        {
            try
            {
                ViewCell viewCell = sender as ViewCell;

                if (viewCell != null && viewCell.BindingContext != null)
                {
                    Choices choices = viewCell.BindingContext as Choices;
                    if (choices != null)
                    {
                        if (choices != null && !choices.IsVisible)
                        {
                            if (viewCell.View != null)
                            {
                                viewCell.View.IsVisible = false;
                                viewCell.View.HeightRequest = 0;
                            }
                        }
                    }

                    // The description label is shown only when its text has at least one
                    // non-whitespace character.
                    Label label = viewCell.FindByName("lblChoiceDescription") as Label;
                    if (label != null)
                    {
                        if (label != null)
                        {
                            if (label.Text != null && label.Text.Trim().Length > 0)
                            {
                                label.IsVisible = true;
                            }
                            else
                            {
                                label.IsVisible = false;
                            }
                        }
                    }

                    this.SetMargin();

                    Grid grid = viewCell.FindByName("mainGrid") as Grid;
                    if (grid != null)
                    {
                        // Assigning only when the margin differs avoids a layout pass for cells
                        // that already have it.
                        if (grid != null && grid.Margin != this.itemMargin)
                        {
                            grid.Margin = this.itemMargin;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(VelraVan.Code.Utilities.GetException(exc), VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
        }

        /// <summary>
        /// Builds the header from the group's first choice. For example, with the bullet on,
        /// display "Size" and description "Pick one", the text becomes "• Size", a new line, four
        /// spaces, then "Pick one".
        /// </summary>
        private void ViewCellHeader_Appearing(object sender, EventArgs e)
        {
            try
            {
                ViewCell viewCell = sender as ViewCell;
                if (viewCell != null && viewCell.BindingContext != null)
                {
                    Label label = viewCell.FindByName("lblHeaderCategory") as Label;
                    if (label != null)
                    {
                        // If the binding context is not an ObservableCollection of Choices, the
                        // header label is left unchanged.
                        ObservableCollection<Choices> choices = viewCell.BindingContext as ObservableCollection<Choices>;
                        if (choices != null)
                        {
                            if (choices != null)
                            {
                                if (choices.Count > 0)
                                {
                                    label.Margin = choices[0].CategoryMargin;

                                    if (choices[0].CategoryShowBullet)
                                    {
                                        label.Text = "• ";
                                    }
                                    else
                                    {
                                        label.Text = string.Empty;
                                    }

                                    label.Text += choices[0].CategoryDisplay ?? string.Empty;

                                    if (choices[0].CategoryDescription != null && choices[0].CategoryDescription.Trim().Length > 0)
                                    {
                                        if (this.padCategoryDescription)
                                        {
                                            label.Text += Environment.NewLine + "    " + choices[0].CategoryDescription;
                                        }
                                        else
                                        {
                                            label.Text += Environment.NewLine + choices[0].CategoryDescription;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(VelraVan.Code.Utilities.GetException(exc), VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
        }

        /// <summary>
        /// Grouping uses CategoryKey, so every choice with the same key falls under one header.
        /// Height tracking is reset before binding so stale heights from the previous items are not
        /// counted.
        /// </summary>
        public void InitializeLvChoice(List<Choices> items)
        {
            try
            {
                List<Grouping<string, Choices>> lstGroup = items.GroupBy(c => c.CategoryKey).Select(c => new Grouping<string, Choices>(c.Key.ToString(), c)).ToList();
                this.theList = new ObservableCollection<Grouping<string, Choices>>(lstGroup);

                this.ListViewHeight = -1;
                this.heightContributions.Clear();

                this.lvChoice.ItemsSource = this.theList;
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(VelraVan.Code.Utilities.GetException(exc), VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
        }

        /// <summary>
        /// Ignores taps on anything that is not a Choices item.
        /// </summary>
        private void lvChoice_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                Choices item = e.Item as Choices;
                if (item == null)
                {
                    return;
                }

                Choices selected = this.GetSelected(item.CategoryKey);
                // Passes when the category has no selection, when a different title is tapped, or
                // when EnableSelfTap is on and the same title is tapped again. Only the last case
                // ignores letter case, so "A" selected and "a" tapped already counts as a
                // different title.
                if ((selected == null || (selected != null && selected.TitleKey != item.TitleKey) || (selected != null && this.EnableSelfTap && selected.TitleKey.ToLower() == item.TitleKey.ToLower())))
                {
                    // fire this event so that the subscriber can do their processing.
                    this.SetSelected(item);

                    if (this.ItemTappedChoice != null)
                    {
                        this.ItemTappedChoice(this, e);
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(VelraVan.Code.Utilities.GetException(exc), VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
        }

        #endregion

        #region ListViewHeight
        /// <summary>
        /// Attached to row views; Grid, StackLayout and Label senders are counted, and other
        /// senders are skipped, though the height update is still posted.
        /// </summary>
        private void Grid_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                Grid parent = sender as Grid;
                if (parent != null)
                {
                    this.AddHeight(parent);
                }
                else
                {
                    StackLayout parent2 = sender as StackLayout;
                    if (parent2 != null)
                    {
                        this.AddHeight(parent2);
                    }
                    else
                    {
                        Label parent3 = sender as Label;
                        if (parent3 != null)
                        {
                            this.AddHeight(parent3);
                        }
                    }
                }
                // The height update is posted to the main thread because it changes the list
                // view's layout.
                Device.BeginInvokeOnMainThread(this.UpdateLvChoices);
            }
            catch { }
        }

        private void UpdateLvChoices()
        {
            try
            {
                // Adds 15 to the running total. For example, two rows of 40 with top and bottom
                // margins of 5 give -1 + 50 + 50 = 99, so the height request is 114.
                this.lvChoice.HeightRequest = this.ListViewHeight + 15;
            }
            catch { }
        }

        /// <summary>
        /// Counts the view's height plus its top and bottom margins. If the view grows from 30 to
        /// 45, the total first gains 30, then loses 30 and gains 45, ending 45 higher than before.
        /// </summary>
        private void AddHeight(View view)
        {
            double height = view.Height + view.Margin.Top + view.Margin.Bottom;
            double previous;
            if (this.heightContributions.TryGetValue(view, out previous))
            {
                this.ListViewHeight = this.ListViewHeight - previous;
            }
            this.heightContributions[view] = height;
            this.ListViewHeight = this.ListViewHeight + height;
        }

        #endregion

        /// <summary>
        /// Signature for ItemTappedChoice, with the ChoicesGroup as sender.
        /// </summary>
        public delegate void ItemTappedChoiceHandler(object sender, ItemTappedEventArgs e);
    }
}
