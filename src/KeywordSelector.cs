/*
 * Keeps two keyword ListViews, available and selected, in step with two string lists. Setting
 * either property rebuilds its view and removes those keywords from the other view, so the
 * property set last decides where a shared keyword ends up. The arrow buttons and drag-and-drop
 * all go through KeywordsExchangeItems, which moves the selected rows, refuses any that the target
 * already holds, and then rereads both views into the lists. The selection handlers enable only
 * the arrow for the list that has a selection. Resizing splits the width between the two panels
 * and centres the buttons vertically between them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.Tasks.ItrmGallery
{
    public partial class KeywordSelector : UserControl
    {
        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because it creates the buttons that receive the image
        /// list below.
        /// </summary>
        public KeywordSelector()
        {
            InitializeComponent();

            _keywordsAvailableList = new List<string>();
            _keywordsSelectedList = new List<string>();

            _buttonImages = new ImageList();

            ITRMHelper itrmHelper = new ITRMHelper();
            _buttonImages.Images.Add(itrmHelper.GetArrowRightAdd());
            _buttonImages.Images.Add(itrmHelper.GetArrowLeftRemove());
            // Index 0 is the first image added and index 1 the second, so changing the order of
            // the Add calls changes which arrow each button shows.
            uiSelectButton.ImageList = _buttonImages;
            uiSelectButton.ImageIndex = 0;
            uiDeselectButton.ImageList = _buttonImages;
            uiDeselectButton.ImageIndex = 1;
        }
        #endregion

        #region Constants
        /// <summary>
        /// Gap in pixels that is subtracted from each half of the width and separates the two
        /// panels.
        /// </summary>
        private const int LISTVIEW_BUFFER = 17;
        private const int BUTTON_X_BUFFER = 6;
        private const int BUTTON_Y_BUFFER = 13;
        #endregion

        #region Class Variables
        /// <summary>
        /// SaveKeywordSelection replaces these lists with new instances, so a reference obtained
        /// from a getter before a move no longer reflects the views afterwards.
        /// </summary>
        private List<string> _keywordsAvailableList;
        private List<string> _keywordsSelectedList;
        private ImageList _buttonImages;
        /// <summary>
        /// The view whose row is being dragged, set by its ItemDrag until the drag ends, so a drop
        /// moves rows only when they come from the other view.
        /// </summary>
        private ListView _dragSourceListView;
        #endregion

        #region Properties

        public List<string> KeywordsAvailableList
        {
            get { return _keywordsAvailableList; }
            // The caller's list is kept by reference and is not copied. A null value makes the
            // rebuild throw in its foreach.
            set
            {
                _keywordsAvailableList = value;
                RestoreKeywordsAvailable();
            }
        }

        public List<string> KeywordsSelectedList
        {
            get {return _keywordsSelectedList;}
            set
            {
                _keywordsSelectedList = value;
                RestoreKeywordsSelected();
            }
        }

        #endregion

        #region Events

        private void KeywordSelector_Resize(object sender, EventArgs e)
        {
            ResizeKeywordSelectorControls();
        }

        private void uiKeywordsAvailableListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the arrow whose source has a selection is enabled, and the opposite arrow is
            // always turned off.
            if (uiKeywordsAvailableListView.SelectedItems.Count > 0)
            {
                uiSelectButton.Enabled = true;
            }
            else
            {
                uiSelectButton.Enabled = false;
            }
            uiDeselectButton.Enabled = false;
        }
        
        private void uiKeywordsSelectedListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (uiKeywordsSelectedListView.SelectedItems.Count > 0)
            {
                uiDeselectButton.Enabled = true;
            }
            else
            {
                uiDeselectButton.Enabled = false;
            }
            uiSelectButton.Enabled = false;
        }

        private void uiKeywordsAvailableListView_SizeChanged(object sender, EventArgs e)
        {
            // Sizes the single headerless column to the view width less a fixed margin, so the
            // rows fill the view.
            uiKeywordsAvailableListView.Columns[0].Width = uiKeywordsAvailableListView.Width - 20;
        }

        private void uiSelectButton_Click(object sender, EventArgs e)
        {
            KeywordsExchangeItems(uiKeywordsAvailableListView, uiKeywordsSelectedListView);
        }

        private void uiKeywordsSelectedListView_SizeChanged(object sender, EventArgs e)
        {
            uiKeywordsSelectedListView.Columns[0].Width = uiKeywordsSelectedListView.Width - 5;
        }

        private void uiDeselectButton_Click(object sender, EventArgs e)
        {
            KeywordsExchangeItems(uiKeywordsSelectedListView, uiKeywordsAvailableListView);
        }

        /// <summary>
        /// The drag data is not read. A drop of a drag that started in the selected view moves
        /// whatever is currently selected there.
        /// </summary>
        private void uiKeywordsAvailableListView_DragDrop(object sender, DragEventArgs e)
        {
            if (_dragSourceListView == uiKeywordsSelectedListView)
            {
                KeywordsExchangeItems(uiKeywordsSelectedListView, uiKeywordsAvailableListView);
            }
        }

        private void uiKeywordsAvailableListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Get the item text.
            string itemData = e.Item.ToString();

            // Start the drag-and-drop operation allowing copy or move.
            _dragSourceListView = uiKeywordsAvailableListView;
            this.DoDragDrop(itemData, DragDropEffects.Copy | DragDropEffects.Move);
            _dragSourceListView = null;
        }

        /// <summary>
        /// Any text payload is accepted with the Copy effect. The actual move happens in the
        /// DragDrop handler.
        /// </summary>
        private void uiKeywordsAvailableListView_DragEnter(object sender, DragEventArgs e)
        {
            // If the data from the drag source is text...
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // ... allow a copy (not a move.)
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                // Otherwise, ignore it.
                e.Effect = DragDropEffects.None;
            }
        }

        private void uiKeywordsSelectedListView_DragDrop(object sender, DragEventArgs e)
        {
            if (_dragSourceListView == uiKeywordsAvailableListView)
            {
                KeywordsExchangeItems(uiKeywordsAvailableListView, uiKeywordsSelectedListView);
            }
        }

        private void uiKeywordsSelectedListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Get the item text.
            string itemData = e.Item.ToString();

            // Start the drag-and-drop operation allowing copy or move.
            _dragSourceListView = uiKeywordsSelectedListView;
            this.DoDragDrop(itemData, DragDropEffects.Copy | DragDropEffects.Move);
            _dragSourceListView = null;
        }

        private void uiKeywordsSelectedListView_DragEnter(object sender, DragEventArgs e)
        {
            // If the data from the drag source is text...
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // ... allow a copy (not a move.)
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                // Otherwise, ignore it.
                e.Effect = DragDropEffects.None;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Example with a 263 by 128 client area and 24-pixel buttons: each panel is 263/2-17 = 114
        /// wide and the right panel starts at (131, 13). buttonBuffer is 48+13 = 61 and yloc is
        /// 64-30 = 34, which puts Select at (120, 34) and Deselect at (120, 71).
        /// </summary>
        private void ResizeKeywordSelectorControls()
        {
            //  Skip the layout while the child controls are not yet created
            //  
            if (uiKeywordsAvailableLabel == null)
            {
                return;
            }
            Rectangle currentFormRectangle = this.ClientRectangle;
            int fontHeight = this.Font.Height;

            int widthOfLeftPanel = (currentFormRectangle.Width / 2) - LISTVIEW_BUFFER;

            uiLeftPanel.Width = widthOfLeftPanel;
            uiRightPanel.Width = widthOfLeftPanel;

            uiRightPanel.Location = new Point(uiLeftPanel.Width + LISTVIEW_BUFFER, BUTTON_Y_BUFFER);

            int buttonBuffer = ((uiSelectButton.Height * 2) + BUTTON_Y_BUFFER);
            int yloc = (currentFormRectangle.Height / 2) - (buttonBuffer / 2);
            uiSelectButton.Location = new Point(uiLeftPanel.Width + BUTTON_X_BUFFER, yloc);
            uiDeselectButton.Location = new Point(uiLeftPanel.Width + BUTTON_X_BUFFER, yloc + uiSelectButton.Height + BUTTON_Y_BUFFER);
        }

        /// <summary>
        /// Clears and refills the available view from the list. Each keyword is removed by key from
        /// the selected view, and duplicate strings in the list produce duplicate rows.
        /// </summary>
        private void RestoreKeywordsAvailable()
        {
            uiKeywordsAvailableListView.Items.Clear();
            foreach (string keyword in _keywordsAvailableList)
            {
                ListViewItem keywordListViewItem = new ListViewItem();
                keywordListViewItem.Name = keyword;
                keywordListViewItem.Text = keyword;
                uiKeywordsAvailableListView.Items.Add(keywordListViewItem);
                uiKeywordsSelectedListView.Items.RemoveByKey(keywordListViewItem.Name);
            }
        }
        /// <summary>
        /// Mirrors RestoreKeywordsAvailable. Keywords removed here from the available view stay in
        /// _keywordsAvailableList until the next SaveKeywordSelection.
        /// </summary>
        private void RestoreKeywordsSelected()
        {
            uiKeywordsSelectedListView.Items.Clear();
            foreach (string keyword in _keywordsSelectedList)
            {
                ListViewItem keywordListViewItem = new ListViewItem();
                keywordListViewItem.Name = keyword;
                keywordListViewItem.Text = keyword;
                uiKeywordsSelectedListView.Items.Add(keywordListViewItem);
                uiKeywordsAvailableListView.Items.RemoveByKey(keywordListViewItem.Name);
            }
        }

        private void SaveKeywordSelection()
        {
            // The rebuilt lists follow the views' ascending sort order, not the order the caller
            // supplied.
            _keywordsAvailableList = GetListViewItemsTextAsStringList(uiKeywordsAvailableListView);
            _keywordsSelectedList = GetListViewItemsTextAsStringList(uiKeywordsSelectedListView);
        }

        /// <summary>
        /// Copies each row's Text in display order into a new list. An empty view yields an empty
        /// list.
        /// </summary>
        private List<string> GetListViewItemsTextAsStringList(ListView listView)
        {
            List<string> itemsList = new List<string>();

            //Add all items in ListView to itemsList
            for (int item = 0; item < listView.Items.Count; item++)
            {
                itemsList.Add(listView.Items[item].Text);
            }
            return itemsList;
        }

        private void KeywordsExchangeItems(ListView fromListView, ListView toListView)
        {
            //  Move the selected items from one list to the other
            //  Only move them if they are not already in the list, duplicates
            //  are not allowed
            //
            foreach (ListViewItem item in fromListView.SelectedItems)
            {
                // A keyword whose key is already in the target is skipped. It stays in the source,
                // and its selection is cleared below.
                if (!toListView.Items.ContainsKey(item.Name))
                {
                    // A new item is built because a ListViewItem can belong to only one ListView
                    // at a time.
                    ListViewItem keywordListViewItem = new ListViewItem();
                    keywordListViewItem.Name = item.Name;
                    keywordListViewItem.Text = item.Text;
                    toListView.Items.Add(keywordListViewItem);
                    // RemoveByKey removes the first source row with this name.
                    fromListView.Items.RemoveByKey(keywordListViewItem.Name);
                }
            }

            //  Disable the buttons
            //
            uiDeselectButton.Enabled = false;
            uiSelectButton.Enabled = false;
            fromListView.SelectedItems.Clear();
            toListView.SelectedItems.Clear();
            // Focus moves to the view that received the keywords.
            toListView.Focus();

            // Runs after all moves so that both lists reflect the final contents of the views.
            SaveKeywordSelection();
        }

        #endregion
    }
}
