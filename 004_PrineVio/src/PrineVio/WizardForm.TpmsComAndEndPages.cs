/*
 * The handlers here lead the user from the TPMS pages through an optional port-selection page and
 * a step-summary page to the closing page. setWpCOM, setWpEND, setWpSTART and setWpFine store the
 * pages to return to or go on to (PageBackFromCOM, PageNextFromCOM, PageBack, PageNext,
 * PageBackFromWpFine). The CloseFromBack and CloseFromNext handlers read those fields, so each
 * setter must run before its page closes. configCorrente tracks the position in sequenza: it is
 * raised on stepping forward from wpTpms3 and lowered in the back handlers of wpCOM, wpEND and
 * wpFine. Ports found by dev fill devList and comboBoxCOM, and choices are written through
 * releaseManager and saveCfgWizardXML. External programs such as diaservice.exe, CheckBT.exe and a
 * Bluetooth configuration tool are run and waited on, and their exit codes are turned into
 * results.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Resources;
using System.IO;
using System.Management;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Gui.Wizard;
using System.ComponentModel;
using PrineVio.Controls;
using PrineVio.Tools;
using PrineVio.Configurations;


namespace PrineVio
{
	public partial class WizardForm : System.Windows.Forms.Form
	{
		
		#region FUNZIONI pagina TPMS3
		/// <summary>
        /// funzione invocata quando si va avanti da wpTpms3
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref ="Gui.Wizard.PageEventArgs" />> 
		/// salva la com del tpms
		/// se il prodotto corrente รจ l'ultimo della sequenza imposta WpFine altrimenti se ci sono altri strumenti
		/// li passa a WpEND
		/// </param>
		private void wpTpms3_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			
			// Everything below runs only when the page validates; otherwise the user gets a
			// message and e.Page stays on wpTpms3.
			if (releaseManager.wpValidation(wpTpms3._flowPanel))
			{
				// Clears the shared port combo so that the wpCOM page is filled for this TPMS step
				// only.
				removeAllItemsFromComboBox(comboBoxCOM);
				comboBoxCOM.Text="";
				
				// str1 is the communication type chosen on wpTpms3 and str2 the TPMS instrument
				// from wpTpms1, both upper-cased with the UI culture; later checks compare
				// lower-cased copies against lower-case ids.
				string str1 = getSelectedItem(listPanelTPMS_3).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
				string str2 = getSelectedItem(listPanelTPMS_1).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
				// The boolean from setXMLcom is kept and decides the page in the BT branch at the
				// end.
				bool isTPMSinBT = tpmsConf.setXMLcom(getSelectedItem(listPanelTPMS_3),getSelectedItem(listPanelTPMS_1).getProductID());
				
				// Example: with sequenza.Count 3 and configCorrente 1, 2 < 3, so wpEND names
				// sequenza[2] and leads to it; on the last step, wpEND instead leads to wpFine
				// with an empty step name.
				if (configCorrente + 1 < sequenza.Count)
				{
					String title = _resourcemgr.GetString("wpInizio_Config_Titolo");
					String description = _resourcemgr.GetString("wpTpms1_Label_Titolo");
					String TerminetedStep = _resourcemgr.GetString("wpInizio_Label_nome_TPMS");
					String StepName = ((WizardPage)sequenza[configCorrente + 1]).FrendlyName;
					setWpEND(title,description,TerminetedStep,StepName,wpTpms3,((WizardPage)sequenza[configCorrente + 1]));
				}
				else
				{
					setWpFine(wpTpms3);
					String title = _resourcemgr.GetString("wpInizio_Config_Titolo");
					String description = _resourcemgr.GetString("wpTpms1_Label_Titolo");
					String TerminetedStep = _resourcemgr.GetString("wpInizio_Label_nome_TPMS");
					setWpEND(title,description,TerminetedStep,"",wpTpms3,wpFine);
				}
				// Raised before the branches so that the back handlers of wpCOM and wpEND, which
				// lower it, restore the value; the failure paths below lower it themselves.
				configCorrente++;
				if(!idProdMgr.isBT(str1))//se Trident non รจ BT
				{
					removeAllItemsFromComboBox(comboBoxCOM);   
					comboBoxCOM.Text="";
					// wpCOM will go back to wpTpms3, go on to wpEND, and save the port at
					// PATH_TO_TPMS_COM.
					setWpCOM(PATH_TO_TPMS_COM,PATH_TO_TPMS_INSTR , wpTpms3, wpEND);
					// Non-BT products default to the port page; the branches below may still
					// replace e.Page.
					e.Page = wpCOM;

					//BT DISGIUNTO SENZA VIRTUAL
					if(str1.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_034" || str1.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) =="instrument_015" )
					{	
						removeAllItemsFromComboBox(comboBoxCOM);   
						// Value 1 makes a later search from buttonCercaCOM use the serial lookup
						// again.
						selectedComunicationConfig = 1;

						// The serial search is keyed on the platform and on the TPMS instrument id
						// str2, not on str1.
						this.devList = dev.getSerialDevice("ports",this.instrumentPlatform,str2);
						for (int i = 0; i < devList.Count; i++) 
						{
							deviceConnection td = (deviceConnection)devList[i];
							// On platform instrument_009, entries whose port is COM3 or
							// COM4 are not offered. On other platforms every port found is listed.
							if(instrumentPlatform.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_009" && td.i_com != "COM3" && td.i_com != "COM4")
								comboBoxCOM.Items.Add(td.i_com);
							else if( instrumentPlatform.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) != "instrument_009" )
                                comboBoxCOM.Items.Add(td.i_com);
						}
						// If no port is offered, the user is warned and sent back to wpTpms1
						// instead of wpCOM, undoing the step forward.
						if(comboBoxCOM.Items.Count > 0)
							comboBoxCOM.Text = comboBoxCOM.Items[0].ToString();
						else
                        {
							string MsgBox7 = _resourcemgr.GetString("wizard_message7");
							MsgBoxExt.ShowMyMessagebox(this, MsgBox7, _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							e.Page = wpTpms1;
							configCorrente--;
						}
					}
                    

					//BT O USB CON VIRTUAL
					if(idProdMgr.isUSB(str1))
					{
						//se TPMS in usb con Aft lo faccio passare a END
						if(str2.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_045" || str2.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_054")
						{
							// For TPMS instruments instrument_045 and instrument_054 on USB, the
							// port page is skipped and no search runs.
							e.Page = wpEND;
						}
						else
						{
							// Value 2 makes a later search from buttonCercaCOM use the USB lookup.
							selectedComunicationConfig = 2;
							string MsgBox8 = string.Format(_resourcemgr.GetString("wizard_message8"),Brandy.Instance().GetDevLangName(str2.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture),Thread.CurrentThread.CurrentUICulture.ToString()));
							DialogResult MsgBoxResult =  MsgBoxExt.ShowMyMessagebox(this, MsgBox8, _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
							// WaitForm, built with 3000, is shown modally after the warning, so
							// the USB search starts only once it has closed.
							WaitForm waitfrm = new WaitForm(3000);
							waitfrm.ShowDialog();
							
							// The last argument is true only for logos 3, 4 and 6.
							this.devList = dev.getUSBDevice("ports", str2, logoConUnicoStrumentoTXT_NMB());
							// When no device is found, the user still goes to wpCOM with an empty
							// list and can search again with buttonCercaCOM.
							if( devList.Count == 0 )
							{
								string name = Brandy.Instance().GetDevLangName(str2.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture),Thread.CurrentThread.CurrentUICulture.ToString());
								MsgBox8 = name + ": " + _resourcemgr.GetString("msgBox_message12");
								MsgBoxExt.ShowMyMessagebox(this, MsgBox8, _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
								buttonCercaCOM.Enabled = true;
							}
							
							else
							{
								for (int i = 0; i < devList.Count; i++) 
								{
									deviceConnection td = (deviceConnection)devList[i];
									comboBoxCOM.Items.Add(td.i_com);
								}
								// Items[0] exists here because devList is non-empty and each entry
								// added one item.
								comboBoxCOM.Text = comboBoxCOM.Items[0].ToString();
							}
						}
						
					}
					
				}
				// For BT products the result of setXMLcom picks the page: true goes on to wpEND,
				// false goes back to wpTpms1, undoing the step forward.
				if(idProdMgr.isBT(str1))
				{
					if(isTPMSinBT)
						e.Page = wpEND;
					else
					{
						e.Page = wpTpms1;
						configCorrente--;
					}
				}
                // This replaces the wpTpms3 that setWpFine stored above, so Back from wpFine
                // returns to wpTpms1.
                PageBackFromWpFine = wpTpms1;
			}
			else
			{
				// Validation failed: the wizard stays on this page and configCorrente is left
				// unchanged.
				MsgBoxExt.ShowMyMessagebox(this,_resourcemgr.GetString("msgBox_message7") , _resourcemgr.GetString("msgBox_message8"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Page = wpTpms3;
			}
			
		}
		/// <summary>
        /// funzione invocata quando si torna indietro da wpTpms3
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref ="Gui.Wizard.PageEventArgs" />
		/// se hai selezionato un prodotto che ha tpms1 trovi la sezione indietro in tpms2 che la nasconde 
		/// </param>
		private void wpTpms3_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			string str = getSelectedItem(listPanelTPMS_1).getProductID();
			
			// skipModuli for the TPMS instrument decides whether wpTpms2 is bypassed on the way
			// back.
			bool skip = releaseManager.skipModuli( str );
			if (skip)
				e.Page = wpTpms1;
			else 
				e.Page = wpTpms2;
		}
		
		/// <summary>
		/// all'arriv0 indietro da tnet
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref ="System.EventArgs" />
		/// all'arriv0 indietro da tnet
		/// </param>
		private void wpTpms3_ShowFromBack(object sender, System.EventArgs e)
		{
            // Reloads the panel from the last saved configuration at //tpms//comType and keeps the
            // panel reference that the call returns.
            listPanelTPMS_3 = releaseManager.getLastConfig_UserProducts(listPanelTPMS_3, "//tpms//comType");
		}	
		/// <summary>
		/// all'arriv0 in avanti da tpms1, ripopola la wpTpms3
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref ="System.EventArgs" />
		/// all'arriv0 in avanti da tpms1, ripopola la wpTpms3
		/// </param>
		private void wpTpms3_ShowFromNext(object sender, System.EventArgs e)
		{
            // Arriving forward reloads the panel exactly as arriving back does.
            listPanelTPMS_3 = releaseManager.getLastConfig_UserProducts(listPanelTPMS_3, "//tpms//comType");
		}
		
		private void wpTpms3_Leave(object sender, System.EventArgs e)
		{
			wizard1.setfocusNEXT();
		}
		
		#endregion
		
		#region FUNZIONI PAGINA SELEZIONE COM
		
		private void wpCOM_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			
		}
		
		private void wpCOM_Enter(object sender, System.EventArgs e)
		{
			// When this changes the index, comboBoxCOM_SelectedIndexChanged runs and writes the
			// first port at xpathCOM right away.
			if(comboBoxCOM.Items.Count > 0)
				comboBoxCOM.SelectedIndex = 0;
		}
		
		/// <summary>
		/// invocato su indietro
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref ="Gui.Wizard.PageEventArgs" />
		/// invocato su indietro
		/// </param>
		private void wpCOM_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			// Undoes the increment made when the user stepped forward into the port page.
			configCorrente--;
			e.Page = PageBackFromCOM;
		}
		
		/// <summary>
		/// invocato su avanti
		/// salva la com selezionata sul Wizard.xml
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref ="Gui.Wizard.PageEventArgs" />
		/// - salva la com selezionata sul Wizard.xml
		/// </param>
		private void wpCOM_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{

			// Index -1 means nothing is selected; the user gets a message and stays on wpCOM.
			if( comboBoxCOM.SelectedIndex != -1 )
			{
				//prendo SOLO il numero della dei coe di comboBox.Text 
				string com = comboBoxCOM.Items[comboBoxCOM.SelectedIndex].ToString();
				if( com != "" )
				{
					string s = "";
					string s1 = "";
					foreach (object obj in devList)
					{
						deviceConnection td = (deviceConnection)obj;
						s = td.i_com;
						s1 = td.i_name;
						if( s == com )
							break;
					}
					// The port is written at the path that setWpCOM stored; e.Page is set only for
					// a non-empty port string.
					releaseManager.setXMLDeviceCOM(xpathCOM,com);
					e.Page = PageNextFromCOM;
				}
				// configCorrente - 1 is the index of the step that opened this page, because the
				// step forward already raised it. Example: with wpAUTODIAGNOSIS_1 at index 2 and
				// configCorrente 3, the autodiagnosis settings are stored and discovery runs.
				if( ConfautodiaOK() && getPositionInSequence(wpAUTODIAGNOSIS_1) == configCorrente - 1 )
				{
					releaseManager.setAutodia();
					DiaService();
				}
				if( ConfmisureOK() && getPositionInSequence(wpMISURE1) == configCorrente - 1)
				{
					releaseManager.setMisure();
				}
				if( getPositionInSequence(wpGAS1) == configCorrente - 1 )
				{
					releaseManager.setGas();
				}
				// Saves the wizard XML on every forward close that had a selection, including the
				// case of an empty port string.
				saveCfgWizardXML();
			}
			else
			{
				
				MsgBoxExt.ShowMyMessagebox(_resourcemgr.GetString("msgBox_message9"),_resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				e.Page = wpCOM;
			}
		}
		
		public bool logoConUnicoStrumentoTXT_NMB()
		{
			// Logos 3, 4 and 6 give true, and every other value gives false.
			if(currentLogo == 3 || currentLogo == 4 || currentLogo == 6 )
			   return true;
			return false;
		}
		
		/// <summary>
		/// Funzione di discover diaservice
		/// </summary>
		public bool DiaService()
		{
			// exitcode stays 0 when the instrument is not listed, the program is missing or
			// currentLogo is 11, so those cases end with true.
			int exitcode = 0;

			if ( modedebug )
			{
				MsgBoxExt.ShowMyMessagebox("start DiaService", _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			} 

			// The id attribute of the node at PATH_TO_AUTODIA_INSTR is read again for each test,
			// and only the thirteen listed ids start discovery.
			if(configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_049" || 
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_039"  || 
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_060" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_040" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_050" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_066" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_043" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_051" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_047" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_052" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_055" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_061" ||
			   configurationWizardXML.SelectSingleNode(PATH_TO_AUTODIA_INSTR).Attributes["id"].InnerText == "instrument_003")
			{
				Process diaService = new Process();
				
				// The program is taken from the application's startup folder and runs there with
				// the -discover argument.
				DirectoryInfo dirInfo = new DirectoryInfo(Application.StartupPath);
				string combine = Path.Combine(dirInfo.FullName, "diaservice.exe");
				
				diaService.StartInfo.Arguments = "-discover";	
				diaService.StartInfo.FileName = combine;
				diaService.StartInfo.WorkingDirectory = dirInfo.FullName;
				
				if ( modedebug )
					MsgBoxExt.ShowMyMessagebox("Diaservice FileName: " + combine+"\\diaservice.exe \ndiaservice WorkingDirectory: " + dirInfo.FullName,
				                           _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				
				if(File.Exists(diaService.StartInfo.FileName) && currentLogo != 11)
				{
					if ( modedebug )
					{
						MsgBoxExt.ShowMyMessagebox("lancio diaservice.exe", _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);  
					}
					
					Log.writeLog("Enter diaservice()");
					// Start and WaitForExit block the UI thread until diaservice exits.
					diaService.Start();
					diaService.WaitForExit();
					exitcode = diaService.ExitCode;
					Log.writeLog("diaservice() -> ExitCode: " + exitcode);
				}
			}
			else
			{
				if ( modedebug )
					MsgBoxExt.ShowMyMessagebox("Logo errato o No config Autodia", _resourcemgr.GetString("Titolo"), 
					                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// The configuration is reloaded in every case, before a failure erases anything from
			// it.
			loadCfgWizardXML();
			// A non-zero exit code erases the autodiagnosis instrument id and port, and the method
			// returns false.
			if( exitcode != 0)
			{
				eraseIdInstrumentAutodia();
				eraseComAutodia();
				return false;
			}
			return true;
		}

		private void wpCOM_Leave(object sender, System.EventArgs e)
		{
			wizard1.setfocusNEXT();
		}

		#endregion
		
		
		/// <summary>
		/// Funzione passaggio selezione com
		/// </summary>
		/// <param name="nCOM"></param>
		/// <param name="nInstrument"></param>
		public void setWpCOM(string nCOM,string nInstrument , WizardPage back , WizardPage next)
		{
			// wpCOM_CloseFromBack, wpCOM_CloseFromNext and comboBoxCOM_SelectedIndexChanged read
			// these fields, so this must run before wpCOM is shown.
			xpathCOM = nCOM;
			xpathInstrument = nInstrument;
			PageBackFromCOM = back;
			PageNextFromCOM = next;
		}
		
		private void comboBoxCOM_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Each change of selection is written at once, so the XML holds the choice even if the
			// user then goes back.
			releaseManager.setXMLDeviceCOM(xpathCOM, comboBoxCOM.SelectedItem.ToString());
		}
		private void buttonCercaCOM_Click(object sender, System.EventArgs e)
		{
			// prendo nome strumento
			string productName = string.Empty;
			
			
			// configCorrente - 1 names the step that opened the port page. The tests run in order,
			// so a later match would overwrite productName, and with no match productName stays
			// empty and goes to the search as it is.
			if(configCorrente - 1 == getPositionInSequence(wpAUTODIAGNOSIS_1))
			{
				productName = getSelectedItem(prodAutodia).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
			if(configCorrente - 1 == getPositionInSequence(wpOscillo1))
			{
				productName = getSelectedItem(listPanelOscillo1).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
			if(configCorrente - 1 == getPositionInSequence(wpSignal1))
			{
				productName = getSelectedItem(listPanelSignal1).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
			if(configCorrente - 1 == getPositionInSequence(wpMISURE1))
			{
				productName = getSelectedItem(listPanelMisure1).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
			if(configCorrente - 1 == getPositionInSequence(wpGAS1))
			{
				productName = getSelectedItem(listPanelGas1).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
			if(configCorrente - 1 == getPositionInSequence(wpBATT1))
			{
				productName = getSelectedItem(listPanelBatt1).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
			if(configCorrente - 1 == getPositionInSequence(wpTNET1))
			{
				productName = getSelectedItem(listPanelTnet1).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
			if(configCorrente - 1 == getPositionInSequence(wpRC3_1))
			{
				productName = getSelectedItem(listPanelRC3_1).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
			if(configCorrente - 1 == getPositionInSequence(wpTpms1))
			{
				productName = getSelectedItem(listPanelTPMS_1).getProductID().ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
            // A modal WaitForm, built with 3000, runs before every search.
            WaitForm waitfrm = new WaitForm(3000);
            waitfrm.ShowDialog();

			// Value 1 comes from the serial TPMS branch; 2, an unset value and any other value all
			// use the USB lookup.
			switch(selectedComunicationConfig)
			{
				case 1:
					devList = dev.getSerialDevice("ports", this.instrumentPlatform, productName);
					break;
				case 2:
					devList = dev.getUSBDevice("ports", productName, logoConUnicoStrumentoTXT_NMB());
					
					break;
				default:
					devList = dev.getUSBDevice("ports", productName, logoConUnicoStrumentoTXT_NMB());
					break;
			}
			
			// When nothing is found, the autodiagnosis port is erased whichever step opened the
			// page, and the items already in comboBoxCOM are kept.
			if(devList.Count == 0 )
			{
				eraseComAutodia();
				string name = Brandy.Instance().GetDevLangName(productName.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture),Thread.CurrentThread.CurrentUICulture.ToString());
				string MsgBox = name + ": " + _resourcemgr.GetString("msgBox_message12");
				MsgBoxExt.ShowMyMessagebox(MsgBox, _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				buttonCercaCOM.Enabled = true;
			}
			else
			{
				// The old entries are removed only when the new search found something.
				removeAllItemsFromComboBox(comboBoxCOM); 
				for (int i = 0; i < devList.Count; i++) 
				{
					deviceConnection td = (deviceConnection)devList[i];
					comboBoxCOM.Items.Add(td.i_com);
				}
				comboBoxCOM.Text = comboBoxCOM.Items[0].ToString();
			}
		}
		
		private void wpFine_Enter(object sender, System.EventArgs e)
		{
			// On the closing page the Next button carries the End label; wpFine_Leave puts Next
			// back.
			this.wizard1.btnNext.Text = _resourcemgr.GetString("wizardBTN_End");
		}
		
		private void wpFine_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
            // With no page stored by setWpFine, Back leaves both e.Page and configCorrente
            // unchanged.
            if (PageBackFromWpFine != null)
            {
                configCorrente--;
                e.Page = PageBackFromWpFine;
            }
		}
		
		private void wpFine_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			// Each group is stored when its configuration check passes, whichever steps the user
			// actually went through.
			if(ConfautodiaOK())
			   releaseManager.setAutodia();
			if(ConfmisureOK())
			   releaseManager.setMisure();
            if( ConfgasOK() )
               releaseManager.setGas();
            if( ConfdieselOK() )
               releaseManager.setOpacimetro();
			if(checkBox4.Checked)
			{
				// The wizard is hidden and disabled before the browser is started, and enabled again
				// once it ends, so that the closing after this handler ends the wizard.
				this.Visible = false;
				this.Enabled = false;
				TopMost = false;
				// The files are copied before the browser starts; both calls run while the wizard
				// is hidden and disabled.
				copyFilesForJalvefenBrowser();
				launchJalvefenBrowser();
				this.Enabled = true;
			}
			// The wizard XML is saved on every forward close of wpFine, with or without the
			// browser.
			saveCfgWizardXML();
		}

		/// <summary>
		/// Funzione di passagggio a wpfine
		/// </summary>
		/// <see cref="WizardPage"/>
		public void setWpFine(WizardPage back)
		{
			// wpFine_CloseFromBack goes to this page on Back, and a handler may overwrite it after
			// this call.
			PageBackFromWpFine = back;
		}
		
		
		private void wpFine_Leave(object sender, System.EventArgs e)
		{
			// Leaving Fine (Back) puts Next back in place of the End that wpFine_Enter showed.
			if(this.wizard1.btnNext.Text == this._resourcemgr.GetString("wizardBTN_End"))
				setBtn(_resourcemgr.GetString("wizardBTN_back"),_resourcemgr.GetString("wizardBTN_next"),_resourcemgr.GetString("wizardBTN_cancel"));
			wizard1.setfocusNEXT();
		}
		

		private void wpSTART_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			// wpSTART and wpEND share PageBack and PageNext, so whichever of setWpSTART and
			// setWpEND ran last decides where both pages lead.
			e.Page = PageBack;
		}
		
		private void wpSTART_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			e.Page = PageNext;
		}
		
		private void wpEND_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			// Undoes the increment made on the step forward that led to wpEND.
			configCorrente--;
			e.Page = PageBack;
		}
		
		private void wpEND_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			e.Page = PageNext;
		}
		
		public void setWpSTART(string title, string description, string StepName, WizardPage back , WizardPage next)
		{
			this.headerSTART.Title = _resourcemgr.GetString("Titolo");
				
			this.lbl_titoloWpStart.Text = title;
			this.lbl_descrizioneWpStart.Text = description ;
			this.tLabel_wpstart2.Text = StepName;
			
			PageBack = back;
			PageNext = next;
		}
		
		public void setWpEND(string title, string description, string TerminetedStep, string StepName, WizardPage back , WizardPage next)
		{
			this.headerEND.Title = _resourcemgr.GetString("Titolo");
			
			this.lbl_titoloWpEnd.Text = title;
			this.lbl_descrizioneWpEnd.Text = description ;
			this.tLabel_wpend3.Text = TerminetedStep ;
			// An empty StepName, passed on the last step, blanks both next-step labels.
			if(StepName != "" ) 
			{	this.tLabel_wpend2.Text = _resourcemgr.GetString("wpEnd_info2");
				this.tLabel_wpend4.Text = StepName;
				this.tLabel_wpend4.TextAlign = ContentAlignment.MiddleRight;
			}
			else
			{
				this.tLabel_wpend2.Text = "";
				this.tLabel_wpend4.Text = "" ;	
			}
			
			PageBack = back;
			PageNext = next;

		}
		
		private void wpEND_Leave(object sender, System.EventArgs e)
		{
			wizard1.setfocusNEXT();
		}

		private void wpSTART_Leave(object sender, System.EventArgs e)
		{
			wizard1.setfocusNEXT();
		}
		
		public int launchCheckBT()
		{
			try
			{
				Log.writeLog("launchCheckBT()");
				Process checkBT = new Process();
				
				// CheckBT.exe is looked up in the brand install bin folder.
				checkBT.StartInfo.FileName = Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_BIN), "CheckBT.exe");
				
				checkBT.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;	// used to hide the form.
				
				// check if file exists	
				if(!File.Exists(checkBT.StartInfo.FileName))
					throw new FileNotFoundException("File not found!");
				try
				{
					// if all is okay -> exec.
					checkBT.Start();
					// The form stays topmost only while the check runs, and WaitForExit blocks the
					// UI thread.
					this.TopMost = true;
					checkBT.WaitForExit();// funzione bloccante fino alla chiusura del processo
					this.TopMost = false;
					Log.writeLog("Exitcode: "+checkBT.ExitCode);
					return checkBT.ExitCode;
				}
				catch(Win32Exception)
				{
					Log.writeLog("Win32Exception in launchCheckBT()");
					MsgBoxExt.ShowMyMessagebox("CheckBT.exe: " + this._resourcemgr.GetString("msgBox_message17"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					Log.writeLog("launchCheckBT() return -2");
					return -2;
				}
			}
			catch(FileNotFoundException err)
			{
				MsgBoxExt.ShowMyMessagebox("CheckBT.exe: " + err.ToString(), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
			
		}

		public bool launchBTConfig(string param)
		{
			Log.writeLog("launchBTConfig()");
			int exitCode = 1;
			
			// BluetoothManager.exe is looked up by relative path from the current directory; when
			// it exists, only it runs and CheckBT is not consulted.
			if ( File.Exists("BluetoothManager.exe") )
			{
				Log.writeLog("Launch BluetoothManager.exe");
				Process proc = new Process();
				proc.StartInfo.FileName = "BluetoothManager.exe";
				// When blu is set, -blu is added to the arguments.
				if ( blu ) param += " -blu";
				proc.StartInfo.Arguments = param;
				proc.StartInfo.UseShellExecute = false;
				proc.StartInfo.ErrorDialog = true;

				try
				{
					proc.Start();
					// MainWindowHandle is read right after Start, and the loop brings that window
					// to the front every 100 ms until the process exits, blocking the UI thread.
					pWndBtConfig = proc.MainWindowHandle;
					while( !proc.HasExited )
					{
						SetForegroundWindow(pWndBtConfig);
						Thread.Sleep(100);
					}
					
					pWndBtConfig = IntPtr.Zero;
					exitCode = proc.ExitCode;
					// Exit codes 1, 2 and 3 mean success; 0, 128 (which also shows a message) and
					// any other code mean failure. Each outcome is stored in
					// retValueLastLaunchBtConfig, which the exception path leaves unchanged.
					switch(exitCode)
					{
						case 0:
							retValueLastLaunchBtConfig = false;
							return false;
						case 1:
						case 2:
						case 3:
							retValueLastLaunchBtConfig = true;
							return true;
						case 128:
							MsgBoxExt.ShowMyMessagebox(_resourcemgr.GetString("msgBox_message16"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							retValueLastLaunchBtConfig = false;
							return false;
						default:
							retValueLastLaunchBtConfig = false;
							return false;
					}
				}
				catch (Exception te)
				{
					MsgBoxExt.ShowMyMessagebox(this,"BTConfig: " + te.Message , _resourcemgr.GetString("msgBox_message10"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}

			string str = "";
			// Fallback path: the CheckBT result chooses the tool, and isAxone4 selects the Ax4
			// variants for results 1 and 3.
			int checkResult = launchCheckBT();
			Log.writeLog("CheckBT.exe -> " + checkResult.ToString());

			try
			{
				switch(checkResult)
				{
					case 1:
						str = (isAxone4()) ? "Ax4MsBtConfig.exe" : "MSBtConfig.exe";
						break;
					case 2:
						str = "BtConfig.exe";
						break;
					case 3:
						str = (isAxone4()) ? "Ax4TbtConfig.exe" : "tbtconfig.exe";
						break;
				}	
				
				if ( checkResult == 1 || checkResult == 2 || checkResult == 3 )
				{
					Process proc = new Process();
					proc.StartInfo.FileName = str;
					// param is extended here as well, because only one of the two launch paths
					// runs per call.
					if ( blu ) param += " -blu";
					proc.StartInfo.Arguments = param;
					proc.StartInfo.UseShellExecute = false;
					proc.StartInfo.ErrorDialog = true;

					try
					{
						proc.Start();
						pWndBtConfig = proc.MainWindowHandle;
						while( !proc.HasExited )
						{
							SetForegroundWindow(pWndBtConfig);
							Thread.Sleep(100);
						}
						
						pWndBtConfig = IntPtr.Zero;
						exitCode = proc.ExitCode;
						// Same mapping as for BluetoothManager.exe: 1 to 3 give true, and
						// everything else gives false.
						switch(exitCode)
						{
							case 0:
								retValueLastLaunchBtConfig = false;
								return false;
							case 1:
							case 2:
							case 3:
								retValueLastLaunchBtConfig = true;
								return true;
							case 128:
								MsgBoxExt.ShowMyMessagebox(_resourcemgr.GetString("msgBox_message16"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
								retValueLastLaunchBtConfig = false;
								return false;
							default:
								retValueLastLaunchBtConfig = false;
								return false;
						}
					}
					catch (Exception te)
					{
						MsgBoxExt.ShowMyMessagebox(this,"BTConfig: " + te.Message , _resourcemgr.GetString("msgBox_message10"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
				
				// For results other than 1 to 3, the error message is shown unless the result is
				// -2, whose message launchCheckBT has already shown.
				if ( checkResult != -2)
					MsgBoxExt.ShowMyMessagebox(this,_resourcemgr.GetString("msgBox_message13"),_resourcemgr.GetString("msgBox_message10"),MessageBoxButtons.OK, MessageBoxIcon.Error);
				
			}
			catch(Exception te)
			{
				// Any exception here shows the tool name with the exception text, then falls
				// through to false.
				MsgBoxExt.ShowMyMessagebox(str + " " + te.ToString(), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Reached whenever no tool ran to completion, so the caller sees the same false as on
			// a failing exit code.
			return false;
		}
		
	}
}
