/*
 * Shows a searchable list of caBIG concepts and looks up remote details for the one the user
 * picks. On load, Settings opens the connection. Each keystroke then refilters its rows by name
 * prefix. Settings holds two parallel lists, rows and mask flags. The filter keeps a flag true
 * exactly when its row is displayed, in row order. Activating an item or choosing Find calls
 * Hessian methods, resolved in the constructor, through the Settings method caller.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using hessiancsharp.client;
using caBIG_dotNET;

namespace xl_cabig_mobile
{
    public class ui : Form
    {
        private System.ComponentModel.IContainer components;
        private MainMenu menu;
        private MenuItem menu_file;
        private MenuItem menu_find;
        private MenuItem menu_connecting;
        private MenuItem menu_back;

        private MenuItem menu_view;
        private MenuItem menu_search;

        private TextBox box_search;

        private ListView list_results;
        private ColumnHeader header1;
        private ColumnHeader header2;
        private MenuItem menuItem1;
        private MenuItem menuItem2;

        //hessian methods
        private MethodInfo m_version;
        private MethodInfo m_indexservice;
        private MethodInfo m_supportedQ;
        private MethodInfo m_supported;
        private MethodInfo m_get_dataservices;
        private MethodInfo m_get_dataservice;
        private MethodInfo m_get_domainobjects;
        private MethodInfo m_get_domainobject;
        private MethodInfo m_get_domainobject_fullname;
        private MethodInfo m_get_domainobject_attributes;
        private MethodInfo m_get_domainobject_attribute;
        private MethodInfo m_get_domainobject_value;
        private MethodInfo m_get_domainobject_concepts;
        private MethodInfo m_get_domainobject_element;
        private MethodInfo m_get_domainobject_byCode;

        //start all form stuff
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menu = new System.Windows.Forms.MainMenu();
            this.menu_file = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menu_find = new System.Windows.Forms.MenuItem();
            this.menu_back = new System.Windows.Forms.MenuItem();
            this.menu_connecting = new System.Windows.Forms.MenuItem();
            this.menu_view = new System.Windows.Forms.MenuItem();
            this.menu_search = new System.Windows.Forms.MenuItem();
            this.box_search = new System.Windows.Forms.TextBox();
            this.list_results = new System.Windows.Forms.ListView();
            this.header1 = new System.Windows.Forms.ColumnHeader();
            this.header2 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // menu
            // 
            this.menu.MenuItems.Add(this.menu_file);
            this.menu.MenuItems.Add(this.menu_find);
            // 
            // menu_file
            // 
            this.menu_file.MenuItems.Add(this.menuItem1);
            this.menu_file.MenuItems.Add(this.menuItem2);
            this.menu_file.Text = "Menu";
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Settings";
            this.menuItem1.Click += new System.EventHandler(this.evn_settings);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Quit";
            this.menuItem2.Click += new System.EventHandler(evn_exit);
            // 
            // menu_find
            // 
            this.menu_find.Text = "Find";
            this.menu_find.Click += new System.EventHandler(evn_details);
            // 
            // menu_back
            // 
            this.menu_back.Text = "Back";
            // 
            // menu_connecting
            // 
            this.menu_connecting.Text = "Connecting...";
            // 
            // menu_view
            // 
            this.menu_view.Text = "View";
            // 
            // menu_search
            // 
            this.menu_search.Text = "Search";
            // 
            // box_search
            // 
            this.box_search.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.box_search.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.box_search.Location = new System.Drawing.Point(3, 6);
            this.box_search.Name = "box_search";
            this.box_search.Size = new System.Drawing.Size(169, 19);
            this.box_search.TabIndex = 12;
            this.box_search.TextChanged += new System.EventHandler(evn_query);
            // 
            // list_results
            // 
            this.list_results.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.list_results.Columns.Add(this.header1);
            this.list_results.Columns.Add(this.header2);
            this.list_results.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.list_results.FullRowSelect = true;
            this.list_results.Location = new System.Drawing.Point(3, 29);
            this.list_results.Name = "list_results";
            this.list_results.Size = new System.Drawing.Size(169, 147);
            this.list_results.TabIndex = 16;
            this.list_results.View = System.Windows.Forms.View.Details;
            this.list_results.ItemActivate += new System.EventHandler(this.evn_activated);
            // 
            // header1
            // 
            this.header1.Text = "Name";
            this.header1.Width = 60;
            // 
            // header2
            // 
            this.header2.Text = "Description";
            this.header2.Width = 85;
            // 
            // ui
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.box_search);
            this.Controls.Add(this.list_results);
            this.Menu = this.menu;
            this.Name = "ui";
            this.Text = "dradelin-caBIG Mobile";
            this.Resize += new System.EventHandler(this.evn_resize);
            this.Load += new System.EventHandler(this.evn_onload);
            this.ResumeLayout(false);

        }

        //start custom variables
        public Settings stg = new Settings();

        public ui()
        {

            InitializeComponent();

            // Each MethodInfo names a Service method by reflection. activate passes some of them
            // to the Hessian caller to select which remote call it makes.
            m_version = typeof(Service).GetMethod("version");
            m_indexservice = typeof(Service).GetMethod("indexServiceReflected");
            m_supportedQ = typeof(Service).GetMethod("isClientSupported");
            m_supported = typeof(Service).GetMethod("clientsSupportedMsg");
            m_get_dataservices = typeof(Service).GetMethod("get_URLs2AllDataServices");
            m_get_dataservice = typeof(Service).GetMethod("get_caBIGDataService");
            m_get_domainobjects = typeof(Service).GetMethod("get_caBIGDomainObjects");
            m_get_domainobject = typeof(Service).GetMethod("get_caBIGDomainObject");
            m_get_domainobject_fullname = typeof(Service).GetMethod("get_caBIGDomainObject_fullName");
            m_get_domainobject_attributes = typeof(Service).GetMethod("get_DomainObjectAttributes");
            m_get_domainobject_attribute = typeof(Service).GetMethod("get_DomainObjectAttribute");
            m_get_domainobject_value = typeof(Service).GetMethod("get_DomainObjectAttributeValue");
            m_get_domainobject_concepts = typeof(Service).GetMethod("get_DomainObjectConcepts");
            m_get_domainobject_element = typeof(Service).GetMethod("get_ConceptElement");
            m_get_domainobject_byCode = typeof(Service).GetMethod("get_Concepts_caBIGDataService_caBIGDomainObject");

        }

        //stuff for form
        private void evn_onload(object sender, EventArgs e)
        {
            try
            {
                // Any exception from formconnection skips the first fill and marks the settings as
                // disconnected, so the list stays empty.
                stg.formconnection();
                stg.connected = true;
                // StartsWith with an empty string is true, and the search box is still empty at
                // load, so every row is shown.
                query_srch("");

            }
            catch (Exception)
            {
                MessageBox.Show("Could not connect to caBIG dotNET. Please configure your connection settings in File > Settings.");
                stg.connected = false;
            }

        }

        private void evn_query(object sender, EventArgs e)
        {

            query_srch(box_search.Text);

        }

        private void evn_settings(object sender, EventArgs e)
        {
            stg.ShowDialog();
            if (stg.changedQ)
            {
                // Clearing the list clears the mask flags with it, so the walk below refills the
                // list from whatever rows Settings holds.
                list_results.Items.Clear();
                // The list is empty now, so every flag is reset to false. Without this, query_srch
                // would try to remove rows that are no longer displayed.
                for (int n1 = 0; n1 < stg.mask.Count; n1++)
                {
                    stg.mask[n1] = false;
                }
                query_srch("");
                query_srch(box_search.Text);
            }

        }

        private void evn_details(object sender, EventArgs e)
        {

            activate();

        }

        private void evn_exit(object sender, EventArgs e)
        {

            Application.Exit();

        }

        private void evn_resize(object sender, EventArgs e)
        {

            int W = this.ClientRectangle.Width;
            // Each column gets 45 percent of the client width, truncated. A 176-pixel width gives
            // 79 pixels per column.
            list_results.Columns[0].Width = (int)(W * 0.45);
            list_results.Columns[1].Width = (int)(W * 0.45);
            list_results.Update();

        }

        //custom stuff
        private void evn_activated(object sender, EventArgs e)
        {

            activate();

        }

        /// <summary>
        /// Syncs list_results with the prefix in box_search.Text, matched case-insensitively with
        /// invariant culture. Rows are walked in order, and only those whose match state changed
        /// are inserted or removed. flickern1 counts the matching rows so far, which is also the
        /// list index where the current row sits or belongs.
        /// </summary>
        private void query_srch(String q)
        {

            //modify listview by show/hide
            list_results.BeginUpdate();
            int n1 = 0;
            int flickern1 = 0;
            for (n1 = 0; n1 < stg.rows.Count; n1++)
            {

                // With rows Apple, Banana and Apricot and the text "ap", Apple stays at index 0.
                // Banana is removed from index 1 if shown, and Apricot goes in at index 1.
                if (!((ListViewItem)stg.rows[n1]).Text.StartsWith(box_search.Text, StringComparison.InvariantCultureIgnoreCase))
                {

                    if ((bool)stg.mask[n1])
                    {
                        // A displayed row sits at index flickern1, because every earlier displayed
                        // row has already been counted.
                        list_results.Items.RemoveAt(flickern1);
                    }

                    stg.mask[n1] = false;

                }
                else
                {

                    if (!(bool)stg.mask[n1])
                    {
                        // Inserting at flickern1 keeps the list in the same order as stg.rows.
                        list_results.Items.Insert(flickern1, (ListViewItem)stg.rows[n1]);
                    }

                    stg.mask[n1] = true;
                    flickern1 += 1;
                }

            }
            list_results.EndUpdate();
            if (list_results.Items.Count > 0)
            {
                // Preselecting the first match lets activate read SelectedIndices[0] at once. When
                // nothing matches, nothing is selected.
                list_results.Items[0].Selected = true;
            }

        }

        /// <summary>
        /// Reads the selected item's third column as a concept code. That code yields a key list:
        /// the first key fetches the domain object and the second fetches the data service. The
        /// results go into a new details form. An empty selection or a short key list throws, and
        /// the catch reports it in a message box.
        /// </summary>
        private void activate()
        {

            try
            {
                CHessianMethodCaller hmc = stg.MethodCaller;

                //get concept information
                ArrayList keys = (ArrayList)hmc.DoHessianMethodCall(new object[] { list_results.Items[list_results.SelectedIndices[0]].SubItems[2].Text }, m_get_domainobject_byCode);
                caBIGDomainObject_fullName domainobject = (caBIGDomainObject_fullName)hmc.DoHessianMethodCall(new object[] { keys[0] }, m_get_domainobject_fullname);
                caBIGDataService dataservice = (caBIGDataService)hmc.DoHessianMethodCall(new object[] { keys[1] }, m_get_dataservice);

                details dt = new details();
                // The item's columns are passed in the order 0, 2, 1, followed by the service URL
                // and comments and the object's class and package names.
                dt.setdata(list_results.Items[list_results.SelectedIndices[0]].SubItems[0].Text, list_results.Items[list_results.SelectedIndices[0]].SubItems[2].Text, list_results.Items[list_results.SelectedIndices[0]].SubItems[1].Text, dataservice.URL, dataservice.Comments, domainobject.ClassName, domainobject.PackageName);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: Couldn't get data on concept: " + e.Message + "\r\n Consider checking your connectivity.");
            }
        }

    }
}
