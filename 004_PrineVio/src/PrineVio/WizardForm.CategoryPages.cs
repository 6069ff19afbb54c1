/*
 * Navigation handlers for the per-category pages of the wizard. On Enter, each category's first
 * page records its place in sequenza in configCorrente, and Back from it goes to wpUSERPROD. Next
 * validates the page, writes the choice into the configuration XML through the category's conf
 * object, and moves to the modules page, the link page or the category end. releaseManager decides
 * which pages appear: skipModuli skips page 2, comFissa writes a fixed link, and a GraficaStep3
 * result of zero skips page 3. endCategory and comPage set up wpEND, wpFine and wpCOM, and
 * saveCfgWizardXML persists the XML after the writes.
 */
using System;
using System.Windows.Forms;
using Gui.Wizard;

namespace PrineVio
{
    /// <summary>
    /// The category pages after product selection, on the pattern of the autodiagnosis ones in
    /// WizardForm.ProductsAndAutodiagnosis.cs: page 1 picks the instrument, page 2 its modules
    /// (skipped when skipModuli says so), page 3 the communication; then wpCOM for a serial or USB
    /// link, and wpEND, which leads to the next category of sequenza or to wpFine.
    /// </summary>
    public partial class WizardForm
    {
        #region shared steps

        /// <summary>At least one choice on the page, else a warning and the page stays.</summary>
        private bool validPage(WizardPageLayouted page, PageEventArgs e)
        {
            if (releaseManager.wpValidation(page._flowPanel))
                return true;
            MsgBoxExt.ShowMyMessagebox(this, _resourcemgr.GetString("wizard_message6"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // Setting e.Page to the page itself keeps the wizard there. Callers return at once on
            // false, so nothing is written for an invalid page.
            e.Page = page;
            return false;
        }

        /// <summary>
        /// Ends a category as wpTpms3_CloseFromNext does: wpEND names the next category of
        /// sequenza (or leads to wpFine when this is the last), configCorrente moves on, and a
        /// serial or USB link first goes through wpCOM with the ports found for the instrument.
        /// </summary>
        private void endCategory(PageEventArgs e, WizardPage last, WizardPage first, string description, string terminatedStep,
            string xpathCom, string xpathInstr, productImg comType, string instrument)
        {
            // Callers pass resource keys, and the texts are looked up here once per category end.
            string title = _resourcemgr.GetString("wpInizio_Config_Titolo");
            description = _resourcemgr.GetString(description);
            terminatedStep = _resourcemgr.GetString(terminatedStep);
            // Example: with four categories in sequenza and configCorrente 2, wpEND leads to
            // sequenza[3]. With configCorrente 3 this is the last category, and wpEND leads to
            // wpFine, which setWpFine prepares with this category's first page.
            if (configCorrente + 1 < sequenza.Count)
            {
                WizardPage next = (WizardPage)sequenza[configCorrente + 1];
                setWpEND(title, description, terminatedStep, next.FrendlyName, last, next);
            }
            else
            {
                setWpFine(first);
                setWpEND(title, description, terminatedStep, "", last, wpFine);
            }
            // The counter moves on only after the next page is chosen; the next category's Enter
            // handler sets it again from its own position.
            configCorrente++;
            // wpEND is the default target. comPage may replace it with wpCOM, whose next page is
            // then wpEND.
            e.Page = wpEND;
            comPage(e, last, wpEND, xpathCom, xpathInstr, comType, instrument);
        }

        /// <summary>
        /// A serial or USB link goes through wpCOM, listing the ports found for the instrument,
        /// before the next page; a Bluetooth link, or none, goes on at once. True when wpCOM is next.
        /// </summary>
        private bool comPage(PageEventArgs e, WizardPage back, WizardPage next, string xpathCom, string xpathInstr, productImg comType, string instrument)
        {
            // When there is no link (a fixed one, or no link page), or the link is Bluetooth,
            // e.Page stays as the caller set it.
            if (comType == null || idProdMgr.isBT(comType.getProductID()))
                return false;

            setWpCOM(xpathCom, xpathInstr, back, next);
            // The combo is emptied every time, so ports found for an earlier instrument do not
            // remain.
            removeAllItemsFromComboBox(comboBoxCOM);
            comboBoxCOM.Text = "";
            // A value of 2 selects the USB device search, and 1 selects the serial one.
            selectedComunicationConfig = idProdMgr.isUSB(comType.getProductID()) ? 2 : 1;
            if (selectedComunicationConfig == 1)
                devList = dev.getSerialDevice("ports", instrumentPlatform, instrument);
            else
                devList = dev.getUSBDevice("ports", instrument, logoConUnicoStrumentoTXT_NMB());
            foreach (deviceConnection device in devList)
                comboBoxCOM.Items.Add(device.i_com);
            // The first port found is preselected; when none is found, the combo stays empty.
            if (comboBoxCOM.Items.Count > 0)
                comboBoxCOM.SelectedIndex = 0;
            e.Page = wpCOM;
            return true;
        }

        #endregion

        #region AUTODIAGNOSIS 3

        private void wpAUTODIAGNOSIS_3_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpAUTODIAGNOSIS_3_CloseFromNext");
            if (!validPage(wpAUTODIAGNOSIS_3, e))
                return;
            string instrument = autodiaConf.selectedInstrument.getProductID();
            // An empty string is written as the link before the category ends.
            autodiaConf.setXMLcom("", instrument);
            // The item selected in comAutodia decides whether wpCOM comes before wpEND.
            endCategory(e, wpAUTODIAGNOSIS_3, wpAUTODIAGNOSIS_1, "wpAutodia1_Label_Titolo", "wpInizio_Label_nome_AUTODIA",
                PATH_TO_AUTODIA_COM, PATH_TO_AUTODIA_INSTR, getSelectedItem(comAutodia), instrument);
        }

        #endregion

        #region MISURE

        private void wpMISURE1_Enter(object sender, EventArgs e)
        {
            // The position is read again on every Enter, so endCategory counts from this category
            // even after the user has gone back and forth.
            configCorrente = getPositionInSequence(wpMISURE1);
        }

        private void wpMISURE1_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpUSERPROD;
        }

        private void wpMISURE1_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpMISURE1_CloseFromNext");
            if (!validPage(wpMISURE1, e))
                return;
            // selectedInstrument is read only after setXMLinstrument has run.
            misureConf.setXMLinstrument();
            string instrument = misureConf.selectedInstrument.getProductID();
            // Page 2 is prepared even when it will be skipped.
            misureConf.GraficaStep2(wpMISURE2, instrument);
            if (!releaseManager.skipModuli(instrument))
                e.Page = wpMISURE2;
            else
            {
                // With modules skipped, setXMLmodules still runs, only without the page 2 step.
                misureConf.setXMLmodules();
                misureComStep(e, wpMISURE1, instrument);
            }
            // The XML is saved after the next page is chosen, including after a category end.
            saveCfgWizardXML();
        }

        private void wpMISURE2_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpMISURE1;
        }

        private void wpMISURE2_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpMISURE2_CloseFromNext");
            if (!validPage(wpMISURE2, e))
                return;
            misureConf.setXMLmodules();
            saveCfgWizardXML();
            misureComStep(e, wpMISURE2, misureConf.selectedInstrument.getProductID());
        }

        /// <summary>A fixed link is written and ends the category; else page 3 offers the links.</summary>
        private void misureComStep(PageEventArgs e, WizardPage from, string instrument)
        {
            // A fixed link needs no link page and no wpCOM, so endCategory gets null xpaths and a
            // null comType. Otherwise GraficaStep3 prepares page 3, and only a result above 0
            // shows it; with 0 the category ends with no link.
            if (releaseManager.comFissa(listPanelMisure1, listPanelMisure2, "/measures/modules/module"))
            {
                misureConf.setXMLfixedCom(instrument, instrument);
                endCategory(e, from, wpMISURE1, "wpMisure2_Label_Titolo", "wpInizio_Label_nome_MISURE", null, null, null, instrument);
            }
            else if (misureConf.GraficaStep3(instrument) > 0)
                e.Page = wpMISURE3;
            else
                endCategory(e, from, wpMISURE1, "wpMisure2_Label_Titolo", "wpInizio_Label_nome_MISURE", null, null, null, instrument);
        }

        private void wpMISURE3_CloseFromBack(object sender, PageEventArgs e)
        {
            // Back from page 3 returns to page 1 when modules were skipped, and to page 2
            // otherwise.
            e.Page = releaseManager.skipModuli(misureConf.selectedInstrument.getProductID()) ? wpMISURE1 : wpMISURE2;
        }

        private void wpMISURE3_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpMISURE3_CloseFromNext");
            if (!validPage(wpMISURE3, e))
                return;
            string instrument = misureConf.selectedInstrument.getProductID();
            // The chosen link goes into the XML and on to endCategory, where a serial or USB link
            // adds wpCOM with the measures xpaths.
            productImg comType = getSelectedItem(listPanelMisure3);
            misureConf.setXMLcom(comType, instrument);
            endCategory(e, wpMISURE3, wpMISURE1, "wpMisure2_Label_Titolo", "wpInizio_Label_nome_MISURE",
                "//measures/comType", "//measures/product", comType, instrument);
        }

        #endregion

        #region OSCILLOSCOPIO

        private void wpOscillo1_Enter(object sender, EventArgs e)
        {
            configCorrente = getPositionInSequence(wpOscillo1);
        }

        private void wpOscillo1_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpUSERPROD;
        }

        /// <summary>OscilloConf has no later steps: the chosen oscilloscope is saved and ends the category.</summary>
        private void wpOscillo1_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpOscillo1_CloseFromNext");
            if (!validPage(wpOscillo1, e))
                return;
            // Only one instrument is taken here, and there is no modules or link page.
            productImg selected = getSelectedItem(listPanelOscillo1);
            oscilloConf.setXMLinstrument(selected);
            // The first and last page are both wpOscillo1, the only page of the category.
            endCategory(e, wpOscillo1, wpOscillo1, "wpOscillo2_Label_Titolo", "wpInizio_Label_nome_OSCILLO", null, null, null,
                selected.getProductID());
        }

        #endregion

        #region GENERATORE DI SEGNALI

        private void wpSignal1_Enter(object sender, EventArgs e)
        {
            configCorrente = getPositionInSequence(wpSignal1);
        }

        private void wpSignal1_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpUSERPROD;
        }

        private void wpSignal1_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpSignal1_CloseFromNext");
            if (!validPage(wpSignal1, e))
                return;
            // The same steps as the measures category, using generatoreSegnaliConf and the signgen
            // sections.
            generatoreSegnaliConf.setXMLinstrument();
            string instrument = generatoreSegnaliConf.selectedInstrument.getProductID();
            generatoreSegnaliConf.GraficaStep2(wpSignal2, instrument);
            if (!releaseManager.skipModuli(instrument))
                e.Page = wpSignal2;
            else
            {
                generatoreSegnaliConf.setXMLmodules();
                signalComStep(e, wpSignal1, instrument);
            }
            saveCfgWizardXML();
        }

        private void wpSignal2_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpSignal1;
        }

        private void wpSignal2_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpSignal2_CloseFromNext");
            if (!validPage(wpSignal2, e))
                return;
            generatoreSegnaliConf.setXMLmodules();
            saveCfgWizardXML();
            signalComStep(e, wpSignal2, generatoreSegnaliConf.selectedInstrument.getProductID());
        }

        private void signalComStep(PageEventArgs e, WizardPage from, string instrument)
        {
            // /signgen/modules/module is the modules path checked for a fixed link.
            if (releaseManager.comFissa(listPanelSignal1, listPanelSignal2, "/signgen/modules/module"))
            {
                generatoreSegnaliConf.setXMLfixedCom(instrument, instrument);
                endCategory(e, from, wpSignal1, "wpSignal2_Label_Titolo", "wpInizio_Label_nome_SIGNAL", null, null, null, instrument);
            }
            else if (generatoreSegnaliConf.GraficaStep3(instrument) > 0)
                e.Page = wpSignal3;
            else
                endCategory(e, from, wpSignal1, "wpSignal2_Label_Titolo", "wpInizio_Label_nome_SIGNAL", null, null, null, instrument);
        }

        private void wpSignal3_CloseFromBack(object sender, PageEventArgs e)
        {
            // Back from page 3 skips page 2 when skipModuli holds for the current instrument.
            e.Page = releaseManager.skipModuli(generatoreSegnaliConf.selectedInstrument.getProductID()) ? wpSignal1 : wpSignal2;
        }

        private void wpSignal3_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpSignal3_CloseFromNext");
            if (!validPage(wpSignal3, e))
                return;
            string instrument = generatoreSegnaliConf.selectedInstrument.getProductID();
            productImg comType = getSelectedItem(listPanelSignal3);
            generatoreSegnaliConf.setXMLcom(comType, instrument);
            endCategory(e, wpSignal3, wpSignal1, "wpSignal2_Label_Titolo", "wpInizio_Label_nome_SIGNAL",
                "//signgen/comType", "//signgen/product", comType, instrument);
        }

        #endregion

        #region GAS

        /// <summary>The ticked gas instruments, configured one after the other on pages 2 and 3.</summary>
        private IteraConfigurazione gasIteration;
        /// <summary>
        /// Kept beside the iteration because setXMLequipment and setXMLcom take the whole array
        /// together with the current index.
        /// </summary>
        private productImg[] gasInstruments;

        private void wpGAS1_Enter(object sender, EventArgs e)
        {
            configCorrente = getPositionInSequence(wpGAS1);
        }

        private void wpGAS1_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpUSERPROD;
        }

        private void wpGAS1_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpGAS1_CloseFromNext");
            if (!validPage(wpGAS1, e))
                return;
            // Several instruments can be ticked, and all of them are written at once.
            gasInstruments = getSelectedItems(listPanelGas1);
            gasConf.setXMLinstrument(gasInstruments);
            // A new iteration starts each time page 1 is left, so going back restarts from the
            // first ticked instrument.
            gasIteration = new IteraConfigurazione(gasInstruments);
            // Page 2 is prepared for the current instrument, which here is the first one.
            gasConf.GraficaStep2(wpGAS2, gasIteration.getCurrentItemConfiguration().getProductID());
            e.Page = wpGAS2;
            saveCfgWizardXML();
        }

        private void wpGAS2_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpGAS1;
        }

        private void wpGAS2_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpGAS2_CloseFromNext");
            // Page 2 is not validated here: the equipment of the current instrument is written at
            // its index whatever is selected.
            gasConf.setXMLequipment(gasInstruments, getSelectedItems(listPanelGas2), gasIteration.getCurrentIter());
            saveCfgWizardXML();
            // Page 3 is shown only when GraficaStep3 returns above 0; otherwise the next
            // instrument follows with no link.
            if (gasConf.GraficaStep3(gasIteration.getCurrentItemConfiguration().getProductID()) > 0)
                e.Page = wpGAS3;
            else
                nextGasInstrument(e, null);
        }

        private void wpGAS3_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpGAS2;
        }

        private void wpGAS3_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpGAS3_CloseFromNext");
            if (!validPage(wpGAS3, e))
                return;
            productImg comType = getSelectedItem(listPanelGas3);
            // The link is written at the current instrument's index before the iteration moves on.
            gasConf.setXMLcom(gasInstruments, comType, gasIteration.getCurrentIter());
            nextGasInstrument(e, comType);
        }

        /// <summary>
        /// The next ticked gas instrument on page 2, or the end of the category; a serial or USB link
        /// first goes through wpCOM, which writes the port into the instrument's product node. Back
        /// from wpEND or wpCOM starts the category again, as Back from page 2 does.
        /// </summary>
        private void nextGasInstrument(PageEventArgs e, productImg comType)
        {
            // Reset to the category's own position, because an earlier instrument's wpCOM step
            // raised configCorrente by one.
            configCorrente = getPositionInSequence(wpGAS1);
            // Read before setNumIter, so this is the instrument just configured, the one the port
            // belongs to.
            string instrument = gasIteration.getCurrentItemConfiguration().getProductID();
            // Example: id G1 gives //smokeAnalysis/products/product[@id="G1"], which is used as
            // both the link path and the instrument path for wpCOM.
            string product = "//smokeAnalysis/products/product[@id=\"" + instrument + "\"]";
            gasIteration.setNumIter();
            // Example: with three ticked instruments, leaving the first makes the index 1 and page
            // 2 opens for the second. Leaving the third makes it 3, and the category ends with
            // wpGAS1 as both its first and last page.
            if (gasIteration.getCurrentIter() < gasInstruments.Length)
            {
                gasConf.GraficaStep2(wpGAS2, gasIteration.getCurrentItemConfiguration().getProductID());
                // e.Page is wpGAS2 unless comPage replaces it with wpCOM, which goes back to
                // wpGAS1 and on to wpGAS2.
                e.Page = wpGAS2;
                // wpCOM counts the category as left, as after endCategory.
                if (comPage(e, wpGAS1, wpGAS2, product, product, comType, instrument))
                    configCorrente++;
            }
            else
                endCategory(e, wpGAS1, wpGAS1, "wpGas1_Label_Titolo", "wpInizio_Label_nome_GAS", product, product, comType, instrument);
        }

        #endregion

        #region AVVIAMENTO E RICARICA / TNET

        private void wpBATT1_Enter(object sender, EventArgs e)
        {
            configCorrente = getPositionInSequence(wpBATT1);
        }

        private void wpTNET1_Enter(object sender, EventArgs e)
        {
            configCorrente = getPositionInSequence(wpTNET1);
        }

        private void wpBATT1_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpUSERPROD;
        }

        private void wpTNET1_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpUSERPROD;
        }

        /// <summary>
        /// Each battery and network tester handler forwards to the shared steps, with isBatt true
        /// for battery pages and false for tnet ones.
        /// </summary>
        private void wpBATT1_CloseFromNext(object sender, PageEventArgs e) { avvRicaricaStep1(e, true); }
        private void wpTNET1_CloseFromNext(object sender, PageEventArgs e) { avvRicaricaStep1(e, false); }
        private void wpBATT2_CloseFromBack(object sender, PageEventArgs e) { e.Page = wpBATT1; }
        private void wpTNET2_CloseFromBack(object sender, PageEventArgs e) { e.Page = wpTNET1; }
        private void wpBATT2_CloseFromNext(object sender, PageEventArgs e) { avvRicaricaStep2(e, true); }
        private void wpTNET2_CloseFromNext(object sender, PageEventArgs e) { avvRicaricaStep2(e, false); }
        private void wpBATT3_CloseFromNext(object sender, PageEventArgs e) { avvRicaricaStep3(e, true); }
        private void wpTNET3_CloseFromNext(object sender, PageEventArgs e) { avvRicaricaStep3(e, false); }

        private void wpBATT3_CloseFromBack(object sender, PageEventArgs e)
        {
            // The instrument is read from page 1's selection to decide whether page 2 was shown.
            e.Page = releaseManager.skipModuli(getSelectedItem(listPanelBatt1).getProductID()) ? wpBATT1 : wpBATT2;
        }

        private void wpTNET3_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = releaseManager.skipModuli(getSelectedItem(listPanelTnet1).getProductID()) ? wpTNET1 : wpTNET2;
        }

        /// <summary>Battery (isBatt) and network tester share AvvRicaricaConf and these steps.</summary>
        private void avvRicaricaStep1(PageEventArgs e, bool isBatt)
        {
            WizardPageLayouted page1 = isBatt ? wpBATT1 : wpTNET1;
            // battConf and tnetConf are separate objects of one type, and isBatt is passed on to
            // every call made on them.
            AvvRicaricaConf conf = isBatt ? battConf : tnetConf;
            if (!validPage(page1, e))
                return;
            productImg selected = getSelectedItem(isBatt ? listPanelBatt1 : listPanelTnet1);
            conf.setXMLinstrument(selected, isBatt);
            conf.GraficaStep2(isBatt ? wpBATT2 : wpTNET2, selected.getProductID(), isBatt);
            if (!releaseManager.skipModuli(selected.getProductID()))
                e.Page = isBatt ? wpBATT2 : wpTNET2;
            else
            {
                conf.setXMLmodules(selected, isBatt);
                avvRicaricaComStep(e, page1, isBatt);
            }
            saveCfgWizardXML();
        }

        private void avvRicaricaStep2(PageEventArgs e, bool isBatt)
        {
            // Below, the instrument comes from page 1's current selection again rather than from a
            // stored value.
            WizardPageLayouted page2 = isBatt ? wpBATT2 : wpTNET2;
            if (!validPage(page2, e))
                return;
            (isBatt ? battConf : tnetConf).setXMLmodules(getSelectedItem(isBatt ? listPanelBatt1 : listPanelTnet1), isBatt);
            saveCfgWizardXML();
            avvRicaricaComStep(e, page2, isBatt);
        }

        private void avvRicaricaComStep(PageEventArgs e, WizardPage from, bool isBatt)
        {
            AvvRicaricaConf conf = isBatt ? battConf : tnetConf;
            string instrument = getSelectedItem(isBatt ? listPanelBatt1 : listPanelTnet1).getProductID();
            // The section name builds the modules xpath: /battery/modules/module for battery pages
            // and /tnet/modules/module otherwise.
            string section = isBatt ? "battery" : "tnet";
            if (releaseManager.comFissa(isBatt ? listPanelBatt1 : listPanelTnet1, isBatt ? listPanelBatt2 : listPanelTnet2, "/" + section + "/modules/module"))
            {
                conf.setXMLfixedCom(instrument, isBatt);
                endAvvRicarica(e, from, isBatt, null, instrument);
            }
            else if (conf.GraficaStep3(instrument, isBatt) > 0)
                e.Page = isBatt ? wpBATT3 : wpTNET3;
            else
                endAvvRicarica(e, from, isBatt, null, instrument);
        }

        private void avvRicaricaStep3(PageEventArgs e, bool isBatt)
        {
            WizardPageLayouted page3 = isBatt ? wpBATT3 : wpTNET3;
            if (!validPage(page3, e))
                return;
            string instrument = getSelectedItem(isBatt ? listPanelBatt1 : listPanelTnet1).getProductID();
            productImg comType = getSelectedItem(isBatt ? listPanelBatt3 : listPanelTnet3);
            (isBatt ? battConf : tnetConf).setXMLcom(comType, instrument, isBatt);
            endAvvRicarica(e, page3, isBatt, comType, instrument);
        }

        private void endAvvRicarica(PageEventArgs e, WizardPage from, bool isBatt, productImg comType, string instrument)
        {
            // The resource keys and the comType and product xpaths are chosen per kind, with
            // wpBATT1 or wpTNET1 as the first page.
            if (isBatt)
                endCategory(e, from, wpBATT1, "wpBatt1_Label_Titolo", "wpInizio_Label_nome_BATT", "//battery/comType", "//battery/product", comType, instrument);
            else
                endCategory(e, from, wpTNET1, "wpTnet1_Label_Titolo", "wpInizio_Label_nome_TNET", "//tnet/comType", "//tnet/product", comType, instrument);
        }

        #endregion

        #region CONTAGIRI (RC3)

        private void wpRC3_1_Enter(object sender, EventArgs e)
        {
            configCorrente = getPositionInSequence(wpRC3_1);
        }

        private void wpRC3_1_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpUSERPROD;
        }

        private void wpRC3_1_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpRC3_1_CloseFromNext");
            if (!validPage(wpRC3_1, e))
                return;
            // ctgConf takes the selected item directly rather than using a selectedInstrument
            // property.
            productImg selected = getSelectedItem(listPanelRC3_1);
            ctgConf.setXMLinstrument(selected);
            ctgConf.GraficaStep2(wpRC3_2, selected.getProductID());
            if (!releaseManager.skipModuli(selected.getProductID()))
                e.Page = wpRC3_2;
            else
            {
                ctgConf.setXMLmodules(selected);
                rc3ComStep(e, wpRC3_1);
            }
            saveCfgWizardXML();
        }

        private void wpRC3_2_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpRC3_1;
        }

        private void wpRC3_2_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpRC3_2_CloseFromNext");
            if (!validPage(wpRC3_2, e))
                return;
            ctgConf.setXMLmodules(getSelectedItem(listPanelRC3_1));
            saveCfgWizardXML();
            rc3ComStep(e, wpRC3_2);
        }

        private void rc3ComStep(PageEventArgs e, WizardPage from)
        {
            // The instrument is re-read from page 1's selection on each call.
            string instrument = getSelectedItem(listPanelRC3_1).getProductID();
            if (releaseManager.comFissa(listPanelRC3_1, listPanelRC3_2, "/revcounter/modules/module"))
            {
                ctgConf.setXMLfixedCom(instrument);
                endCategory(e, from, wpRC3_1, "wpRC3_Label_Titolo", "wpInizio_Label_nome_CONTAGIRI", null, null, null, instrument);
            }
            else if (ctgConf.GraficaStep3(instrument) > 0)
                e.Page = wpRC3_3;
            else
                endCategory(e, from, wpRC3_1, "wpRC3_Label_Titolo", "wpInizio_Label_nome_CONTAGIRI", null, null, null, instrument);
        }

        private void wpRC3_3_CloseFromBack(object sender, PageEventArgs e)
        {
            // Back from page 3 skips page 2 when skipModuli holds for the selected tachometer.
            e.Page = releaseManager.skipModuli(getSelectedItem(listPanelRC3_1).getProductID()) ? wpRC3_1 : wpRC3_2;
        }

        private void wpRC3_3_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpRC3_3_CloseFromNext");
            if (!validPage(wpRC3_3, e))
                return;
            string instrument = getSelectedItem(listPanelRC3_1).getProductID();
            productImg comType = getSelectedItem(listPanelRC3_3);
            ctgConf.setXMLcom(comType, instrument);
            endCategory(e, wpRC3_3, wpRC3_1, "wpRC3_Label_Titolo", "wpInizio_Label_nome_CONTAGIRI",
                "//revcounter/comType", "//revcounter/product", comType, instrument);
        }

        #endregion

        #region TPMS 1-2 (page 3 is in WizardForm.TpmsComAndEndPages.cs)

        private void wpTpms1_Enter(object sender, EventArgs e)
        {
            configCorrente = getPositionInSequence(wpTpms1);
        }

        private void wpTpms1_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpUSERPROD;
        }

        private void wpTpms1_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpTpms1_CloseFromNext");
            if (!validPage(wpTpms1, e))
                return;
            // The same steps as the measures category, using tpmsConf.
            tpmsConf.setXMLinstrument();
            string instrument = tpmsConf.selectedInstrument.getProductID();
            tpmsConf.GraficaStep2(wpTpms2, instrument);
            if (!releaseManager.skipModuli(instrument))
                e.Page = wpTpms2;
            else
            {
                tpmsConf.setXMLmodules();
                tpmsComStep(e, wpTpms1, instrument);
            }
            saveCfgWizardXML();
        }

        private void wpTpms2_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpTpms1;
        }

        private void wpTpms2_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpTpms2_CloseFromNext");
            if (!validPage(wpTpms2, e))
                return;
            tpmsConf.setXMLmodules();
            saveCfgWizardXML();
            tpmsComStep(e, wpTpms2, tpmsConf.selectedInstrument.getProductID());
        }

        private void tpmsComStep(PageEventArgs e, WizardPage from, string instrument)
        {
            // A fixed link ends the category at once; otherwise wpTpms3 is shown when GraficaStep3
            // returns above 0.
            if (releaseManager.comFissa(listPanelTPMS_1, listPanelTPMS_2, "/tpms/modules/module"))
            {
                tpmsConf.setXMLfixedCom(instrument, instrument);
                endCategory(e, from, wpTpms1, "wpTpms1_Label_Titolo", "wpInizio_Label_nome_TPMS", null, null, null, instrument);
            }
            else if (tpmsConf.GraficaStep3(instrument) > 0)
                e.Page = wpTpms3;
            else
                endCategory(e, from, wpTpms1, "wpTpms1_Label_Titolo", "wpInizio_Label_nome_TPMS", null, null, null, instrument);
        }

        #endregion
    }
}
