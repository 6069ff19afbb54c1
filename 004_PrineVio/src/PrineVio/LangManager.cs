/*
 * Fills the controls of a WizardForm with texts read from a ResourceManager, one loadRes_ method
 * per wizard page. The constructor stores the form and resource source, swaps the form's own
 * resource manager for this assembly's wizard resources, and sets the right-to-left flag by
 * checking the language code against a fixed list. loadRes runs every page loader in a fixed
 * order, then enlarges fonts across the wizard control tree when the flag is set, and finally
 * writes the shared title onto every page header. The sequence runs inside one try block, so any
 * exception stops the remaining steps and is shown in a message box.
 */
using System;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using System.Reflection;

using Gui.Wizard;

namespace PrineVio
{
    public class LangManager
    {
        /// <summary>
        /// Source of every text written to the form. GetString returns null for a key it cannot
        /// find; concatenated with a prefix that gives a label showing only the prefix, while a
        /// ToUpper call on it throws, and loadRes catches that.
        /// </summary>
        private ResourceManager res;
        /// <summary>
        /// Form whose public controls every loader writes to, so those controls must already exist
        /// when loadRes runs.
        /// </summary>
        private WizardForm parent = null;

        /// <summary>
        /// Set once in the constructor and read only by IncreaseFont; while it stays false,
        /// IncreaseFont changes no control.
        /// </summary>
        private bool RTLculture = false;
        private string codLang = "";

        public LangManager(WizardForm parent, ResourceManager res, string codLang)
        {
            // The form must be stored before the next statement, which writes to it through
            // this.parent.
            this.parent = parent;
            this.res = res;

            // This replaces the wizard's own resource manager with one for the PrineVio.Wizard
            // resources of this assembly. All texts below are still read from res.
            this.parent._resourcemgr = new ResourceManager("PrineVio.Wizard", Assembly.GetExecutingAssembly());
            this.codLang = codLang;
            // The comparison is exact and case-sensitive, so "fa-IR" turns the flag on but "fa-ir"
            // or "ar-sa" leaves it off; a code not in the list, such as "en-US", also leaves it
            // off.
            if ( codLang == "ar"
                || codLang == "ar-DZ"
                || codLang == "ar-BH"
                || codLang == "ar-EG"
                || codLang == "ar-IQ"
                || codLang == "ar-JO"
                || codLang == "ar-KW"
                || codLang == "ar-LB"
                || codLang == "ar-LY"
                || codLang == "ar-MA"
                || codLang == "ar-OM"
                || codLang == "ar-QA"
                || codLang == "ar-SA"
                || codLang == "ar-SY"
                || codLang == "ar-TN"
                || codLang == "ar-AE"
                || codLang == "ar-YE"
                || codLang == "fa"
                || codLang == "fa-IR"
                || codLang == "he"
                || codLang == "he-IL"
                || codLang == "ur"
                || codLang == "ur-PK"
                )
            {
                RTLculture = true;
            }
            else
            {
                RTLculture = false;
            }

        }

        public void loadRes()
        {
            // A failure in any step skips every later step, including the font change and the
            // header titles, leaving the form partly translated.
            try
            {
                // The page loaders each read their own keys and do not use one another's results;
                // only the last two steps depend on running after them.
                loadRes_wizard();
                loadRes_wpWelcome();
                loadRes_wpCustomer();
                loadRes_wpUSERPROD();
                loadRes_wpAUTODIAGNOSIS_1();
                loadRes_wpAUTODIAGNOSIS_2();
                loadRes_wpAUTODIAGNOSIS_3();
                loadRes_wpOscillo1();
                loadRes_wpOscillo2();
                loadRes_wpOscillo3();
                loadRes_wpSignal1();
                loadRes_wpSignal2();
                loadRes_wpSignal3();
                loadRes_wpMISURE1();
                loadRes_wpMISURE2();
                loadRes_wpMISURE3();
                loadRes_wpGAS1();
                loadRes_wpGAS2();
                loadRes_wpGAS3();
                loadRes_wpBATT_1();
                loadRes_wpBATT_2();
                loadRes_wpBATT_3();
                loadRes_wpTNET1();
                loadRes_wpTNET2();
                loadRes_wpTNET3();
                loadRes_wpRC3_1();
                loadRes_wpRC3_2();
                loadRes_wpRC3_3();
                loadRes_wpTpms1();
                loadRes_wpTpms2();
                loadRes_wpTpms3();
                loadRes_wpCOM();
                loadRes_wpSTART();
                loadRes_wpEND();
                loadRes_wpFine();
                // Starts at wizard1, so only controls inside that tree change font, and it runs
                // after the texts are set.
                IncreaseFont(parent.wizard1);
                // Runs last, so the shared title it writes overrides whatever the page loaders put
                // into the same headers.
                LoadTitleHeader();
            }
            catch (Exception ex)
            {
                // Only the exception message is shown; the method returns normally and the caller
                // is not told that loading stopped.
                Gui.Wizard.MsgBoxExt.ShowMyMessagebox("Error in Load Resources: " + ex.Message, "Error",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void IncreaseFont(System.Windows.Forms.Control ctrl)
        {
            // For any language outside the constructor's list, the method returns without visiting
            // a single control.
            if (RTLculture)
            {
                // Each control gets its current point size plus 2 in Tahoma, for example 8.25 pt
                // becomes 10.25 pt. The style is set to Regular, so bold or italic is lost. The
                // children go first, so one that inherits this control's font reads it unchanged.
                float size = ctrl.Font.SizeInPoints;
                byte CharSet = 178;

                foreach (System.Windows.Forms.Control Ctl in ctrl.Controls)
                {
                    // recursive
                    IncreaseFont(Ctl);
                }
                ctrl.Font = new System.Drawing.Font("Tahoma", size + 2, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, CharSet);
            }
        }

        public void loadRes_wizard()
        {
            // The three button captions are uppercased using the current UI culture's casing rules
            // before being passed to setBtn; a missing key throws here.
            parent.setBtn(res.GetString("wizardBTN_back").ToUpper(CultureInfo.CurrentUICulture),
                          res.GetString("wizardBTN_next").ToUpper(CultureInfo.CurrentUICulture),
                          res.GetString("wizardBTN_cancel").ToUpper(CultureInfo.CurrentUICulture));
        }

        public void loadRes_wpWelcome()
        {
            parent.header21.Title = res.GetString("Titolo");
            // Quick-menu title and instrument checkbox texts get a leading space in front of the
            // resource text.
            parent.infoContainerQuickMenu.lblTitle.Text = " " + res.GetString("wpWelcome_Titolo");
            parent.cbxA.Text = " " + res.GetString("wpInizio_Label_nome_AUTODIA");
            parent.cbxG.Text = " " + res.GetString("wpInizio_Label_nome_GAS");
            parent.cbxOscilloscopio.Text = " " + res.GetString("wpInizio_Label_nome_OSCILLO");
            parent.cbxSignal.Text = " " + res.GetString("wpInizio_Label_nome_SIGNAL");
            parent.cbxM.Text = " " + res.GetString("wpInizio_Label_nome_MISURE");
            parent.cbxOscilloscopio.Text = " " + res.GetString("wpInizio_Label_nome_OSCILLO");
            parent.cbxAvviamentoRicarica.Text = " " + res.GetString("wpInizio_Label_nome_BATT");
            parent.cbxT.Text = " " + res.GetString("wpInizio_Label_nome_TNET");
            parent.cbxRC3.Text = " " + res.GetString("wpInizio_Label_nome_CONTAGIRI");
            parent.cbxTpms.Text = " " + res.GetString("wpInizio_Label_nome_TPMS");
            // The three welcome buttons take the resource text with no prefix.
            parent.btn_attivaquickmenu.Text = res.GetString("wpWelcome_Button_Quick_Menu");
            parent.btn_configura.Text = res.GetString("wpWelcome_Button_Configura");
            parent.btn_cancellaConfigurazioni.Text = res.GetString("wpWelcome_Button_CancellaConfigurazione");
            string colorCheck = parent.cbxSignal.BackColor.ToString();
            string colorCheck2 = parent.cbxM.BackColor.ToString();
        }

        public void loadRes_wpWizard_manual()
        {
        }

        public void loadRes_wpCustomer()
        {
            parent.header2.Title = res.GetString("Titolo");
            parent.lbl_titoloCustomerInfo.Text = res.GetString("wpCustomer_Label_Titolo");
            parent.lbl_descrizioneCustomerInfo.Text = res.GetString("wpCustomer_Label_Sottotitolo");
            // Customer labels for company name, address, number, city, CAP and state are prefixed
            // with "*", while phone, fax, email, mobile and logo get a space instead.
            parent.tLabel_ragionesociale.Text = "*" + res.GetString("wpCustomer_Label_Ragione_Sociale");
            parent.tLabel_indirizzo.Text = "*" + res.GetString("wpCustomer_Label_Indirizzo");
            parent.tLabel_Civico.Text = "*" + res.GetString("wpCustomer_Label_Civico");

            parent.tLabel_citta.Text = "*" + res.GetString("wpCustomer_Label_Citta");
            // Only when the UI culture's LCID is 1040 does the province label get the "*" prefix;
            // for any other culture it has no prefix at all.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.LCID == 1040)
                parent.tLabel_provincia.Text = "*" + res.GetString("wpCustomer_Label_Provincia");
            else
                parent.tLabel_provincia.Text = res.GetString("wpCustomer_Label_Provincia");
            parent.tLabel_telefono.Text = " " + res.GetString("wpCustomer_Label_Telefono");
            parent.tLabel_fax.Text = " " + res.GetString("wpCustomer_Label_Fax");
            parent.tLabel_email.Text = " " + res.GetString("wpCustomer_Label_Email");
            parent.tLabel_cap.Text = "*" + res.GetString("wpCustomer_Label_CAP");
            parent.tLabel_stato.Text = "*" + res.GetString("wpCustomer_Label_Stato");
            parent.tLabel_cellulare.Text = " " + res.GetString("wpCustomer_Label_Cellulare");
            parent.tLabel_logo.Text = " " + res.GetString("wpCustomer_Label_Logo");
            parent.bt_preview.Text = res.GetString("wpCustomer_Label_Preview");
            parent.bt_resetLogo.Text = res.GetString("wpCustomer_Label_Reset");
            // Preview, reset and operator texts carry no prefix.
            parent.tLabel_operatore.Text = res.GetString("wpCustomer_Label_Operatore");
        }

        public void loadRes_wpUSERPROD()
        {
            parent.header4.Title = res.GetString("Titolo");
            parent.lbl_titoloUserprod.Text = res.GetString("wpStrumentiCliente_Titolo");
            parent.lbl_decrizioneUserprod.Text = res.GetString("wpStrumentiCliente_Sottotitolo");
        }

        public void loadRes_wpAUTODIAGNOSIS_1()
        {
            parent.header5.Title = res.GetString("Titolo");
            parent.lbl_titoloAutodiagnosiS_1.Text = res.GetString("wpAutodia1_Label_Titolo");
            // The subtitle key of the first oscilloscope page also fills the first page of the
            // autodiagnosis, measurement, TPMS, signal, gas, battery, TNET and RC3 families, so
            // editing that one resource changes all of them.
            parent.lbl_descrizioneAutodiagnosiS_1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }

        public void loadRes_wpAUTODIAGNOSIS_2()
        {
            parent.header6.Title = res.GetString("Titolo");
            parent.lbl_titoloAutodiagnosiS_2.Text = res.GetString("wpAutodia2_Label_Titolo");
            parent.lbl_descrizioneAutodiagnosiS_2.Text = res.GetString("wpAutodia2_Label_Sottotitolo");
        }

        public void loadRes_wpAUTODIAGNOSIS_3()
        {
            parent.header7.Title = res.GetString("Titolo");
            parent.lbl_titoloAutodiagnosiS_3.Text = res.GetString("wpAutodia3_Label_Titolo");
            parent.lbl_descrizioneAutodiagnosiS_3.Text = res.GetString("wpAutodia3_Label_Sottotitolo");
        }

        public void loadRes_wpMISURE1()
        {
            parent.header8.Title = res.GetString("Titolo");
            parent.lbl_titoloMisure1.Text = res.GetString("wpInizio_Label_nome_MISURE");
            parent.lbl_descrizioneMisure1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }

        public void loadRes_wpMISURE2()
        {
            parent.header9.Title = res.GetString("Titolo");
            parent.lbl_titoloMisure2.Text = res.GetString("wpMisure2_Label_Titolo");
            parent.lbl_descrizioneMisure2.Text = res.GetString("wpMisure2_Label_Sottotitolo");
        }

        public void loadRes_wpMISURE3()
        {
            parent.header10.Title = res.GetString("Titolo");
            // This third measurement page writes to controls whose names end in 4 and reads the
            // wpMisure4 keys.
            parent.lbl_titoloMisure4.Text = res.GetString("wpMisure4_Label_Titolo");
            parent.lbl_descrizioneMisure4.Text = res.GetString("wpMisure4_Label_Sottotitolo");
        }

        public void loadRes_wpOscillo1()
        {
            parent.header25.Title = res.GetString("Titolo");
            parent.lbl_titoloOscilloS_1.Text = res.GetString("wpInizio_Label_nome_OSCILLO");
            parent.lbl_descrizioneOscilloS_1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }

        public void loadRes_wpOscillo2()
        {
            parent.header24.Title = res.GetString("Titolo");
            parent.lbl_titoloOscilloS_2.Text = res.GetString("wpOscillo2_Label_Titolo");
            parent.lbl_descrizioneOscilloS_2.Text = res.GetString("wpOscillo2_Label_Sottotitolo");
        }

        public void loadRes_wpOscillo3()
        {
            parent.header26.Title = res.GetString("Titolo");
            parent.lbl_titoloOscilloS_4.Text = res.GetString("wpOscillo4_Label_Titolo");
            // The third autodiagnosis subtitle key is also used by the third oscilloscope and
            // third signal pages.
            parent.lbl_descrizioneOscilloS_4.Text = res.GetString("wpAutodia3_Label_Sottotitolo");
        }

        public void loadRes_wpTpms1()
        {
            parent.header28.Title = res.GetString("Titolo");
            parent.lbl_titoloTpmsS_1.Text = res.GetString("wpInizio_Label_nome_TPMS");
            parent.lbl_sottotitoloTpmsS_1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }

        public void loadRes_wpTpms2()
        {
            parent.header29.Title = res.GetString("Titolo");
            // The second TPMS page's title is cleared rather than read from resources.
            parent.lbl_titoloTpmsS_2.Text = "";
            parent.lbl_sottotitoloTpmsS_2.Text = res.GetString("wpTpms2_Label_Sottotitolo");
        }

        public void loadRes_wpTpms3()
        {
            parent.header30.Title = res.GetString("Titolo");
            parent.lbl_titoloTpmsS_3.Text = res.GetString("wpTpms3_Label_Titolo");
            // The third TPMS subtitle reuses the wpMisure4 key shown on the third measurement
            // page.
            parent.lbl_sottotitoloTpmsS_3.Text = res.GetString("wpMisure4_Label_Sottotitolo");
        }


        public void loadRes_wpSignal1()
        {
            parent.header18.Title = res.GetString("Titolo");
            parent.lbl_titoloSignal1.Text = res.GetString("wpInizio_Label_nome_SIGNAL");
            parent.lbl_descrizioneSignal1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }

        public void loadRes_wpSignal2()
        {
            parent.header23.Title = res.GetString("Titolo");
            parent.lbl_titoloSignal2.Text = res.GetString("wpSignal2_Label_Titolo");
            parent.lbl_descrizioneSignal2.Text = res.GetString("wpSignal2_Label_Sottotitolo");
        }

        public void loadRes_wpSignal3()
        {
            parent.header27.Title = res.GetString("Titolo");
            parent.lbl_titoloSignal3.Text = res.GetString("wpSignal3_Label_Titolo");
            parent.lbl_descrizioneSignal3.Text = res.GetString("wpAutodia3_Label_Sottotitolo");
        }

        public void loadRes_wpGAS1()
        {
            parent.header11.Title = res.GetString("Titolo");
            parent.lbl_titoloGas1.Text = res.GetString("wpGas1_Label_Titolo");
            parent.lbl_descrizioneGas1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }

        public void loadRes_wpGAS2()
        {
            parent.header12.Title = res.GetString("Titolo");
            parent.lbl_titoloGas2.Text = res.GetString("wpGas2_Label_Titolo");
            parent.lbl_descrizioneGas2.Text = res.GetString("wpGas2_Label_Sottotitolo");
        }

        public void loadRes_wpGAS3()
        {
            parent.header13.Title = res.GetString("Titolo");
            parent.lbl_titoloGas3.Text = res.GetString("wpGas3_Label_Titolo");
            parent.lbl_descrizioneGas3.Text = res.GetString("wpGas3_Label_Sottotitolo");
        }

        public void loadRes_wpBATT_1()
        {
            parent.header14.Title = res.GetString("Titolo");
            parent.lbl_titoloBatt1.Text = res.GetString("wpBatt1_Label_Titolo");
            parent.lbl_descrizioneBatt1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }

        public void loadRes_wpBATT_2()
        {
            parent.header15.Title = res.GetString("Titolo");
            // All three battery pages show the same wpBatt1 title key and differ only in subtitle;
            // the TNET and RC3 pages follow the same pattern with their own title key.
            parent.lbl_titoloBatt2.Text = res.GetString("wpBatt1_Label_Titolo");
            parent.lbl_descrizioneBatt2.Text = res.GetString("wpBatt2_Label_Sottotitolo");
        }

        public void loadRes_wpBATT_3()
        {
            parent.header3.Title = res.GetString("Titolo");
            parent.lbl_titoloBatt3.Text = res.GetString("wpBatt1_Label_Titolo");
            parent.lbl_descrizioneBatt3.Text = res.GetString("wpBatt3_Label_Sottotitolo");
        }

        public void loadRes_wpTNET1()
        {
            parent.header1.Title = res.GetString("Titolo");
            parent.lbl_titoloTnet1.Text = res.GetString("wpTnet1_Label_Titolo");
            parent.lbl_descrizioneTnet1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }

        public void loadRes_wpTNET2()
        {
            parent.header16.Title = res.GetString("Titolo");
            parent.lbl_titoloTnet2.Text = res.GetString("wpTnet1_Label_Titolo");
            parent.lbl_descrizioneTnet2.Text = res.GetString("wpTnet2_Label_Sottotitolo");
        }

        public void loadRes_wpTNET3()
        {
            parent.header20.Title = res.GetString("Titolo");
            parent.lbl_titoloTnet3.Text = res.GetString("wpTnet1_Label_Titolo");
            parent.lbl_descrizioneTnet3.Text = res.GetString("wpTnet3_Label_Sottotitolo");
        }

        public void loadRes_wpRC3_1()
        {
            parent.headerRC3_1.Title = res.GetString("Titolo");
            parent.lbl_titoloRc3_1.Text = res.GetString("wpRC3_Label_Titolo");
            parent.lbl_descrizioneRc3_1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }

        public void loadRes_wpRC3_2()
        {
            parent.headerRC3_2.Title = res.GetString("Titolo");
            parent.lbl_titoloRc3_2.Text = res.GetString("wpRC3_Label_Titolo");
            parent.lbl_descrizioneRc3_2.Text = res.GetString("wpRC3_2_Label_Sottotitolo");
        }

        public void loadRes_wpRC3_3()
        {
            parent.headerRC3_3.Title = res.GetString("Titolo");
            parent.lbl_titoloRc3_3.Text = res.GetString("wpRC3_Label_Titolo");
            parent.lbl_descrizioneRc3_3.Text = res.GetString("wpRC3_3_Label_Sottotitolo");
        }

        public void loadRes_wpCOM()
        {
            parent.header17.Title = res.GetString("Titolo");
            parent.lbl_titoloCom.Text = res.GetString("wpCOM_Titolo");
            parent.lb_descrizioneCOM.Text = res.GetString("wpCOM_Label_Combo");
            // The search button text is the only button caption set on the COM page.
            parent.buttonCercaCOM.Text = res.GetString("wpCOM_Btn_Cerca");
        }

        public void loadRes_wpSTART()
        {
            // The start page gets no header title here; headerSTART is filled later by
            // LoadTitleHeader, and the same holds for the end page.
            parent.tLabel_wpstart1.Text = res.GetString("wpInizio_Label_Iniziale");
            parent.tLabel_wpstart3.Text = res.GetString("wpInizio_Label_info1");
            parent.tLabel_wpstart4.Text = res.GetString("wpInizio_Label_info2");
        }

        public void loadRes_wpEND()
        {
            parent.tLabel_wpend1.Text = res.GetString("wpEnd_info1");
            parent.tLabel_wpend2.Text = res.GetString("wpEnd_info2");
        }

        public void loadRes_wpFine()
        {
            parent.header22.Title = res.GetString("Titolo");
            // The last page's heading goes into the info container's PageTitle rather than into a
            // label.
            parent.infoContainer3.PageTitle = res.GetString("wpFine_Titolo");
            parent.lbl_descrizione.Text = res.GetString("wpFine_info2");
            parent.checkBox4.Text = res.GetString("wpFine_checkbx_report");
        }

        /// <summary>
        /// Writes the single "Titolo" text to every header on the form, including header19,
        /// headerSTART and headerEND, which no page loader sets.
        /// </summary>
        private void LoadTitleHeader()
        {
            string title = res.GetString("Titolo");
            parent.header1.Title = title;
            parent.header2.Title = title;
            parent.header3.Title = title;
            parent.header4.Title = title;
            parent.header5.Title = title;
            parent.header6.Title = title;
            parent.header7.Title = title;
            parent.header8.Title = title;
            parent.header9.Title = title;
            parent.header10.Title = title;
            parent.header11.Title = title;
            parent.header12.Title = title;
            parent.header13.Title = title;
            parent.header14.Title = title;
            parent.header15.Title = title;
            parent.header16.Title = title;
            parent.header17.Title = title;
            parent.header18.Title = title;
            parent.header19.Title = title;
            parent.header20.Title = title;
            parent.header21.Title = title;
            parent.header22.Title = title;
            parent.header23.Title = title;
            parent.header24.Title = title;
            parent.header25.Title = title;
            parent.header26.Title = title;
            parent.header27.Title = title;
            parent.headerRC3_1.Title = title;
            parent.headerRC3_2.Title = title;
            parent.headerRC3_3.Title = title;
            parent.headerSTART.Title = title;
            parent.headerEND.Title = title;
        }

        /// <summary>
        /// Not called from loadRes; whoever creates a ShowOtherButton calls this to give it the two
        /// texts held in strShowOther and strReturn.
        /// </summary>
        public void loadRes_ButtonShowAllInstrument(ShowOtherButton btShowAll)
        {
            btShowAll.strShowOther = res.GetString("wpUserProd_Label_ShowAll");
            btShowAll.strReturn = res.GetString("wpUserProd_Label_Hide");
        }
    }
}
