/*
 * Handles leaving the user-products page and moving through the first three autodiagnosis pages of
 * the wizard. Leaving the products page with Next writes the chosen products into
 * configurationWizardXML. It then builds sequenza, the ordered list of configuration pages to
 * visit, from one of two sources: the ticked quick-menu boxes, or, when no box is ticked, the
 * kinds of instrument found among the chosen products, filtered by currentCategory and
 * currentLogo. Each page is added only after its configuration object is created and its first
 * step filled. The autodiagnosis handlers use configCorrente, set on entering page 1, to find the
 * page that follows autodiagnosis in sequenza. They route between the instrument, module and
 * communication pages and save the XML on the way.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Security.AccessControl;
using System.Resources;
using Gui.Wizard;
using PrineVio.Wizard;
using PrineVio.Tools;
using PrineVio.Configurations;
using Microsoft.Win32;

namespace PrineVio
{
    public partial class WizardForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs when Next is pressed on wpUSERPROD and picks the next page through e.Page. Leaving
        /// e.Page as wpUSERPROD keeps the user on the products page.
        /// </summary>
        private void wpUSERPROD_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpUSERPROD_CloseFromNext");
            Log.writeLog("Scrivo prodotti selezionati in configurationwizard.xml");
            // RemoveAll clears the children (and attributes) of the userproducts node first, so
            // products from an earlier pass through this page do not pile up when the list is
            // rewritten.
            configurationWizardXML.SelectSingleNode("//userproducts").RemoveAll();
            // The selection is read from both the visible and the hidden product flow panels, not
            // only from the panel on screen.
            productImg[] userSelectedProductImg = releaseManager.getUserProduct(flp_productsVisible, flp_productsUnvisible);
            // UserSelectedProd is the field that the standard branch below and isUserProduct read,
            // so it must be assigned before either runs.
            UserSelectedProd = getSelectedItems(userSelectedProductImg);
            // Each selected product becomes one element whose text and id attribute are both the
            // product ID. For example, ID X gives <product id="X">X</product> under userproducts.
            for (int i = 0; i < UserSelectedProd.Length; i++)
            {
                String test = UserSelectedProd[i].getProductID();
                XmlNode InstrumentNode = configurationWizardXML.CreateElement("product");
                configurationWizardXML.SelectSingleNode("//userproducts").AppendChild(InstrumentNode);
                InstrumentNode.InnerText = test;
                ((XmlElement)InstrumentNode).SetAttribute("id", test);
            }
            // The product list is saved before any branching, so it is written even when the user
            // is later sent back to this page.
            saveCfgWizardXML();
            //-----------------------------------
            //QUICK MENU configuration
            //-----------------------------------
            if (cbxA.Checked || cbxG.Checked || cbxM.Checked || cbxOscilloscopio.Checked || cbxSignal.Checked
                || cbxAvviamentoRicarica.Checked || cbxT.Checked || cbxRC3.Checked || cbxTpms.Checked)
            {
                Log.writeLog("Configurazione da quick menu");
                // sequenza is rebuilt from scratch on every Next. In this branch pages are
                // appended in the order autodiagnosis, oscilloscope, signal, multimeter, gas,
                // battery, RC3, TNet, TPMS, and only for ticked boxes.
                sequenza = new System.Collections.ArrayList();
                // Despite its name, this flag becomes true when a ticked box has no matching
                // product. At the end it keeps the user on wpUSERPROD.
                bool inputConfCorrect = false;

#region AUTODIAGNOSIS configuration
                if (cbxA.Checked)
                {
                    Log.writeLog("Configurazione da quick menu: ck autodia checked");
                    sequenza.Add(wpAUTODIAGNOSIS_1);
                    autodiaConf = new AutodiaConf(this);
                    // loadProductsImages fills prodAutodia, which the loop below checks. It must
                    // run before the check, or the check would read the previous contents.
                    autodiaConf.loadProductsImages();//settaggio di prodAutodia( valorizza prodAutodia)
                    //Se non ci sono prodotti Autodia_OK presenti chiedo di resettare il choice!
                    bool found = false;
                    // A ticked category counts as valid only if at least one non-null product
                    // image was loaded for it. An array of all nulls is treated like an empty one.
                    foreach (productImg p in prodAutodia)
                    {
                        if (p != null)
                            found = true;
                    }
                    if (!found)
                    {
                        inputConfCorrect = true;//se il prog viene chiuso in wpautodia perche non è stato selezionato nessun strumento autodia sarà inputconfcorrect true
                        // Removes the page added just above, which is always the last entry at
                        // this point. A ticked category with no products therefore adds no page.
                        sequenza.RemoveAt(sequenza.Count - 1);//rimuovo wpAUTODIA_1 che è stata precedentemente inserita
                                                              //Reset choice
                        string tmp = _resourcemgr.GetString("strumentoErratoA");
                        // One error box is shown per ticked category that has no products, so
                        // several boxes can appear in a row.
                        MsgBoxExt.ShowMyMessagebox(tmp, _resourcemgr.GetString("Titolo"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
#endregion

#region OSCILLOSCOPE configuration
                // Same pattern as autodiagnosis: GraficaStep1 fills listPanelOscillo1, which is
                // then checked for a non-null entry, and the page is removed again if none is
                // found.
                if (cbxOscilloscopio.Checked)
                {
                    Log.writeLog("Configurazione da quick menu: ck oscillo checked");
                    sequenza.Add(wpOscillo1);
                    oscilloConf = new OscilloConf(this);
                    // Must run before the loop below, which reads the list this call fills.
                    oscilloConf.GraficaStep1();
                    //Se non ci sono prodotti Oscillo_OK presenti chiedo di resettare il choice!
                    bool found = false;
                    foreach (productImg p in this.listPanelOscillo1)
                    {
                        if (p != null)
                            found = true;
                    }
                    if (!found)
                    {
                        inputConfCorrect = true;
                        sequenza.RemoveAt(sequenza.Count - 1);
                        //Reset choice
                        string tmp = _resourcemgr.GetString("strumentoErratoO");
                        MsgBoxExt.ShowMyMessagebox(tmp, _resourcemgr.GetString("Titolo"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
#endregion

#region SIGNAL GENERATOR configuration
                if (cbxSignal.Checked)
                {
                    Log.writeLog("Configurazione da quick menu: ck signal checked");
                    sequenza.Add(wpSignal1);
                    generatoreSegnaliConf = new GeneratoreSegnaliConf(this);
                    // Fills listPanelSignal1, which the loop below checks for a non-null entry.
                    generatoreSegnaliConf.GraficaStep1();
                    //Se non ci sono prodotti Signal_OK presenti chiedo di resettare il choice!
                    bool found = false;
                    foreach (productImg p in this.listPanelSignal1)
                    {
                        if (p != null)
                            found = true;
                    }
                    if (!found)
                    {
                        inputConfCorrect = true;
                        sequenza.RemoveAt(sequenza.Count - 1);
                        //Reset choice
                        string tmp = _resourcemgr.GetString("strumentoErratoS");
                        MsgBoxExt.ShowMyMessagebox(tmp, _resourcemgr.GetString("Titolo"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
#endregion

#region MULTIMETER configuration
                if (cbxM.Checked)
                {
                    Log.writeLog("Configurazione da quick menu: ck misure checked");
                    sequenza.Add(wpMISURE1);
                    misureConf = new MisureConf(this);
                    // Fills listPanelMisure1, the list checked below.
                    misureConf.GraficaStep1();
                    //Se non ci sono prodotti Multimetri_OK presenti chiedo di resettare il choice!
                    bool found = false;
                    foreach (productImg p in this.listPanelMisure1)
                    {
                        if (p != null)
                            found = true;
                    }
                    if (!found)
                    {
                        inputConfCorrect = true;
                        sequenza.RemoveAt(sequenza.Count - 1);
                        //Reset choice
                        string tmp = _resourcemgr.GetString("strumentoErratoM");
                        MsgBoxExt.ShowMyMessagebox(tmp, _resourcemgr.GetString("Titolo"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
#endregion
#region GAS TESTING configuration
                if (cbxG.Checked)
                {
                    Log.writeLog("Configurazione da quick menu: ck gas checked");
                    sequenza.Add(wpGAS1);
                    gasConf = new GasTestConf(this);
                    // Fills listPanelGas1, the list checked below.
                    gasConf.GraficaStep1();
                    //Se non ci sono prodotti GAS_OK presenti chiedo di resettare il choice!
                    bool found = false;
                    foreach (productImg p in this.listPanelGas1)
                    {
                        if (p != null)
                            found = true;
                    }
                    if (!found)
                    {
                        inputConfCorrect = true;
                        sequenza.RemoveAt(sequenza.Count - 1);
                        //Reset choice
                        string tmp = _resourcemgr.GetString("strumentoErratoG");
                        MsgBoxExt.ShowMyMessagebox(tmp, _resourcemgr.GetString("Titolo"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
#endregion

#region START CHARGING
                if (cbxAvviamentoRicarica.Checked)
                {
                    Log.writeLog("Configurazione da quick menu: ck ricarica checked");
                    sequenza.Add(wpBATT1);
                    // The battery page and the TNet page further down both use AvvRicaricaConf.
                    // They differ only in the flag passed to GraficaStep1 (true here) and in the
                    // list they fill.
                    battConf = new AvvRicaricaConf(this);
                    battConf.GraficaStep1(true);
                    //Se non ci sono prodotti BATT_OK presenti chiedo di resettare il choice!
                    bool found = false;
                    foreach (productImg p in this.listPanelBatt1)
                    {
                        if (p != null)
                            found = true;
                    }
                    if (!found)
                    {
                        inputConfCorrect = true;
                        sequenza.RemoveAt(sequenza.Count - 1);
                        //Reset choice
                        string tmp = _resourcemgr.GetString("strumentoErratoR");
                        MsgBoxExt.ShowMyMessagebox(tmp, _resourcemgr.GetString("Titolo"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
#endregion

#region TACHOMETER configuration
                if (cbxRC3.Checked)
                {
                    Log.writeLog("Configurazione da quick menu: ck rc3 checked");
                    sequenza.Add(wpRC3_1);
                    ctgConf = new ContagiriConf(this);
                    // Fills listPanelRC3_1, the list checked below.
                    ctgConf.GraficaStep1();
                    //Se non ci sono prodotti RC3_OK presenti chiedo di resettare il choice!
                    bool found = false;
                    foreach (productImg p in this.listPanelRC3_1)
                    {
                        if (p != null)
                            found = true;
                    }
                    if (!found)
                    {
                        inputConfCorrect = true;
                        sequenza.RemoveAt(sequenza.Count - 1);
                        //Reset choice
                        string tmp = _resourcemgr.GetString("strumentoErratoRC3");
                        MsgBoxExt.ShowMyMessagebox(tmp, _resourcemgr.GetString("Titolo"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
#endregion

#region VEHICLE NETWORK TESTER configuration
                if (cbxT.Checked)
                {
                    Log.writeLog("Configurazione da quick menu: ck tnet checked");
                    sequenza.Add(wpTNET1);
                    // A second AvvRicaricaConf instance, kept in tnetConf and separate from
                    // battConf, set up with false. It fills listPanelTnet1.
                    tnetConf = new AvvRicaricaConf(this);
                    tnetConf.GraficaStep1(false);
                    //Se non ci sono prodotti TNET_OK presenti chiedo di resettare il choice!
                    bool found = false;
                    foreach (productImg p in this.listPanelTnet1)
                    {
                        if (p != null)
                            found = true;
                    }
                    if (!found)
                    {
                        inputConfCorrect = true;
                        sequenza.RemoveAt(sequenza.Count - 1);
                        //Reset choice
                        string tmp = _resourcemgr.GetString("strumentoErratoT");
                        MsgBoxExt.ShowMyMessagebox(tmp, _resourcemgr.GetString("Titolo"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
#endregion
                if (cbxTpms.Checked)
                {
                    Log.writeLog("Configurazione da quick menu: ck tpms checked");
                    sequenza.Add(wpTpms1);
                    tpmsConf = new TpmsConf(this);
                    // Fills listPanelTPMS_1, the list checked below.
                    tpmsConf.GraficaStep1();
                    bool found = false;
                    foreach (productImg p in this.listPanelTPMS_1)
                    {
                        if (p != null)
                            found = true;
                    }
                    if (!found)
                    {
                        inputConfCorrect = true;
                        sequenza.RemoveAt(sequenza.Count - 1);
                        //Reset choice
                        string tmp = _resourcemgr.GetString("strumentoErratoTPMS");
                        MsgBoxExt.ShowMyMessagebox(tmp, _resourcemgr.GetString("Titolo"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Any ticked category without products keeps the user on the products page, even
                // if other ticked categories did add pages.
                if (inputConfCorrect)
                {
                    e.Page = wpUSERPROD;
                }
                // This is also reached when every ticked category lacked products. The warning is
                // then shown in addition to the earlier error boxes.
                if (sequenza.Count == 0)
                {
                    String message = _resourcemgr.GetString("wizard_message4");
                    Gui.Wizard.MsgBoxExt.ShowMyMessagebox(this, message, _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Page = wpUSERPROD;
                }
                else if (!inputConfCorrect)
                {
                    // Only when every ticked category had products does the wizard go to the first
                    // page of the sequence.
                    e.Page = (WizardPage)sequenza[0];
                }

            }
            //-----------------------------------
            //STANDARD Config
            //-----------------------------------
            else
            {
                // No quick-menu box is ticked, so the pages are derived from the kinds of
                // instrument among the selected products.
                Log.writeLog("Standard config NO quick menu");
                //Resetto settaggio precedente
                bool found_A = false;
                bool found_O = false;
                bool found_S = false;
                bool found_M = false;
                bool found_RC3 = false;
                bool found_batt = false;
                bool found_smoke = false;
                bool found_tnet = false;
                bool found_cuffie = false;
                bool found_tpms = false;
                // The userproducts node is cleared and rewritten from the same UserSelectedProd
                // list while the flags are computed, then saved again.
                configurationWizardXML.SelectSingleNode("//userproducts").RemoveAll();
                for (int i = 0; i < UserSelectedProd.Length; i++)
                {
                    String test = UserSelectedProd[i].getProductID();
                    XmlNode InstrumentNode = configurationWizardXML.CreateElement("product");
                    configurationWizardXML.SelectSingleNode("//userproducts").AppendChild(InstrumentNode);
                    InstrumentNode.InnerText = test;
                    ((XmlElement)InstrumentNode).SetAttribute("id", test);
                    if (!found_A)
                        found_A = idProdMgr.isAutodiaInstr(test);
                    // Logo 7 suppresses the oscilloscope, signal and multimeter pages even when a
                    // matching instrument is selected.
                    if (!found_O)
                        found_O = idProdMgr.isOscilloInstr(test) && (currentLogo != 7);//il logo7 è escluso da questi controlli
                    if (!found_S)
                        found_S = idProdMgr.isSignalInstr(test) && (currentLogo != 7);
                    if (!found_M)
                        found_M = idProdMgr.isMeasureInstr(test) && (currentLogo != 7);
                    // The RC3 page and the smoke/gas page are never added in the AGRI category.
                    if (!found_RC3)
                        found_RC3 = currentCategory != Tools.COMPONENT.BRAND_COMPONENT_AGRI && idProdMgr.isCTGInstr(test);
                    if (!found_smoke)
                        found_smoke = currentCategory != Tools.COMPONENT.BRAND_COMPONENT_AGRI && idProdMgr.isSmokeInstr(test);

                    // In AGRI a battery-probe instrument sets found_batt whatever the logo. In the
                    // other categories the checks below also require currentLogo != 2.
                    if (!found_batt)
                        found_batt = currentCategory == Tools.COMPONENT.BRAND_COMPONENT_AGRI && idProdMgr.isBatteryProbeInstr(test); //in agri batteria proviene dallo strumento generico se no  arriva da available instrument
                    if (!found_tnet)
                        found_tnet = currentCategory == Tools.COMPONENT.BRAND_COMPONENT_AGRI && idProdMgr.isTNetInstr(test);

                    //aggiunta conferma di bike
                    if (!found_batt)
                        found_batt = currentCategory == Tools.COMPONENT.BRAND_COMPONENT_BIKE && idProdMgr.isBatteryProbeInstr(test) && currentLogo != 2 && (currentLogo != 7);
                    // Example: category TRUCK, logo 1, and a battery-probe product gives
                    // found_batt true here. The same product with logo 2 leaves it false, because
                    // every non-AGRI battery check also requires logo != 2.
                    if (!found_batt)
                        found_batt = currentCategory == Tools.COMPONENT.BRAND_COMPONENT_TRUCK && idProdMgr.isBatteryProbeInstr(test) && currentLogo != 2;
                    if (!found_tnet)
                        found_tnet = currentCategory == Tools.COMPONENT.BRAND_COMPONENT_TRUCK && idProdMgr.isTNetInstr(test) && currentLogo != 2;
                    if (!found_batt)
                        found_batt = currentCategory == Tools.COMPONENT.BRAND_COMPONENT_CAR && idProdMgr.isBatteryProbeInstr(test) && currentLogo != 2;
                    if (!found_tnet)
                        found_tnet = currentCategory == Tools.COMPONENT.BRAND_COMPONENT_CAR && idProdMgr.isTNetInstr(test) && currentLogo != 2;
                    if (!found_batt)
                        found_batt = currentCategory == Tools.COMPONENT.BRAND_COMPONENT_MARINE && idProdMgr.isBatteryProbeInstr(test) && currentLogo != 2;

                    //ritentivit_blu: questo è il caso della blu ovvero non c'è stato il commitment autodia di inserire il logo blu
                    if (!found_batt)
                        found_batt = currentCategory != Tools.COMPONENT.BRAND_COMPONENT_AGRI && blu && idProdMgr.isBatteryProbeInstr(test) && currentLogo != 2;
                    // With blu set, battery and TNet instruments count in any category except
                    // AGRI, still only when the logo is not 2.
                    if (!found_tnet)
                        found_tnet = currentCategory != Tools.COMPONENT.BRAND_COMPONENT_AGRI && blu && idProdMgr.isTNetInstr(test) && currentLogo != 2;

                    // The headphones page is only considered when currentLogo is 1.
                    if (!found_cuffie)
                        found_cuffie = currentLogo == 1 && idProdMgr.isCuffieInstrument(test);
                    // TPMS has no category or logo condition: any TPMS instrument adds its page.
                    if (!found_tpms)
                        found_tpms = idProdMgr.isTpmsInstrument(test);
                }
                saveCfgWizardXML();
                // In this branch the order is autodiagnosis, oscilloscope, signal, multimeter,
                // RC3, battery, TNet, gas, headphones, TPMS. The gas step sits later here than in
                // the quick-menu branch.
                sequenza = new System.Collections.ArrayList();
                if (found_A)
                {
                    sequenza.Add(wpAUTODIAGNOSIS_1);
                    autodiaConf = new AutodiaConf(this);
                    autodiaConf.loadProductsImages();//settaggio di prodAutodia( valorizza prodAutodia)
                }
                if (found_O)
                {
                    sequenza.Add(wpOscillo1);
                    oscilloConf = new OscilloConf(this);
                    oscilloConf.GraficaStep1();
                }
                if (found_S)
                {
                    sequenza.Add(wpSignal1);
                    generatoreSegnaliConf = new GeneratoreSegnaliConf(this);
                    generatoreSegnaliConf.GraficaStep1();
                }
                if (found_M)
                {
                    sequenza.Add(wpMISURE1);
                    misureConf = new MisureConf(this);
                    misureConf.GraficaStep1();
                }
                if (found_RC3)
                {
                    sequenza.Add(wpRC3_1);
                    ctgConf = new ContagiriConf(this);
                    ctgConf.GraficaStep1();
                }
                if (found_batt)
                {
                    sequenza.Add(wpBATT1);
                    battConf = new AvvRicaricaConf(this);
                    battConf.GraficaStep1(true);
                }
                if (found_tnet)
                {
                    sequenza.Add(wpTNET1);
                    tnetConf = new AvvRicaricaConf(this);
                    tnetConf.GraficaStep1(false);
                }
                // found_smoke leads to the gas page wpGAS1.
                if (found_smoke)
                {
                    sequenza.Add(wpGAS1);
                    gasConf = new GasTestConf(this);
                    gasConf.GraficaStep1();
                }
                if (found_cuffie)
                {
                    // The headphones page has no configuration object. Its communication data is
                    // loaded into the page directly.
                    sequenza.Add(wpCuffie);
                    loadComunicationWpCuffie(wpCuffie);
                }
                if (found_tpms)
                {
                    sequenza.Add(wpTpms1);
                    tpmsConf = new TpmsConf(this);
                    tpmsConf.GraficaStep1();
                }
                //Se non ci sono prodotti standard presenti chiedo di resettare il choice!
                if (sequenza.Count == 0)
                {
                    // No selected product maps to any configuration page, so the user is warned
                    // and kept on the products page.
                    String message = _resourcemgr.GetString("wizard_message4");
                    Gui.Wizard.MsgBoxExt.ShowMyMessagebox(this, message, _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Page = wpUSERPROD;
                }
                else
                {
                    // The first page in sequenza is shown next. Later pages are reached through
                    // configCorrente + 1 in the page handlers.
                    e.Page = (WizardPage)sequenza[0];
                }
            }
        }

        /// <summary>
        /// Runs on every exit from wpUSERPROD, whether by Next or by Back, and calls setfocusNEXT
        /// on wizard1.
        /// </summary>
        private void wpUSERPROD_Leave(object sender, EventArgs e)
        {
            this.wizard1.setfocusNEXT();
        }


        //--------------------------
        //AUTODIAGNOSIS EVENT HANDLER
        //--------------------------

        //ritorna true se name è tra i prodotti selezionati dall'utente
        public bool isUserProduct(String name)
        {
            // The match is case-insensitive in the current UI culture. The loop does not stop at
            // the first match, and the result is true if any selected product ID matches. With no
            // selected products it returns false. name must not be null when any product is
            // selected, because it is upper-cased on every pass.
            bool user = false;
            for (int i = 0; i < UserSelectedProd.Length; i++)
            {
                if (UserSelectedProd[i].getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == name.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                    user = true; ;
            }
            return user;
        }
        private void wpAUTODIAGNOSIS_1_Enter(object sender, EventArgs e)
        {
            // Records this page's index in sequenza. The forward handlers use configCorrente + 1
            // to find the page after autodiagnosis.
            configCorrente = getPositionInSequence(wpAUTODIAGNOSIS_1);
        }

        private void wpAUTODIAGNOSIS_1_CloseFromBack(object sender, PageEventArgs e)
        {
            // Back from the first autodiagnosis page always returns to the products page, wherever
            // autodiagnosis sits in sequenza.
            e.Page = wpUSERPROD;
        }

        private void wpAUTODIAGNOSIS_1_CloseFromNext(object sender, PageEventArgs e)
        {
          
            Log.writeLog("wpAUTODIAGNOSIS_1_CloseFromNext");
            // Validation runs on the page's flow panel. On failure the user chooses whether to
            // retry or end the wizard.
            if (releaseManager.wpValidation(wpAUTODIAGNOSIS_1._flowPanel))
            {
                // The chosen instrument is written to the XML first, and its old communication and
                // serial entries are then erased, before the modules and communication pages are
                // prepared.
                autodiaConf.setXMLinstrument();//viene messo lo strumento scelto nel file xml
                eraseComAutodia();
                eraseSerialInstrumentAutodia();//cancella la seriale se è stampata
                String instrument = autodiaConf.selectedInstrument.getProductID();
                bool skip = this.releaseManager.skipModuli(instrument);
                // Module images are loaded even when the modules page may be skipped, because the
                // autosearch path below can still route to wpAUTODIAGNOSIS_2.
                autodiaConf.loadModulesImages(wpAUTODIAGNOSIS_2, instrument);//carica le immagini moduli nella pagina del wizard moduli
                if (!skip)
                {
                    e.Page = wpAUTODIAGNOSIS_2;
                }
                else
                {
                    // The count returned here decides the route below: a positive value shows a
                    // page, and zero or less jumps past autodiagnosis.
                    int autosearch = autodiaConf.loadComunicationImages(wpAUTODIAGNOSIS_3, instrument);//vengo scelte le immagini comunicazioni
                    WizardPage afterAutodiaPage;
                    // Example: with sequenza [autodiagnosis, oscilloscope] and configCorrente 0,
                    // the next page is wpOscillo1. With configCorrente 1, 2 >= 2, so it is wpFine.
                    if (configCorrente + 1 >= sequenza.Count)
                        afterAutodiaPage = wpFine;
                    else
                        afterAutodiaPage = (WizardPage)sequenza[configCorrente + 1];
                    string title = _resourcemgr.GetString("wpInizio_Config_Titolo");
                    string subtitle = _resourcemgr.GetString("wpAutodia1_Label_Titolo");
                    string texthead = _resourcemgr.GetString("wpInizio_Label_nome_AUTODIA");

                    // Prepares the end-of-section page, with wpAUTODIAGNOSIS_3 as the page it is
                    // entered from and afterAutodiaPage as the one it leads to.
                    setWpEND(title, subtitle, texthead, afterAutodiaPage.FrendlyName, wpAUTODIAGNOSIS_3, afterAutodiaPage);
                    if (autosearch > 0)
                    {
                        // For these listed instrument IDs the modules are written to the XML right
                        // away and the modules page is skipped. Any other instrument goes to the
                        // modules page even though skipModuli returned true.
                        if (instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_003" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_040" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_043" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_039" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_049" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_050" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_051" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_052" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_055" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_061" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_056" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_047" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_006" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_004" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_005" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_059" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_060" || instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_066")
                        {
                            autodiaConf.setXMLmodules();
                            e.Page = wpAUTODIAGNOSIS_3;
                        }
                        else
                            e.Page = wpAUTODIAGNOSIS_2;
                    }
                    else
                    {
                        // With nothing to show, the wizard jumps straight to the next configured
                        // page, or to wpFine when autodiagnosis is last. The communication
                        // settings are then set through setWpCOM.
                        if (configCorrente + 1 >= sequenza.Count)
                            goToPage(wpFine.Name);
                        else goToPage(((WizardPage)sequenza[configCorrente + 1]).Name);
                        setWpCOM(PATH_TO_AUTODIA_COM, PATH_TO_AUTODIA_INSTR, wpAUTODIAGNOSIS_1, wpSTART);
                    }
                }
                // Saved on every validated path, after the branch has written its XML changes.
                saveCfgWizardXML();
            }
            else
            {
                 String message = _resourcemgr.GetString("wizard_message11");
                 // Yes keeps the user on the instrument page. No prepares the final pages and
                 // jumps to wpEND, leaving the rest of sequenza unvisited.
                 DialogResult result = Gui.Wizard.MsgBoxExt.ShowMyMessagebox(this, message, _resourcemgr.GetString("Titolo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                        e.Page = wpAUTODIAGNOSIS_1;
                    else
                    {
                        string title = _resourcemgr.GetString("wpInizio_Config_Titolo");
                        string subtitle = _resourcemgr.GetString("wpAutodia1_Label_Titolo");
                        string texthead = _resourcemgr.GetString("wpInizio_Label_nome_AUTODIA");

                        setWpFine(wpAUTODIAGNOSIS_1);
                        setWpEND(title, subtitle, texthead, wpEND.FrendlyName, wpAUTODIAGNOSIS_1, this.wpFine);
                        e.Page = wpEND;
                    }
            }
        }

        //--------------------------
        //AUTODIAGNOSIS_2 EVENT HADLER
        //--------------------------
        private void wpAUTODIAGNOSIS_2_CloseFromBack(object sender, PageEventArgs e)
        {
            // Back from the modules page always returns to the instrument page.
            e.Page = wpAUTODIAGNOSIS_1;
        }

        private void wpAUTODIAGNOSIS_2_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpAUTODIAGNOSIS_2_CloseFromNext");
            if (releaseManager.wpValidation(wpAUTODIAGNOSIS_2._flowPanel))
            {
                // The module choice is written and saved before comFissa runs, since comFissa is
                // given the "/autodiagnosis/modules/module" path.
                autodiaConf.setXMLmodules();//settaggio parte relativa ai moduli
                this.saveCfgWizardXML();
                if (releaseManager.comFissa(prodAutodia, modAutodia, "/autodiagnosis/modules/module"))
                {
                    String instrument = autodiaConf.selectedInstrument.getProductID();
                    // instrument_018 is looked up as instrument_011 for the fixed communication
                    // setting. The instrument stored in selectedInstrument stays unchanged.
                    if (instrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_018") instrument = "instrument_011";//i due casi hanno la stessa com fissa
                    autodiaConf.setXMLfixedCom(instrument);
                    this.saveCfgWizardXML();
                    // When the communication setting is fixed, the communication page is skipped.
                    // wpEND leads on to the next page in sequenza, or to wpFine when autodiagnosis
                    // is the last entry.
                    WizardPage afterAutodiaPage;
                    if (configCorrente + 1 >= sequenza.Count)
                        afterAutodiaPage = wpFine;
                    else
                        afterAutodiaPage = (WizardPage)sequenza[configCorrente + 1];
                    string title = _resourcemgr.GetString("wpInizio_Config_Titolo");
                    string subtitle = _resourcemgr.GetString("wpAutodia1_Label_Titolo");
                    string texthead = _resourcemgr.GetString("wpInizio_Label_nome_AUTODIA");

                    setWpFine(wpAUTODIAGNOSIS_1);
                    setWpEND(title, subtitle, texthead, afterAutodiaPage.FrendlyName, wpAUTODIAGNOSIS_2, afterAutodiaPage);
                    e.Page = wpEND;
                }
                else
                {
                    // Otherwise the communication images are loaded for the selected instrument
                    // and the communication page is shown. Its return value is not used here.
                    this.autodiaConf.loadComunicationImages(wpAUTODIAGNOSIS_3, autodiaConf.selectedInstrument.getProductID());
                    e.Page = wpAUTODIAGNOSIS_3;
                }
            }
            else
            {
                 String message = _resourcemgr.GetString("wizard_message6");
                 Gui.Wizard.MsgBoxExt.ShowMyMessagebox(this, message, _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                 // Failed validation leaves the user on the modules page after the warning.
                 e.Page = wpAUTODIAGNOSIS_2;
            }
        }

        private void wpAUTODIAGNOSIS_3_CloseFromBack(object sender, PageEventArgs e)
        {
            // Back from the communication page repeats the skipModuli test of the forward path.
            // Skipped modules lead back to the instrument page, and otherwise to the modules page.
            String instrument = autodiaConf.selectedInstrument.getProductID();
            bool skip = this.releaseManager.skipModuli(instrument);
            if (!skip)
                e.Page = wpAUTODIAGNOSIS_2;
            else
            {
                e.Page = wpAUTODIAGNOSIS_1;
            }
        }
    }
}
