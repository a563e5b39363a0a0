// Stand-in for the DevExpress XtraBars tab pane (commercial, not served here): a Windows Forms
// TabControl whose pages can be hidden, with only the members this project calls.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    /// <summary>
    /// Here the pane is a plain TabControl, so hiding a page removes it from TabPages; the
    /// DevExpress TabPane is not a TabControl.
    /// </summary>
    public class TabPane : TabControl, ISupportInitialize
    {
        public TabPane()
        {
            this.Pages = new TabPanePageCollection(this);
        }

        /// <summary>
        /// Every page in order, hidden ones included; only the visible ones are tabs.
        /// </summary>
        public TabPanePageCollection Pages { get; }

        public Size RegularSize { get; set; }

        public NavigationPageBase SelectedPage
        {
            get { return this.SelectedTab as NavigationPageBase; }
            set { this.SelectedTab = value; }
        }

        public int SelectedPageIndex
        {
            get { return this.Pages.IndexOf(this.SelectedPage); }
            set { this.SelectedPage = this.Pages[value]; }
        }

        internal void ShowVisiblePages()
        {
            int s32_tab = 0;
            foreach (NavigationPageBase page in this.Pages)
            {
                if (!page.PageVisible)
                    this.TabPages.Remove(page);
                else if (!this.TabPages.Contains(page))
                    this.TabPages.Insert(s32_tab++, page);
                else
                    s32_tab++;
            }
        }

        /// <summary>
        /// Both do nothing in this stub, whereas DevExpress controls use them to hold off updates
        /// until initialization ends.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TabPanePageCollection : Collection<NavigationPageBase>
    {
        private readonly TabPane tp_owner;

        internal TabPanePageCollection(TabPane owner)
        {
            this.tp_owner = owner;
        }

        public void AddRange(NavigationPageBase[] pages)
        {
            foreach (NavigationPageBase page in pages)
                this.Add(page);
        }

        protected override void InsertItem(int index, NavigationPageBase page)
        {
            base.InsertItem(index, page);
            page.Owner = this.tp_owner;
            this.tp_owner.ShowVisiblePages();
        }
    }

    public class NavigationPageBase : TabPage
    {
        private bool flg_visible = true;

        internal TabPane Owner { get; set; }

        public string Caption
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public bool PageVisible
        {
            get { return this.flg_visible; }
            set
            {
                this.flg_visible = value;
                this.Owner?.ShowVisiblePages();
            }
        }
    }

    public class TabNavigationPage : NavigationPageBase
    {
    }
}
