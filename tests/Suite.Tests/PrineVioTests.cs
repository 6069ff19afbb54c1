/*
 * Drives the wizard window inside the test process: each test gets a fresh brand root through
 * BRAND_ROOT, sets the activation that a native hook reports, opens WizardForm, clicks Next, and
 * checks the pages reached and the XML and INI files written under the root. Pump runs the message
 * loop so that clicks, page changes and layout take effect before the asserts. Modal dialogs are
 * answered by a WinForms timer that finds them among the open forms while the click that opened
 * them is still blocked. Two tests instead start PrineVio.exe under mono and read its log, or find
 * its buttons as X windows with xdotool. Dispose resets the activation and disposes every form, so
 * the next test starts from scratch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using PrineVio;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so no two of them share the
    /// message loop, the process-wide environment variables or the activation hook at the same
    /// time.
    /// </summary>
    [Collection("Display")]
    public class PrineVioTests : IDisposable
    {
        /// <summary>The brand stand-in's test hook: the activation it reports in this process.</summary>
        [DllImport("libbrandystandin.so")]
        static extern void StandIn_SetActiveProductType(byte type);

        /// <summary>
        /// Codes handed to the hook. UNKNOWN is set after every test, and
        /// WithoutAnActivation_NoFeatureNorProductIsOffered relies on it because it sets no
        /// activation itself.
        /// </summary>
        const byte PLUS = 0x00, MATRIX = 0x02, UNKNOWN = 0xFF;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own root and files
        /// written by one test never reach another.
        /// </summary>
        readonly string brand = Programs.NewBrandRoot();
        readonly System.Collections.Generic.List<Form> forms = new System.Collections.Generic.List<Form>();

        public PrineVioTests()
        {
            // Set before any form is built so that the wizard reads this test's root; the variable
            // is process-wide and is overwritten by the next test.
            Environment.SetEnvironmentVariable("BRAND_ROOT", brand);
        }

        public void Dispose()
        {
            // The activation is reset first; the forms are then disposed and pumped, so that
            // messages queued by closing them are handled before the next test opens its own.
            StandIn_SetActiveProductType(UNKNOWN);
            foreach (Form form in forms)
                form.Dispose();
            Pump();
        }

        /// <summary>
        /// Runs 25 rounds of DoEvents 20 ms apart, about half a second. It waits for no condition,
        /// so a step that needs longer than that is not awaited.
        /// </summary>
        static void Pump()
        {
            for (int i = 0; i < 25; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        WizardForm Start()
        {
            WizardForm form = new WizardForm();
            forms.Add(form);
            form.Show();
            Pump();
            return form;
        }

        static string[] Ids(Control panel)
        {
            // Sorted so the asserts compare sets of ids, independent of the order in which the
            // tiles were added.
            return panel.Controls.OfType<productImg>().Select(t => t.getProductID()).OrderBy(id => id).ToArray();
        }

        static string CurrentPage(WizardForm form)
        {
            // The current page is reported by its Name, e.g. "wpWelcome", looked up by the
            // wizard's PageIndex.
            return form.wizard1.Pages[form.wizard1.PageIndex].Name;
        }

        static void Next(WizardForm form)
        {
            // PerformClick runs the Next handler at once; the pump then lets the page change and
            // any layout finish.
            form.wizard1.btnNext.PerformClick();
            Pump();
        }

        [Fact]
        public void Wizard_ShowsTheActivatedProducts_AndTicksTheChosenOneAtTheNextStart()
        {
            StandIn_SetActiveProductType(PLUS);
            WizardForm form = Start();
            Assert.Equal("wpWelcome", CurrentPage(form));
            Assert.True(form.cbxA.Enabled && form.cbxG.Enabled && form.cbxTpms.Enabled);

            Next(form);
            Assert.Equal("wpCustomer", CurrentPage(form));
            Next(form);
            Assert.Equal("wpUSERPROD", CurrentPage(form));
            // instrument_038 is not released for this activation; the platform tile is there, hidden.
            Assert.Equal(new[] { "instrument_001", "instrument_005", "instrument_007", "instrument_045" }, Ids(form.flp_productsVisible));
            Assert.Equal(new[] { "instrument_002", "instrument_006", "instrument_058", "instrument_067" }, Ids(form.flp_productsUnvisible));

            // The ShowOtherButton inside the visible panel swaps the panels: the hidden one is
            // shown and the visible one hidden.
            form.flp_productsVisible.Controls.OfType<ShowOtherButton>().Single().Controls.OfType<Button>().Single().PerformClick();
            Assert.True(form.flp_productsUnvisible.Visible);
            Assert.False(form.flp_productsVisible.Visible);

            // Selected through the tile's own method rather than a click, which works even though
            // its panel is now hidden.
            form.flp_productsVisible.Controls.OfType<productImg>().Single(t => t.getProductID() == "instrument_005").Checked(true);
            Next(form);
            Assert.Equal("wpAUTODIAGNOSIS_1", CurrentPage(form));
            form.Close();

            // A second form in the same root reads back what the first one saved on Next, so
            // instrument_005 must come back ticked.
            WizardForm again = Start();
            Assert.True(again.flp_productsVisible.Controls.OfType<productImg>().Single(t => t.getProductID() == "instrument_005").isChecked());
            Assert.False(again.flp_productsVisible.Controls.OfType<productImg>().Single(t => t.getProductID() == "instrument_045").isChecked());
        }

        static string Read(string file, string xpath)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(file);
            System.Xml.XmlNode node = doc.SelectSingleNode(xpath);
            // Gives null when the XPath matches nothing, and an attribute's value through
            // InnerText. An attribute that exists but is empty therefore gives "", which the
            // asserts tell apart from a missing node.
            return node == null ? null : node.InnerText;
        }

        [Fact]
        public void CustomerData_IsSavedOnNext_AndComesBackAtTheNextStart()
        {
            // The same customer data is written to the CAR copy, to the COMMON copy and to the
            // wizard's own file; each is checked for a different field.
            string commonConfig = Path.Combine(brand, "commondata", "CAR", "Conf", "commonconfig.xml");
            string commonCommon = Path.Combine(brand, "commondata", "COMMON", "Conf", "commonconfig.xml");
            string wizardConfig = Path.Combine(brand, "commondata", "CAR", "Conf", "confwizard.xml");
            WizardForm form = Start();
            Next(form);
            TextBox[] boxes = { form.textBox1, form.textBox2, form.textBox3, form.textBox4, form.textBox5, form.textBox6, form.textBox8, form.textBox9, form.textBox10, form.textBox11 };
            // Boxes are filled "value0" to "value9" in array order, and textBox7 is skipped. For
            // example, index 6 is textBox8, so its telefono is expected as "value6", and index 4,
            // textBox5, must show "value4" at the next start.
            for (int i = 0; i < boxes.Length; i++)
                boxes[i].Text = "value" + i;
            form.cbxStati.SelectedItem = "Italy";
            // The operator dialog: a name typed and confirmed.
            ClickAnswering<InsertOperatorForm>(form.btAddOperatore, dialog =>
            {
                dialog.Controls.OfType<TextBox>().Single().Text = "Mario";
                dialog.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Name == "btOk").PerformClick();
            });
            // The combo is set by its text after the dialog closes, because the new operator only
            // joins the list once the dialog is confirmed.
            form.cbxOperatore.Text = "Mario";
            Next(form);

            Assert.Equal("value0", Read(commonConfig, "//customerInfo/ragioneSociale"));
            Assert.Equal("value9", Read(wizardConfig, "//customerInfo/email"));
            Assert.Equal("value6", Read(commonCommon, "//customerInfo/telefono"));
            Assert.Equal("Mario", Read(commonConfig, "//users/user[@selected='true']"));
            Assert.Equal("Italy", Read(wizardConfig, "//customerInfo/stato"));
            // Only "Italy" was chosen; the "IT" code attribute is derived by the wizard and must
            // reach both the wizard file and the COMMON copy.
            Assert.Equal("IT", Read(wizardConfig, "//customerInfo/stato/@code"));
            Assert.Equal("IT", Read(commonCommon, "//customerInfo/stato/@code"));
            form.Close();

            WizardForm again = Start();
            Assert.Equal("value4", again.textBox5.Text);
            Assert.Equal("Italy", again.cbxStati.SelectedItem);
            Assert.Equal("Mario", again.cbxOperatore.Text);

            // A deleted operator is gone from the saved list.
            Next(again);
            // One Next leads to the customer page, where the operator is deleted; the following
            // Next saves, after which no user node is left and Read gives null.
            again.bt_deleteOperatore.PerformClick();
            Next(again);
            Assert.Null(Read(commonConfig, "//users/user"));
        }

        /// <summary>
        /// Depth-first: each control is yielded before its own children, so controls nested in
        /// panels or in other containers of a dialog are found too.
        /// </summary>
        static System.Collections.Generic.IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T inner in All<T>(child))
                    yield return inner;
            }
        }

        /// <summary>Clicks the button; a dialog of type T that it opens is handled by answer.</summary>
        static void ClickAnswering<T>(Button button, Action<T> answer) where T : Form
        {
            // The timer starts before the click because PerformClick does not return while the
            // dialog it opens is shown. The ticks run every 300 ms inside the dialog's modal loop
            // on the same thread, find the dialog among the open forms, stop the timer and call
            // answer. If answer throws, the error is kept and the dialog closed so the click can
            // return, and the error is thrown afterwards. If no dialog of type T opens, answer
            // never runs and nothing is reported.
            Exception failure = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    foreach (T dialog in Application.OpenForms.OfType<T>().ToArray())
                    {
                        timer.Stop();
                        try { answer(dialog); }
                        catch (Exception e) { failure = e; dialog.Close(); }
                    }
                };
                timer.Start();
                button.PerformClick();
            }
            Pump();
            if (failure != null)
                throw failure;
        }

        /// <summary>
        /// Calls the protected Control method, e.g. OnMouseHover, through reflection with
        /// EventArgs.Empty. Invoke dispatches to any override and raises the event without a real
        /// pointer.
        /// </summary>
        static void Raise(Control control, string method)
        {
            typeof(Control).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void Logo_PickedInTheExplorer_IsSavedShrunk_Previewed_AndRemovedByReset()
        {
            // A 600×300 picture, expected back as 150×75: a quarter each way, so its 2:1 shape is
            // kept.
            string folder = Programs.NewFolder();
            using (System.Drawing.Bitmap big = new System.Drawing.Bitmap(600, 300))
                big.Save(Path.Combine(folder, "logo.png"), System.Drawing.Imaging.ImageFormat.Png);
            string saved = Path.Combine(brand, "commondata", "Data", "clientmanager", "orderimages", "Bottom.png");
            WizardForm form = Start();
            Next(form);
            // Before any logo is chosen, the preview and reset buttons are hidden together with
            // the preview panel.
            Assert.False(form.panelPreview.Visible || form.bt_preview.Visible || form.bt_resetLogo.Visible);

            // Opens the folder in the explorer and picks the picture; gives the folder's node.
            Func<Form, TreeNode> pick = explorer =>
            {
                // Walks the explorer's tree from the "/" node down the folder's absolute path, one
                // name at a time, selecting each node so that its children are listed, then picks
                // the file. It returns the folder's node so the second use can select its parent.
                TreeView tree = All<TreeView>(explorer).Single();
                TreeNode node = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "/");
                tree.SelectedNode = node;
                foreach (string part in folder.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    tree.SelectedNode = node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == part);
                All<ListBox>(explorer).Single().SelectedItem = "logo.png";
                return node;
            };
            ClickAnswering<PrineVio.Controls.ExplorerForm>(form.bt_sfoglia_logo, explorer =>
            {
                pick(explorer);
                All<Button>(explorer).Single(b => b.Name == "buttonOK").PerformClick();
            });
            using (System.Drawing.Image logo = System.Drawing.Image.FromFile(saved))
                Assert.Equal(new System.Drawing.Size(150, 75), logo.Size);
            Assert.True(form.bt_preview.Visible && form.bt_resetLogo.Visible);

            // A picture picked, then another folder opened: OK has no picture to save and asks, and
            // the saved logo stays.
            ClickAnswering<PrineVio.Controls.ExplorerForm>(form.bt_sfoglia_logo, explorer =>
            {
                // Selecting the parent folder after picking leaves OK with no picture. The nested
                // ClickAnswering answers the question OK raises with No, and the explorer is then
                // closed by hand, since No does not close it.
                All<TreeView>(explorer).Single().SelectedNode = pick(explorer).Parent;
                ClickAnswering<Gui.Wizard.MyMsgBox>(All<Button>(explorer).Single(b => b.Name == "buttonOK"), box => All<Button>(box).Single(b => b.Name == "btNo").PerformClick());
                explorer.Close();
            });
            Assert.True(File.Exists(saved));

            // Hover shows the preview panel with the saved picture, and leave hides it again.
            Raise(form.bt_preview, "OnMouseHover");
            Assert.True(form.panelPreview.Visible);
            Assert.NotNull(form.pictureBoxPreview.Image);
            Raise(form.bt_preview, "OnMouseLeave");
            Assert.False(form.panelPreview.Visible);

            // Reset asks first; after Yes, the saved logo is deleted and both buttons are hidden
            // again.
            ClickAnswering<Gui.Wizard.MyMsgBox>(form.bt_resetLogo, box => All<Button>(box).Single(b => b.Name == "btYes").PerformClick());
            Assert.False(File.Exists(saved));
            Assert.False(form.bt_preview.Visible || form.bt_resetLogo.Visible);
        }

        [Fact]
        public void WizardButton_WithoutImages_PaintsItsText_DisabledOrEscape()
        {
            // This test has no asserts: it passes if painting a disabled button and then an escape
            // button, both without images, throws nothing.
            using (Gui.Wizard.BtnExt button = new Gui.Wizard.BtnExt { Text = "Next", Size = new System.Drawing.Size(100, 45), Enabled = false })
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(100, 45))
            {
                button.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, 100, 45));
                button.Enabled = true;
                button.IsEsc = true;
                button.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, 100, 45));
            }
        }

        static productImg Tile(Gui.Wizard.WizardPageLayouted page, string id)
        {
            // Single fails the test when the id is missing from the page or appears twice.
            return page._flowPanel.Controls.OfType<productImg>().Single(t => t.getProductID() == id);
        }

        static void Step(WizardForm form, Gui.Wizard.WizardPageLayouted page, string id, string nextPage)
        {
            Tile(page, id).Checked(true);
            Next(form);
            Assert.Equal(nextPage, CurrentPage(form));
        }

        /// <summary>Ticks the product tiles of those ids on the product page and goes on.</summary>
        static void TickProducts(WizardForm form, params string[] ids)
        {
            // Ticks tiles in both product panels, whether shown or hidden; ids that have no tile
            // are skipped without error.
            foreach (productImg product in form.flp_productsVisible.Controls.OfType<productImg>().Concat(form.flp_productsUnvisible.Controls.OfType<productImg>()))
                if (ids.Contains(product.getProductID()))
                    product.Checked(true);
            Next(form);
        }

        /// <summary>A category whose instrument's serial link (on page 3) goes through the COM page, then END.</summary>
        static void SerialCategory(WizardForm form, Gui.Wizard.WizardPageLayouted first, string id, Gui.Wizard.WizardPageLayouted linkPage)
        {
            // Steps to the link page, picks instrument_034 to reach the COM page, passes END, and
            // leaves END for the next ticked category.
            Step(form, first, id, linkPage.Name);
            Step(form, linkPage, "instrument_034", "wpCOM");
            Next(form);
            Assert.Equal("wpEND", CurrentPage(form));
            Next(form);
        }

        [Fact]
        public void Categories_AutodiagnosisMeasuresAndTpms_WalkToFine_AndWriteTheirConfiguration()
        {
            StandIn_SetActiveProductType(PLUS);
            string conf = Path.Combine(brand, "commondata", "Conf");
            string wizardConfig = Path.Combine(brand, "commondata", "CAR", "Conf", "confwizard.xml");
            // Needs at least one serial port on the machine, otherwise First throws; the COM page
            // is expected to offer this first port by default.
            string port = System.IO.Ports.SerialPort.GetPortNames().First();
            WizardForm form = Start();
            // The chained assignment ticks all three categories on the welcome page.
            form.cbxA.Checked = form.cbxM.Checked = form.cbxTpms.Checked = true;
            // Welcome leads to the customer page, which leads to the products page.
            Next(form);
            Next(form);
            TickProducts(form, "instrument_005", "instrument_045", "instrument_067");
            Assert.Equal("wpAUTODIAGNOSIS_1", CurrentPage(form));

            // Autodiagnosis: modules skipped, the serial link, then its port on the COM page.
            Step(form, form.wpAUTODIAGNOSIS_1, "instrument_005", "wpAUTODIAGNOSIS_3");
            Step(form, form.wpAUTODIAGNOSIS_3, "instrument_034", "wpCOM");
            Assert.Equal(port, form.comboBoxCOM.Text);
            Next(form);
            Assert.Equal("wpEND", CurrentPage(form));
            Next(form);

            // Measures, with a step back that keeps the chosen instrument.
            Step(form, form.wpMISURE1, "instrument_045", "wpMISURE3");
            // Back must return to wpMISURE1 with the same tile still ticked, so that Next goes
            // forward as before.
            form.wizard1.btnBack.PerformClick();
            Pump();
            Assert.Equal("wpMISURE1", CurrentPage(form));
            Assert.True(Tile(form.wpMISURE1, "instrument_045").isChecked());
            Next(form);
            Step(form, form.wpMISURE3, "instrument_034", "wpCOM");
            Next(form);
            Next(form);

            // TPMS over Bluetooth: no COM page, END leads to Fine.
            Step(form, form.wpTpms1, "instrument_067", "wpTpms2");
            Step(form, form.wpTpms2, "instrument_033", "wpTpms3");
            Step(form, form.wpTpms3, "instrument_033", "wpEND");
            Next(form);
            Assert.Equal("wpFine", CurrentPage(form));
            // End with the report ticked: the report browser is started (beside the test host there
            // is none, so its error is answered), then the wizard closes.
            form.checkBox4.Checked = true;
            string error = null;
            bool shown = false;
            // The answer records the box's texts and whether the wizard was visible before
            // confirming, because the wizard closes as soon as the box is closed.
            ClickAnswering<Gui.Wizard.MyMsgBox>(form.wizard1.btnNext, box => { error = string.Join(" ", All<Control>(box).Select(c => c.Text)); shown = form.Visible; All<Button>(box).Single(b => b.Name == "btOk").PerformClick(); });
            Assert.Contains("ClientManager.exe", error);
            // The wizard that hid itself for the browser shows again with the error.
            Assert.True(shown);
            // The configuration copy in Temp must exist even though the report browser failed to
            // start.
            Assert.True(File.Exists(Path.Combine(brand, "commondata", "Data", "Temp", "ConfigurationWizard.xml")));
            Assert.True(form.IsDisposed);

            Assert.Equal("instrument_005", Read(wizardConfig, "//autodiagnosis/product/@id"));
            Assert.Equal(port, Read(wizardConfig, "//autodiagnosis/comType/@com"));
            Assert.Equal("instrument_045", Read(wizardConfig, "//measures/product/@id"));
            Assert.Equal("instrument_032", Read(wizardConfig, "//measures/modules/module[2]/@id"));
            Assert.Equal(port, Read(wizardConfig, "//measures/comType/@com"));
            Assert.Equal("instrument_067", Read(wizardConfig, "//tpms/product/@id"));
            Assert.Equal("instrument_033", Read(wizardConfig, "//tpms/comType/@id"));
            string oscillo = File.ReadAllText(Path.Combine(conf, "oscillo.ini"));
            // Exact sections with LF line ends: the port is written to both sections, each with
            // its own following keys.
            Assert.Contains("[Autodiagnosi]\nCommID=" + port + "\ntype=1", oscillo);
            Assert.Contains("[Comunicazione]\nCommID=" + port + "\nScheda Acquisizione=3\nConfig=0", oscillo);
            Assert.Contains("devcom=RS232U.dll", File.ReadAllText(Path.Combine(conf, "misure.ini")));
        }

        [Fact]
        public void Categories_EveryShippedOne_WalksToFine_SavingOscilloscopeAndGasPort()
        {
            // An activation that releases both the gas analyser and the rev counter.
            StandIn_SetActiveProductType(MATRIX);
            string wizardConfig = Path.Combine(brand, "commondata", "CAR", "Conf", "confwizard.xml");
            string port = System.IO.Ports.SerialPort.GetPortNames().First();
            WizardForm form = Start();
            Next(form);
            Next(form);
            // instrument_038 is released under MATRIX, unlike PLUS. The steps below follow the
            // order in which the wizard walks the ticked categories.
            TickProducts(form, "instrument_002", "instrument_006", "instrument_045", "instrument_007", "instrument_038");

            // Tribox's autodiagnosis has no link: straight on to the oscilloscope.
            Step(form, form.wpAUTODIAGNOSIS_1, "instrument_002", "wpOscillo1");
            Step(form, form.wpOscillo1, "instrument_045", "wpEND");
            Next(form);
            SerialCategory(form, form.wpSignal1, "instrument_045", form.wpSignal3);
            // Axone 2000's one link module has a fixed port: no link page.
            Step(form, form.wpMISURE1, "instrument_006", "wpEND");
            Next(form);
            SerialCategory(form, form.wpRC3_1, "instrument_038", form.wpRC3_3);
            SerialCategory(form, form.wpBATT1, "instrument_045", form.wpBATT3);
            Step(form, form.wpTNET1, "instrument_006", "wpEND");
            Next(form);
            // The gas analyser's serial link goes through the COM page too.
            Step(form, form.wpGAS1, "instrument_007", "wpGAS2");
            Step(form, form.wpGAS2, "instrument_015", "wpGAS3");
            Step(form, form.wpGAS3, "instrument_015", "wpCOM");
            Next(form);
            Assert.Equal("wpEND", CurrentPage(form));
            Next(form);
            Assert.Equal("wpFine", CurrentPage(form));
            Next(form);

            Assert.Equal("instrument_002", Read(wizardConfig, "//autodiagnosis/product/@id"));
            Assert.Equal("instrument_045", Read(wizardConfig, "//oscillo/product/@id"));
            Assert.Equal("Uniprobe", Read(wizardConfig, "//oscillo/product/@name"));
            foreach (string section in new[] { "signgen", "measures", "revcounter", "battery", "tnet" })
            {
                Assert.Equal("instrument_015", Read(wizardConfig, "//" + section + "/modules/module/@id"));
                // measures and tnet expect COM1, the fixed port of instrument_006's link module;
                // the other sections expect the port picked on the COM page, e.g. battery gets
                // port.
                Assert.Equal(section == "measures" || section == "tnet" ? "COM1" : port, Read(wizardConfig, "//" + section + "/comType/@com"));
            }
            Assert.Equal("instrument_006", Read(wizardConfig, "//measures/product/@id"));
            Assert.Equal("instrument_038", Read(wizardConfig, "//revcounter/product/@id"));
            Assert.Equal("instrument_015", Read(wizardConfig, "//smokeAnalysis/products/product[@id='instrument_007']/equipments/equipment/@id"));
            Assert.Equal(port, Read(wizardConfig, "//smokeAnalysis/products/product[@id='instrument_007']/@com"));
        }

        [Fact]
        public void QuickMenu_DeletesExactlyTheTickedCategories_AfterYes()
        {
            StandIn_SetActiveProductType(PLUS);
            string wizardConfig = Path.Combine(brand, "commondata", "CAR", "Conf", "confwizard.xml");
            // Before any form opens, the saved file, which the fresh root already holds, gets
            // instrument_045 in three sections, so that the deletion can be seen in exactly the
            // two ticked ones.
            System.Xml.XmlDocument saved = new System.Xml.XmlDocument();
            saved.Load(wizardConfig);
            foreach (string section in new[] { "autodiagnosis", "measures", "tpms" })
                ((System.Xml.XmlElement)saved.SelectSingleNode("//" + section + "/product")).SetAttribute("id", "instrument_045");
            saved.Save(wizardConfig);
            WizardForm form = Start();

            form.btn_attivaquickmenu.PerformClick();
            Assert.True(form.cbxA.Visible && form.cbxTpms.Visible);
            Assert.False(form.btn_cancellaConfigurazioni.Visible);
            // Recorded so that ticking, which brings up the delete button, can be shown not to
            // move the check boxes.
            System.Drawing.Point place = form.cbxM.Location;
            form.cbxA.Checked = form.cbxM.Checked = true;
            Assert.True(form.btn_cancellaConfigurazioni.Visible);
            Assert.Equal(place, form.cbxM.Location);
            ClickAnswering<Gui.Wizard.MyMsgBox>(form.btn_cancellaConfigurazioni, box => All<Button>(box).Single(b => b.Name == "btYes").PerformClick());

            // A deleted category keeps its product node with an empty id, which gives ""; Read
            // would give null if the node were removed.
            Assert.Equal("", Read(wizardConfig, "//autodiagnosis/product/@id"));
            Assert.Equal("", Read(wizardConfig, "//measures/product/@id"));
            Assert.Equal("instrument_045", Read(wizardConfig, "//tpms/product/@id"));
        }

        /// <summary>The visible X windows (Mono gives every control one) of that size, top row first, left to right.</summary>
        static int[][] WindowsOfSize(int width, int height)
        {
            // xdotool lists every visible window, and each window's shell-style geometry lines are
            // joined into one line. For example, "WINDOW=7 X=10 Y=40 WIDTH=180 HEIGHT=34 SCREEN=0"
            // becomes [10, 40] when the size is 180×34. Lines without WIDTH, such as the trailing
            // empty one, are dropped, and the rest are sorted by Y, then X.
            string output = Programs.Exec("sh", "-c \"for w in $(xdotool search --onlyvisible --name ''); do xdotool getwindowgeometry --shell $w | tr '\\n' ' '; echo; done\"", "/tmp").Output;
            return output.Split('\n')
                .Select(line => line.Split(' ').Where(pair => pair.Contains("=")).ToDictionary(pair => pair.Split('=')[0], pair => pair.Split('=')[1]))
                .Where(w => w.ContainsKey("WIDTH") && w["WIDTH"] == width.ToString() && w["HEIGHT"] == height.ToString())
                .Select(w => new[] { int.Parse(w["X"]), int.Parse(w["Y"]) })
                .OrderBy(w => w[1]).ThenBy(w => w[0]).ToArray();
        }

        [Fact]
        public void ReportButton_CopiesTheConfigurationToTemp_AndRunsTheReportBrowser()
        {
            string record = Path.Combine(brand, "ClientManager.args");
            // MONO_IOMAP=all has Mono map backslashes and the case of file names in paths. The
            // test waits for the record file and reads from it the argument line that the report
            // browser was started with.
            ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(Programs.Root, "out", "PrineVio", "PrineVio.exe") + " -blu") { UseShellExecute = false };
            info.EnvironmentVariables["BRAND_ROOT"] = brand;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["CLIENTMANAGER_RECORD"] = record;
            using (Process wizard = Process.Start(info))
            {
                try
                {
                    // The welcome page's first row: the quick-menu button, then the report button, read
                    // once the form's windows have stopped appearing and moving. The pointer goes back
                    // after the click: without a window manager, keys go where it is.
                    int[][] buttons = new int[0][];
                    string seen = null, now = "";
                    // Polls every 300 ms for up to 30 s, until at least two buttons of 180×34 are
                    // found and two readings in a row agree on their places.
                    for (int i = 0; i < 100 && (buttons.Length < 2 || now != seen); i++)
                    {
                        Thread.Sleep(300);
                        seen = now;
                        buttons = WindowsOfSize(180, 34);
                        now = string.Join(";", buttons.Select(b => b[0] + "," + b[1]));
                    }
                    // buttons[1] is the second button of the top row; adding 90 and 17, half of
                    // 180×34, clicks its centre.
                    Programs.Exec("xdotool", "mousemove " + (buttons[1][0] + 90) + " " + (buttons[1][1] + 17) + " click 1 mousemove restore", "/tmp");
                    // Waits up to 10 s for the record; if none appears, ReadAllText below fails
                    // the test.
                    for (int i = 0; i < 100 && !File.Exists(record); i++)
                        Thread.Sleep(100);
                }
                finally
                {
                    // Killed in finally, so a wait that runs out or throws still ends the process;
                    // the record was written before this point.
                    wizard.Kill();
                }
            }
            Assert.Equal("-t:5 -fs:ConfigurationWizard.xml -blu", File.ReadAllText(record).Trim());
            foreach (string copy in new[] { "CommonConfig.xml", "ConfigurationWizard.xml", "reports.xsl", "CommonConfig.xsl" })
                Assert.True(File.Exists(Path.Combine(brand, "commondata", "Data", "Temp", copy)), copy);
        }

        /// <summary>Brand 1 (the only one with the headset page), the headset ticked, on to its page.</summary>
        WizardForm StartAtTheHeadsetPage(string stack)
        {
            // Turns id=42 into id=1 in the fresh root's brand.ini; if the file holds another id,
            // Replace changes nothing.
            File.WriteAllText(Path.Combine(brand, "brand.ini"), File.ReadAllText(Path.Combine(brand, "brand.ini")).Replace("id=42", "id=1"));
            Directory.CreateDirectory(Path.Combine(brand, "install", "Bin"));
            // File.Copy throws if the target exists, which the fresh root per test rules out.
            File.Copy(Path.Combine(Programs.Root, "out", "brand", "install", "Bin", "CheckBT.exe"), Path.Combine(brand, "install", "Bin", "CheckBT.exe"));
            Environment.SetEnvironmentVariable("CHECKBT_STACK", stack);
            Environment.SetEnvironmentVariable("BTCONFIG_RECORD", Path.Combine(brand, "btconfig.args"));
            string path = Environment.GetEnvironmentVariable("PATH");
            // stubs/bt is added to PATH only once, so the process-wide PATH does not grow with
            // each headset test.
            if (!path.Contains("stubs/bt"))
                Environment.SetEnvironmentVariable("PATH", Path.Combine(Programs.Root, "stubs", "bt") + ":" + path);
            StandIn_SetActiveProductType(PLUS);
            WizardForm form = Start();
            Next(form);
            Next(form);
            // instrument_058 sits in the hidden panel; it is ticked through the tile, without
            // showing that panel.
            form.flp_productsUnvisible.Controls.OfType<productImg>().Single(t => t.getProductID() == "instrument_058").Checked(true);
            Next(form);
            Assert.Equal("wpCuffie", CurrentPage(form));
            Tile(form.wpCuffie, "instrument_058").Checked(true);
            return form;
        }

        [Fact]
        public void HeadsetPage_RunsTheConfigurationProgramOfTheStackCheckBTNames_AndEnds()
        {
            WizardForm form = StartAtTheHeadsetPage("1");
            Next(form);
            Assert.Equal("wpEND", CurrentPage(form));
            Assert.Equal("MSBtConfig.exe -s -b01", File.ReadAllText(Path.Combine(brand, "btconfig.args")).Trim());
            Next(form);
            Assert.Equal("wpFine", CurrentPage(form));
        }

        [Fact]
        public void HeadsetPage_WithNoBluetoothStack_ShowsTheError()
        {
            WizardForm form = StartAtTheHeadsetPage("0");
            string shown = null;
            ClickAnswering<Gui.Wizard.MyMsgBox>(form.wizard1.btnNext, box =>
            {
                shown = All<Label>(box).Single(l => l.Name == "lbText").Text;
                All<Button>(box).Single(b => b.Name == "btOk").PerformClick();
            });
            // Compared with the string from the form's own resources, so the assert holds in
            // whatever language the brand uses.
            Assert.Equal(form._resourcemgr.GetString("msgBox_message13"), shown);
            // With no stack, the configuration program must not have been started at all.
            Assert.False(File.Exists(Path.Combine(brand, "btconfig.args")));
        }

        [Fact]
        public void RightToLeftLanguage_EnlargesEachFontByTwoPointsOnce()
        {
            string ini = Path.Combine(brand, "brand.ini");
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("lang=en-GB", "lang=he-IL"));
            // The UI culture is saved because the form is expected to switch it for the brand's
            // language; it is restored in finally for the tests that follow.
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                WizardForm form = Start();
                // The wizard, its button panel and Next all took the form's font: each grew by two points, once.
                Assert.Equal(form.Font.SizeInPoints + 2, form.wizard1.Font.SizeInPoints);
                Assert.Equal(form.Font.SizeInPoints + 2, form.wizard1.btnNext.Font.SizeInPoints);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void WithoutAnActivation_NoFeatureNorProductIsOffered()
        {
            WizardForm form = Start();
            // Without an activation, every feature box is disabled and only instrument_001 is
            // offered, with nothing in the hidden panel.
            Assert.False(form.cbxA.Enabled || form.cbxM.Enabled || form.cbxG.Enabled);
            Assert.Equal(new[] { "instrument_001" }, Ids(form.flp_productsVisible));
            Assert.Empty(Ids(form.flp_productsUnvisible));
        }

        [Fact]
        public void BluMode_ListsEveryProduct()
        {
            // -debug makes the wizard write wizard.log; the test waits for up to 30 s for
            // "selectItemQuickMenu" to appear there before killing it.
            ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(Programs.Root, "out", "PrineVio", "PrineVio.exe") + " -blu -debug") { UseShellExecute = false };
            info.EnvironmentVariables["BRAND_ROOT"] = brand;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            string log = Path.Combine(brand, "commondata", "Data", "Log", "wizard.log");
            using (Process wizard = Process.Start(info))
            {
                try
                {
                    for (int i = 0; i < 300 && !(File.Exists(log) && ReadShared(log).Contains("selectItemQuickMenu")); i++)
                        Thread.Sleep(100);
                }
                finally
                {
                    wizard.Kill();
                }
            }
            // Expects exactly eight "Inserito strumento" lines in the log.
            Assert.Equal(8, ReadShared(log).Split('\n').Count(line => line.Contains("Inserito strumento")));
        }

        static string ReadShared(string file)
        {
            // FileShare.ReadWrite lets the log be read while the wizard process still holds it
            // open for writing.
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }
    }
}
