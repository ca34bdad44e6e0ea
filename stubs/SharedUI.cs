/*
 * Stand-in for the host program's shared UI library (GARRETRA.SharedUI): a wizard form with Back,
 * Next, Save, Finish, Cancel and Help buttons that shows one page at a time, the page base class
 * and the image push button. Only what ITRM Gallery uses is here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.SharedUI
{
    public class PageStateChangedEventArgs : EventArgs
    {
    }

    /// <summary>One page of a Wizard2.</summary>
    public class Page : UserControl
    {
        public event EventHandler<PageStateChangedEventArgs> StateChanged;

        public string PageDescription { get; set; }

        /// <summary>Called each time the wizard is about to show the page.</summary>
        public virtual void BeforeDisplay()
        {
        }

        public void FireStateChanged(object sender, PageStateChangedEventArgs e)
        {
            StateChanged?.Invoke(sender, e ?? new PageStateChangedEventArgs());
        }
    }

    /// <summary>A wizard dialog that shows its pages one at a time.</summary>
    public class Wizard2 : Form
    {
        readonly List<Page> _pages = new List<Page>();
        int _activePageIndex = -1;
        readonly Panel _pageArea = new Panel();
        readonly Label _descriptionLabel = new Label();
        readonly Button _backButton = new Button();

        public Wizard2()
        {
            ButtonNext = new Button();
            ButtonSave = new Button();
            ButtonFinish = new Button();
            HelpTextBox = new TextBox();
            Button cancelButton = new Button();
            Button helpButton = new Button();

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.Height = 36;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Padding = new Padding(4);
            AddButton(buttonPanel, helpButton, "Help", delegate { OnHelp(); });
            AddButton(buttonPanel, cancelButton, "Cancel", delegate { DialogResult = DialogResult.Cancel; });
            AddButton(buttonPanel, ButtonFinish, "Finish", delegate { OnFinish(); });
            AddButton(buttonPanel, ButtonSave, "Save", delegate { OnSave(); });
            AddButton(buttonPanel, ButtonNext, "Next >", delegate { OnNext(); });
            AddButton(buttonPanel, _backButton, "< Back", delegate { OnBack(); });
            ButtonSave.Visible = false;
            ButtonFinish.Enabled = false;

            HelpTextBox.Dock = DockStyle.Bottom;
            HelpTextBox.Multiline = true;
            HelpTextBox.Height = 40;
            HelpTextBox.ReadOnly = true;

            _descriptionLabel.Dock = DockStyle.Top;
            _descriptionLabel.Height = 30;
            _descriptionLabel.Padding = new Padding(8, 8, 8, 0);
            _descriptionLabel.Font = new Font(Font, FontStyle.Bold);
            _pageArea.Dock = DockStyle.Fill;

            Controls.Add(_pageArea);
            Controls.Add(_descriptionLabel);
            Controls.Add(HelpTextBox);
            Controls.Add(buttonPanel);
        }

        void AddButton(Control panel, Button button, string text, EventHandler click)
        {
            button.Text = text;
            button.Width = 85;
            button.Click += click;
            panel.Controls.Add(button);
        }

        public bool UseSaveButton
        {
            get { return ButtonSave.Visible; }
            set { ButtonSave.Visible = value; }
        }

        public Button ButtonNext { get; private set; }
        public Button ButtonSave { get; private set; }
        public Button ButtonFinish { get; private set; }
        public TextBox HelpTextBox { get; private set; }

        public void AddPage(Page page)
        {
            page.Dock = DockStyle.Fill;
            _pages.Add(page);
            _pageArea.Controls.Add(page);
        }

        /// <summary>
        /// Setting it shows that page: it is made Visible first, then its BeforeDisplay runs; the
        /// other pages are hidden.
        /// </summary>
        public int ActivePageIndex
        {
            get { return _activePageIndex; }
            set
            {
                _activePageIndex = value;
                for (int i = 0; i < _pages.Count; i++)
                {
                    if (i != value)
                    {
                        _pages[i].Visible = false;
                    }
                }
                Page page = _pages[value];
                page.Visible = true;
                page.BeforeDisplay();
                _descriptionLabel.Text = page.PageDescription;
                _backButton.Enabled = value > 0;
            }
        }

        protected virtual void OnNext()
        {
            if (_activePageIndex < _pages.Count - 1)
            {
                ActivePageIndex = _activePageIndex + 1;
            }
        }

        protected virtual void OnBack()
        {
            if (_activePageIndex > 0)
            {
                ActivePageIndex = _activePageIndex - 1;
            }
        }

        protected virtual void OnSave()
        {
            DialogResult = DialogResult.OK;
        }

        protected virtual void OnFinish()
        {
            DialogResult = DialogResult.OK;
        }

        protected virtual void OnHelp()
        {
        }
    }
}

namespace GARRETRA.SharedUI.Controls
{
    /// <summary>A push button that shows an image.</summary>
    public class GARRETRAImagePushButton : Button
    {
        public bool ThemesEnabled { get; set; }
    }
}
