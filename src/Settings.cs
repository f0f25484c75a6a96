/*
 * Lets the user view and edit a service address, then connects to that service over Hessian and
 * loads its news text and its concept list. formconnection builds a method caller from the address
 * box, calls the remote news and concept methods through reflection handles, strips markup from
 * the news, and turns the concept strings into sorted list rows with a matching flag in mask.
 * evn_close handles both Back and the form's Closed event, running the connection when needed. The
 * public fields carry the caller, the rows and the flags out of the form.
 */
namespace xl_cabig_mobile
{
    using hessiancsharp.client;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Configuration;
    using System.Drawing;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class Settings : Form
    {
        public string url = "http://203.0.113.10/servlet/caBIG_dotNET.Service/";
        public string defurl = "http://203.0.113.10/servlet/caBIG_dotNET.Service/";
        public string indexurl = "http://cagrid-registry.nci.nih.gov:8080/ogsa/services/base/index/ IndexService";
        private MethodInfo m_get_allconcepts;
        private MethodInfo m_news;
        private CheckBox chk_modify;
        public CHessianProxyFactory factory;
        private IContainer components;
        public bool connected;
        public bool changedQ;
        private bool closedQ;
        private TextBox box_news;
        private TextBox txt_cabigurl;
        private TextBox txt_indexurl;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MainMenu mainMenu1;
        private Label txt_addr;
        private Label label1;
        private Label txt_news;
        private MenuItem menuItem3;
        public CHessianMethodCaller MethodCaller;
        public string news;
        public ArrayList mask = new ArrayList();
        public ArrayList rows = new ArrayList();

        /// <summary>
        /// Fills the address boxes from the fields; changedQ stays false until a close attempts a
        /// reconnection.
        /// </summary>
        public Settings()
        {
            this.InitializeComponent();
            // The program's config file (appSettings key "url") may point both addresses elsewhere.
            this.defurl = this.url = ConfigurationManager.AppSettings["url"] ?? this.url;
            this.txt_indexurl.Text = this.indexurl;
            this.txt_cabigurl.Text = this.url;
            this.changedQ = false;
        }

        /// <summary>
        /// Wired to the check box's state change, so the address box is editable only while the box
        /// is checked.
        /// </summary>
        private void evn_checked(object sender, EventArgs e)
        {
            if (this.chk_modify.Checked)
            {
                this.txt_cabigurl.ReadOnly = false;
            }
            else
            {
                this.txt_cabigurl.ReadOnly = true;
            }
        }

        private void evn_close(object sender, EventArgs e)
        {
            // Reconnects when the address differs from the default or no connection is flagged.
            // Otherwise the form just closes. Back's own Close fires Closed, which finds closedQ set
            // and has nothing left to do.
            if (this.closedQ)
            {
                this.closedQ = false;
                return;
            }
            if (!this.txt_cabigurl.Text.Equals(this.defurl) || !this.connected)
            {
                // changedQ is raised before connecting, so it stays true even when the connection
                // attempt throws.
                this.changedQ = true;
                try
                {
                    this.formconnection();
                    // closedQ is set only when Back started this pass, so the Closed event raised
                    // by Close returns at once; a pass started by Closed leaves it false.
                    this.closedQ = sender == this.menuItem2;
                    this.Close();
                }
                catch (Exception)
                {
                    // The form is not closed on failure, so after Back the user can correct the
                    // address and try again.
                    this.connected = false;
                    MessageBox.Show("Error: Connectivity could not be established with the caBIG dotNET server. Please reconfigure the MOBILE client.");
                }
            }
            else
            {
                this.closedQ = sender == this.menuItem2;
                this.Close();
            }
        }

        /// <summary>
        /// Any exception from building the Uri or from either remote call is not caught here and
        /// reaches evn_close.
        /// </summary>
        public void formconnection()
        {
            this.factory = new CHessianProxyFactory();
            // The address comes from the text box rather than the url field, so an edited address
            // takes effect here.
            this.MethodCaller = new CHessianMethodCaller(this.factory, new Uri(this.txt_cabigurl.Text));
            this.m_news = typeof(caBIG_dotNET.Service).GetMethod("news");
            this.m_get_allconcepts = typeof(caBIG_dotNET.Service).GetMethod("get_AllConceptsAvailable");
            string newsText = (string) this.MethodCaller.DoHessianMethodCall(new object[0], this.m_news);
            // Breaks become blank lines before the other tags are stripped; the lazy pattern
            // removes each tag on its own, so "A<br>B<b>!</b>" becomes "A", a blank line, then
            // "B!".
            newsText = Regex.Replace(newsText, @"<br>|<br/>", "\r\n\r\n");
            this.box_news.Text = Regex.Replace(newsText, @"<.*?>", "");
            // The concept list arrives flat, three strings per concept: code, name, definition.
            // Six entries give two rows, which matches the Count / 3 capacity.
            ArrayList concepts = (ArrayList) this.MethodCaller.DoHessianMethodCall(new object[0], this.m_get_allconcepts);
            this.mask = new ArrayList(concepts.Count / 3);
            this.rows = new ArrayList(concepts.Count / 3);
            for (int i = 0; i < concepts.Count; i += 3)
            {
                ListViewItem item = new ListViewItem();
                ListViewItem.ListViewSubItem description = new ListViewItem.ListViewSubItem();
                ListViewItem.ListViewSubItem code = new ListViewItem.ListViewSubItem();
                // The name is the row's Text and so its sort key; the definition and then the code
                // follow as sub-items.
                item.Text = (string) concepts[i + 1];
                description.Text = (string) concepts[i + 2];
                code.Text = (string) concepts[i];
                item.SubItems.Add(description);
                item.SubItems.Add(code);
                this.rows.Add(item);
                // mask holds one flag per row, all false here, so reordering rows in the sort
                // below needs no matching change to mask.
                this.mask.Add(false);
            }
            // Rows are ordered by concept name in descending order, for example "beta" before
            // "alpha".
            this.rows.Sort(new ListViewItemComparer(SortDirection.Descending));
        }

        private void evn_quit(object sender, EventArgs e)
        {
            Application.Exit();
            // Under Mono the quit message posted from inside this modal dialog ends only the dialog's
            // loop, and the program would stay running with no window.
            Environment.Exit(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. Back and the form's Closed event share evn_close, and the address
        /// box starts read-only until Modify Address is checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.menuItem1 = new MenuItem();
            this.menuItem3 = new MenuItem();
            this.menuItem2 = new MenuItem();
            this.txt_addr = new Label();
            this.chk_modify = new CheckBox();
            this.txt_cabigurl = new TextBox();
            this.txt_indexurl = new TextBox();
            this.label1 = new Label();
            this.box_news = new TextBox();
            this.txt_news = new Label();
            base.SuspendLayout();
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            this.menuItem1.MenuItems.Add(this.menuItem3);
            this.menuItem1.Text = "Menu";
            this.menuItem3.Text = "Quit";
            this.menuItem3.Click += new EventHandler(this.evn_quit);
            this.menuItem2.Text = "Back";
            this.menuItem2.Click += new EventHandler(this.evn_close);
            this.txt_addr.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.txt_addr.Location = new Point(3, 0);
            this.txt_addr.Name = "txt_addr";
            this.txt_addr.Size = new Size(0xaa, 0x10);
            this.txt_addr.Text = "caBIG dotNET Address";
            this.chk_modify.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.chk_modify.Location = new Point(0x10, 0x2c);
            this.chk_modify.Name = "chk_modify";
            this.chk_modify.Size = new Size(0x9d, 0x16);
            this.chk_modify.TabIndex = 1;
            this.chk_modify.Text = "Modify Address";
            this.chk_modify.CheckStateChanged += new EventHandler(this.evn_checked);
            this.txt_cabigurl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_cabigurl.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.txt_cabigurl.Location = new Point(4, 0x13);
            this.txt_cabigurl.Name = "txt_cabigurl";
            this.txt_cabigurl.ReadOnly = true;
            this.txt_cabigurl.Size = new Size(0xa9, 0x13);
            this.txt_cabigurl.TabIndex = 2;
            this.txt_indexurl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_indexurl.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.txt_indexurl.Location = new Point(4, 90);
            this.txt_indexurl.Name = "txt_indexurl";
            this.txt_indexurl.ReadOnly = true;
            this.txt_indexurl.Size = new Size(0xa9, 0x13);
            this.txt_indexurl.TabIndex = 4;
            this.label1.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.label1.Location = new Point(3, 0x47);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xaa, 0x10);
            this.label1.Text = "caBIG Indexing Server";
            this.box_news.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.box_news.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.box_news.Location = new Point(4, 0x83);
            this.box_news.Multiline = true;
            this.box_news.Name = "box_news";
            this.box_news.ReadOnly = true;
            this.box_news.Size = new Size(0xa9, 46);
            this.box_news.TabIndex = 7;
            this.txt_news.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.txt_news.Location = new Point(3, 0x70);
            this.txt_news.Name = "txt_news";
            this.txt_news.Size = new Size(0xaa, 0x10);
            this.txt_news.Text = "News";
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            base.ClientSize = new Size(0xb0, 180);
            base.Controls.Add(this.txt_news);
            base.Controls.Add(this.box_news);
            base.Controls.Add(this.txt_indexurl);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.txt_cabigurl);
            base.Controls.Add(this.chk_modify);
            base.Controls.Add(this.txt_addr);
            this.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            base.Menu = this.mainMenu1;
            this.Name = "Settings";
            this.Text = "Settings";
            base.Closed += new EventHandler(this.evn_close);
            base.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Orders ListViewItems by their Text for ArrayList.Sort. Two nulls are equal, and a single
    /// null sorts first when ascending and last otherwise.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        /// <summary>
        /// Any value other than Ascending gives descending order.
        /// </summary>
        private SortDirection direction;

        public ListViewItemComparer()
        {
        }

        public ListViewItemComparer(SortDirection dir)
        {
            this.direction = dir;
        }

        int IComparer.Compare(object a, object b)
        {
            ListViewItem item = (ListViewItem) a;
            ListViewItem item2 = (ListViewItem) b;
            if ((item == null) && (item2 == null))
            {
                return 0;
            }
            if ((item == null) && (item2 != null))
            {
                if (this.direction != SortDirection.Ascending)
                {
                    return 1;
                }
                return -1;
            }
            if ((item != null) && (item2 == null))
            {
                if (this.direction != SortDirection.Ascending)
                {
                    return -1;
                }
                return 1;
            }
            if (this.direction == SortDirection.Ascending)
            {
                // string.CompareTo compares using the current culture, not by ordinal.
                return item.Text.CompareTo(item2.Text);
            }
            // Swapping the operands reverses the order without negating the result.
            return item2.Text.CompareTo(item.Text);
        }
    }
}
