using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace xl_cabig_mobile.Tests
{
    /// <summary>
    /// Starts the server stand-in, stubs/cabig-server, on a free port of this machine.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can kill the same process that the constructor started.
        /// </summary>
        public Process server;
        public string address;

        public ServerFixture()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs one directory at a time from the test binaries until the folder that holds
            // the server script is reached.
            while (!File.Exists(Path.Combine(dir, "stubs/cabig-server/server.js")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            // The argument 0 is passed to the script, which reports the port it got on its first
            // output line.
            ProcessStartInfo start = new ProcessStartInfo("node", "server.js 0");
            start.WorkingDirectory = Path.Combine(dir, "stubs/cabig-server");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            this.server = Process.Start(start);
            // The first line reads "listening on " followed by the address, so the prefix is cut
            // off and the rest is kept as the service address.
            this.address = this.server.StandardOutput.ReadLine().Substring("listening on ".Length);
            // Drains the rest of the redirected output in the background so the server never
            // stalls on a full pipe.
            this.server.StandardOutput.ReadToEndAsync();
        }

        public void Dispose()
        {
            this.server.Kill();
        }
    }

    public class JobTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// The expected list for every test that reloads: all eight concept names in descending
        /// order of name.
        /// </summary>
        private static readonly string[] all = { "Tumor Marker", "Protein", "Lymphocyte", "Genome", "Gene", "Carcinoma", "Biopsy", "Antigen" };
        /// <summary>
        /// Port 1 on the loopback address, where the tests expect no service to answer, so every
        /// call there fails.
        /// </summary>
        private const string nobody = "http://127.0.0.1:1/servlet/caBIG_dotNET.Service/";
        private ServerFixture fixture;
        /// <summary>
        /// Type names of the forms CloseTop closed, in order, for the asserts on which dialog
        /// appeared.
        /// </summary>
        private List<string> closed = new List<string>();

        public JobTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        public void Dispose()
        {
            // Copied to an array first because disposing a form removes it from
            // Application.OpenForms while the loop runs.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                form.Dispose();
            }
        }

        private static T Get<T>(object owner, string name)
        {
            // Reads a private instance field by its exact name, which is how the tests reach
            // controls the forms don't expose.
            return (T) owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Point(Settings stg, string address)
        {
            // Sets both the current and the default address together with the address box, so the
            // settings form agrees with itself.
            stg.url = stg.defurl = address;
            Get<TextBox>(stg, "txt_cabigurl").Text = address;
        }

        // The main window pointed at an address and shown, as the program starts it.
        private static ui Open(string address)
        {
            ui main = new ui();
            Point(main.stg, address);
            main.Show();
            return main;
        }

        private static string[] Names(ui main)
        {
            return Get<ListView>(main, "list_results").Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        // Runs each step from a timer tick, the next one armed first, so that a step acts inside the
        // modal dialog or message box that the test's call, or the step before, opened.
        private static void Later(params Action[] steps)
        {
            Later(new Queue<Action>(steps));
        }

        private static void Later(Queue<Action> steps)
        {
            Timer timer = new Timer();
            timer.Interval = 300;
            // Each timer fires once: it is disposed on its first tick, and the next step gets its
            // own timer 300 ms later.
            timer.Tick += delegate
            {
                timer.Dispose();
                Action step = steps.Dequeue();
                if (steps.Count > 0)
                {
                    Later(steps);
                }
                step();
            };
            timer.Start();
        }

        private void CloseTop()
        {
            // The last form in Application.OpenForms is taken as the one on top, the dialog a step
            // is waiting in.
            Form top = Application.OpenForms[Application.OpenForms.Count - 1];
            this.closed.Add(top.GetType().Name);
            top.Close();
        }

        [Fact]
        public void StartListsEveryConceptByNameDescending()
        {
            ui main = Open(this.fixture.address);

            Assert.Equal(all, Names(main));
            // Starting also selects the first item, which Find then acts on when a test changes
            // nothing.
            Assert.True(Get<ListView>(main, "list_results").Items[0].Selected);
        }

        [Fact]
        public void SearchKeepsTheNamesThatStartWithTheTextInAnyCase()
        {
            ui main = Open(this.fixture.address);
            TextBox box = Get<TextBox>(main, "box_search");

            // Mixed case on purpose: "gE" must still match "Genome" and "Gene", and clearing the
            // box must bring back the full list.
            box.Text = "gE";
            Assert.Equal(new[] { "Genome", "Gene" }, Names(main));
            box.Text = "";
            Assert.Equal(all, Names(main));
        }

        [Fact]
        public void FindShowsTheSelectedConceptsDetails()
        {
            ui main = Open(this.fixture.address);
            ListView list = Get<ListView>(main, "list_results");
            // Clears the start selection so that only item 4, "Gene", is selected when Find runs.
            list.SelectedItems.Clear();
            list.Items[4].Selected = true;

            Get<MenuItem>(main, "menu_find").PerformClick();

            details dt = Application.OpenForms.OfType<details>().Single();
            Assert.Equal("Gene", Get<Label>(dt, "txt_name").Text);
            Assert.Equal("(C1001)", Get<Label>(dt, "txt_code").Text);
            Assert.Equal("A unit of heredity made of DNA.", Get<TextBox>(dt, "box_description").Text);
            Assert.Equal("http://genes.example.org/wsrf/services/cagrid/Genes", Get<TextBox>(dt, "txt_url").Text);
            Assert.Equal("Gene Data Service, Example Cancer Center", Get<TextBox>(dt, "box_institute").Text);
            Assert.Equal("Gene", Get<TextBox>(dt, "box_clsname").Text);
            Assert.Equal("gov.nih.nci.cabio.domain", Get<TextBox>(dt, "box_pkgname").Text);
        }

        [Fact]
        public void FindOnAConceptTheServerCannotResolveShowsTheErrorInstead()
        {
            ui main = Open(this.fixture.address);
            // Armed before the click, because the error box opened by Find blocks until CloseTop
            // closes it.
            Later(this.CloseTop);

            Get<MenuItem>(main, "menu_find").PerformClick();

            Assert.Equal("MessageBoxForm", Assert.Single(this.closed));
            Assert.Empty(Application.OpenForms.OfType<details>());
        }

        [Fact]
        public void SettingsBackWithAnotherAddressReconnectsAndReloadsTheList()
        {
            ui main = Open(this.fixture.address);
            ListViewItem before = Get<ListView>(main, "list_results").Items[0];
            Later(delegate
            {
                // localhost reaches the same server by another address, so the address counts as
                // changed and a reconnect follows.
                Get<TextBox>(main.stg, "txt_cabigurl").Text = this.fixture.address.Replace("127.0.0.1", "localhost");
                Get<MenuItem>(main.stg, "menuItem2").PerformClick();
            });

            Get<MenuItem>(main, "menuItem1").PerformClick();

            Assert.Equal(all, Names(main));
            // A new first item object shows the list was rebuilt, not just left as it was.
            Assert.NotSame(before, Get<ListView>(main, "list_results").Items[0]);
        }

        [Fact]
        public void QuitClosesEveryForm()
        {
            // Not shown with Open: Application.Run below shows it and gives the message loop that
            // quitting needs.
            ui main = new ui();
            Point(main.stg, this.fixture.address);
            Later(delegate
            {
                // A details form is made besides main so quitting has more than one form to deal
                // with.
                new details();
                Get<MenuItem>(main, "menuItem2").PerformClick();
            }, main.Dispose);

            Application.Run(main);

            Assert.Empty(Application.OpenForms);
        }

        [Fact]
        public void ResizeGivesEachColumn45PercentOfTheWidth()
        {
            ui main = Open(this.fixture.address);

            // A 400-pixel client width should give 45% of 400, which is 180, to each of the two
            // columns.
            main.ClientSize = new Size(400, 300);

            Assert.Equal(180, Get<ListView>(main, "list_results").Columns[0].Width);
            Assert.Equal(180, Get<ListView>(main, "list_results").Columns[1].Width);
        }

        [Fact]
        public void FormconnectionToAnAddressNobodyAnswersThrows()
        {
            Settings stg = new Settings();
            Point(stg, nobody);

            Assert.ThrowsAny<Exception>(() => stg.formconnection());
        }

        [Fact]
        public void TypingAfterAFailedStartSearchesAnEmptyList()
        {
            // Armed before Open, since the failed start shows its error box during Open and would
            // block the test otherwise.
            Later(this.CloseTop);
            ui main = Open(nobody);

            Assert.Equal("MessageBoxForm", Assert.Single(this.closed));
            Get<TextBox>(main, "box_search").Text = "g";
            Assert.Empty(Names(main));
        }

        [Fact]
        public void AFailedReconnectIsTriedAgainOnTheNextBack()
        {
            ui main = Open(this.fixture.address);
            ListViewItem before = Get<ListView>(main, "list_results").Items[0];
            TextBox address = Get<TextBox>(main.stg, "txt_cabigurl");
            MenuItem back = Get<MenuItem>(main.stg, "menuItem2");
            // The first step's failed reconnect opens an error box; the second closes it; the
            // third sets the working address and presses back again.
            Later(
                delegate { address.Text = nobody; back.PerformClick(); },
                this.CloseTop,
                delegate { address.Text = this.fixture.address; back.PerformClick(); });

            Get<MenuItem>(main, "menuItem1").PerformClick();

            Assert.Equal(all, Names(main));
            Assert.NotSame(before, Get<ListView>(main, "list_results").Items[0]);
        }

        [Fact]
        public void RestoringTheDefaultAddressAfterAChangeRefillsTheList()
        {
            ui main = Open(this.fixture.address);
            TextBox address = Get<TextBox>(main.stg, "txt_cabigurl");
            MenuItem back = Get<MenuItem>(main.stg, "menuItem2");
            Later(delegate { address.Text = this.fixture.address.Replace("127.0.0.1", "localhost"); back.PerformClick(); });
            Get<MenuItem>(main, "menuItem1").PerformClick();
            // Going back to the fixture address, the default that Open set, must refill the list
            // as well.
            Later(delegate { address.Text = this.fixture.address; back.PerformClick(); });

            Get<MenuItem>(main, "menuItem1").PerformClick();

            Assert.Equal(all, Names(main));
            Get<TextBox>(main, "box_search").Text = "g";
            Assert.Equal(new[] { "Genome", "Gene" }, Names(main));
        }
    }
}
