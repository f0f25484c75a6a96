/*
 * Shows one concept's details on a read-only form. The constructor displays the form at once, and
 * a caller then fills it through setdata, which copies the name, code, definition, address,
 * availability text, class name and package name into their controls. Back, the Menu item itself
 * and the form's Closed event all route to close, while Quit ends the application.
 */
namespace xl_cabig_mobile
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class details : Form
    {
        private IContainer components;
        private MainMenu mainMenu1;
        private Label txt_name;
        private Label txt_code;
        private Label txt_center;
        private TextBox box_institute;
        private Label txt_domobj;
        private Label text_clsname;
        private Label txt_pkgname;
        private TextBox box_clsname;
        private TextBox box_pkgname;
        private MenuItem menuItem1;
        private TextBox box_description;
        private MenuItem menu_file_exit;
        private MenuItem menuItem2;
        private Label label1;
        private Label label2;
        private TextBox txt_url;

        /// <summary>
        /// The form is visible before setdata runs, so its controls show placeholder text until it
        /// is called.
        /// </summary>
        public details()
        {
            this.InitializeComponent();
            base.Show();
        }

        private void close(object sender, EventArgs e)
        {
            base.Close();
        }

        private void exit(object sender, EventArgs e)
        {
            Application.Exit();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.menuItem1 = new MenuItem();
            this.menu_file_exit = new MenuItem();
            this.menuItem2 = new MenuItem();
            this.txt_name = new Label();
            this.txt_code = new Label();
            this.txt_center = new Label();
            this.box_institute = new TextBox();
            this.txt_domobj = new Label();
            this.text_clsname = new Label();
            this.txt_pkgname = new Label();
            this.box_clsname = new TextBox();
            this.box_pkgname = new TextBox();
            this.box_description = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txt_url = new TextBox();
            base.SuspendLayout();
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            this.menuItem1.MenuItems.Add(this.menu_file_exit);
            this.menuItem1.Text = "Menu";
            this.menuItem1.Click += new EventHandler(this.close);
            this.menu_file_exit.Text = "Quit";
            this.menu_file_exit.Click += new EventHandler(this.exit);
            this.menuItem2.Text = "Back";
            this.menuItem2.Click += new EventHandler(this.close);
            this.txt_name.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_name.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.txt_name.Location = new Point(0x57, 0);
            this.txt_name.Name = "txt_name";
            this.txt_name.Size = new Size(0x7f, 0x13);
            this.txt_name.Text = "Concept Name";
            this.txt_code.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_code.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.txt_code.Location = new Point(0x57, 0x13);
            this.txt_code.Name = "txt_code";
            this.txt_code.Size = new Size(0x7f, 0x17);
            this.txt_code.Text = "C00000";
            this.txt_center.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_center.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.txt_center.Location = new Point(3, 0xa8);
            this.txt_center.Name = "txt_center";
            this.txt_center.Size = new Size(0xd3, 0x13);
            this.txt_center.Text = "Available at";
            this.box_institute.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.box_institute.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.box_institute.Location = new Point(3, 0xde);
            this.box_institute.Multiline = true;
            this.box_institute.Name = "box_institute";
            this.box_institute.ReadOnly = true;
            this.box_institute.Size = new Size(0xd3, 0x60);
            this.box_institute.TabIndex = 2;
            this.box_institute.Text = " ";
            this.txt_domobj.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_domobj.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.txt_domobj.Location = new Point(3, 0x153);
            this.txt_domobj.Name = "txt_domobj";
            this.txt_domobj.Size = new Size(0xd3, 0x13);
            this.txt_domobj.Text = "Concept's Domain Model";
            this.text_clsname.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.text_clsname.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.text_clsname.Location = new Point(3, 0x16d);
            this.text_clsname.Name = "text_clsname";
            this.text_clsname.Size = new Size(0xd3, 0x13);
            this.text_clsname.Text = "Class Name:";
            this.txt_pkgname.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_pkgname.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.txt_pkgname.Location = new Point(3, 0x19f);
            this.txt_pkgname.Name = "txt_pkgname";
            this.txt_pkgname.Size = new Size(0xd3, 0x15);
            this.txt_pkgname.Text = "Package Name:";
            this.box_clsname.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.box_clsname.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.box_clsname.Location = new Point(3, 0x183);
            this.box_clsname.Name = "box_clsname";
            this.box_clsname.ReadOnly = true;
            this.box_clsname.Size = new Size(0xd3, 0x1a);
            this.box_clsname.TabIndex = 3;
            this.box_pkgname.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.box_pkgname.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.box_pkgname.Location = new Point(3, 0x1b7);
            this.box_pkgname.Name = "box_pkgname";
            this.box_pkgname.ReadOnly = true;
            this.box_pkgname.Size = new Size(0xd3, 0x1a);
            this.box_pkgname.TabIndex = 4;
            this.box_description.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.box_description.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.box_description.Location = new Point(3, 0x55);
            this.box_description.Multiline = true;
            this.box_description.Name = "box_description";
            this.box_description.ReadOnly = true;
            this.box_description.Size = new Size(0xd3, 0x42);
            this.box_description.TabIndex = 1;
            this.box_description.Text = " ";
            this.label1.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x4e, 0x17);
            this.label1.Text = "Concept:";
            this.label2.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.label2.Location = new Point(3, 0x3b);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0xdd, 0x17);
            this.label2.Text = "Concept Definition";
            this.txt_url.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_url.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.txt_url.Location = new Point(3, 190);
            this.txt_url.Name = "txt_url";
            this.txt_url.ReadOnly = true;
            this.txt_url.Size = new Size(0xd3, 0x1a);
            this.txt_url.TabIndex = 15;
            this.txt_url.Text = "http://";
            base.AutoScaleDimensions = new SizeF(131f, 131f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.AutoScroll = true;
            base.ClientSize = new Size(230, 0x10a);
            base.Controls.Add(this.txt_url);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.box_description);
            base.Controls.Add(this.box_pkgname);
            base.Controls.Add(this.box_clsname);
            base.Controls.Add(this.txt_pkgname);
            base.Controls.Add(this.text_clsname);
            base.Controls.Add(this.txt_domobj);
            base.Controls.Add(this.box_institute);
            base.Controls.Add(this.txt_center);
            base.Controls.Add(this.txt_code);
            base.Controls.Add(this.txt_name);
            base.Menu = this.mainMenu1;
            this.Name = "details";
            this.Text = "Details";
            base.Closed += new EventHandler(this.close);
            base.ResumeLayout(false);
        }

        public void setdata(string name, string code, string desc, string url, string comments, string clsname, string pkgname)
        {
            this.txt_name.Text = name;
            // The code is wrapped in parentheses, so "C123" is shown as "(C123)", replacing the
            // placeholder label text.
            this.txt_code.Text = "(" + code + ")";
            this.txt_url.Text = url;
            this.box_institute.Text = comments;
            this.box_clsname.Text = clsname;
            this.box_pkgname.Text = pkgname;
            this.box_description.Text = desc;
        }
    }
}
