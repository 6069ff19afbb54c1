/*
 * Copies the customer details typed on this wizard page into XML configuration documents and saves
 * them, and manages an optional logo image named Bottom.* in the brand's clientmanager/orderimages
 * data folder. saveCustomerInfo writes the same customerInfo fields (textBox1–textBox11 plus the
 * cbxStati selection and its code) into commonConfigXML when its file exists, always into
 * configurationWizardXML, and into commonConfigXML_common when blu is false. Each document treats
 * the cbxOperatore users list differently. The logo handlers share that folder and the imgLogo
 * field: browsing, hovering, leaving and resetting all act on Bottom.* files, and enablePreview
 * runs after each change so the preview and reset buttons match the folder.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text;
using System.Management;
using System.Security.Cryptography;
using PrineVio.Controls;
using PrineVio.Tools;
using Gui.Wizard;


namespace PrineVio
{
	public partial class WizardForm : System.Windows.Forms.Form
	{
		#region FUNZIONI PRIVATE

			#region Functions

			/// <summary>
			/// Each target document is filled in memory and then written by its own save helper. A
			/// failure in one document's block is logged and does not stop the next block.
			/// </summary>
			private void saveCustomerInfo()
			{
				Log.writeLog("Enter in saveCustomerInfo()");
				// Save on CommonConfig

				if (File.Exists(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML)))
				{
					// Every SelectSingleNode call expects its node to exist. A missing node throws
					// NullReferenceException, which the catch logs, leaving the later fields
					// unwritten and the save below unreached.
					try
					{
						Log.writeLog("Save customer info in CommonConfig categoria");			
			
						commonConfigXML.SelectSingleNode("//customerInfo/ragioneSociale").InnerText = textBox1.Text.Trim();
						commonConfigXML.SelectSingleNode("//customerInfo/indirizzo").InnerText = textBox2.Text.Trim();
						commonConfigXML.SelectSingleNode("//customerInfo/civico").InnerText = textBox3.Text.Trim();
						commonConfigXML.SelectSingleNode("//customerInfo/cap").InnerText = textBox4.Text.Trim();
						commonConfigXML.SelectSingleNode("//customerInfo/citta").InnerText = textBox5.Text.Trim();
						commonConfigXML.SelectSingleNode("//customerInfo/provincia").InnerText = textBox6.Text.Trim();
					
						// Probabilmente per backup viene fatto reset della combo quindi devo controllare che non sia null
						if (cbxStati.SelectedItem != null)
						{
							string s = cbxStati.SelectedItem.ToString();
							commonConfigXML.SelectSingleNode("//customerInfo/stato").InnerText = s;
							// The pattern matches the first stato anywhere under customerInfo.
							// That node must already carry a code attribute, because
							// Attributes["code"] returns null when it is absent.
							commonConfigXML.SelectSingleNode("//customerInfo//stato").Attributes["code"].InnerText = getStateCode_new(s);
						}
					
						commonConfigXML.SelectSingleNode("//customerInfo/telefono").InnerText = textBox8.Text.Trim();
						commonConfigXML.SelectSingleNode("//customerInfo/cellulare").InnerText = textBox9.Text.Trim();
						commonConfigXML.SelectSingleNode("//customerInfo/fax").InnerText = textBox10.Text.Trim();
						commonConfigXML.SelectSingleNode("//customerInfo/email").InnerText = textBox11.Text.Trim();
						// In this document the users list is rebuilt from scratch. RemoveChild
						// only accepts a direct child of the first root element and throws
						// otherwise, which the catch then logs.
						XmlNode oldUsers = commonConfigXML.SelectSingleNode("//users");
						if (oldUsers != null)
							commonConfigXML.SelectSingleNode("//root").RemoveChild(oldUsers);
						XmlNode users = commonConfigXML.CreateNode(XmlNodeType.Element,"users",null);
						commonConfigXML.DocumentElement.AppendChild(users);
						// This first save writes the emptied list to disk. If the loop below
						// fails, the file keeps an empty users element.
						saveCommonConfigXML();
					
						// Recupero il nodo dei users n questo caso e non ne faccio lo using per un eventuale
						// riutilizzo.
						users = commonConfigXML.SelectSingleNode("//users");
						// Every combo entry becomes a user element. Example: items A and B with
						// combo text B give A selected="false" and B selected="true". Duplicate
						// items produce duplicate elements, all marked true when they match the
						// text.
						foreach(Object obj in cbxOperatore.Items)
						{
							string name = obj.ToString();
							XmlNode userNode = commonConfigXML.CreateNode(XmlNodeType.Element,"user",null);
							userNode.InnerText=name;
							XmlAttribute xmlAtt = commonConfigXML.CreateAttribute("selected");
							if (cbxOperatore.Text == name) xmlAtt.Value = "true";
							else xmlAtt.Value = "false";
							userNode.Attributes.Append(xmlAtt);
							users.AppendChild(userNode);
						}
						saveCommonConfigXML();		
					}
					catch (Exception ex)
					{
						Log.writeLog("Exception in Save customer info in CommonConfig categoria: "+ex.Message);
					}
				}
				{
					try
					{
						Log.writeLog("Save customer info in ConfigurationWizard categoria");			
			
						configurationWizardXML.SelectSingleNode("//customerInfo/ragioneSociale").InnerText = textBox1.Text.Trim();
						configurationWizardXML.SelectSingleNode("//customerInfo/indirizzo").InnerText = textBox2.Text.Trim();
						configurationWizardXML.SelectSingleNode("//customerInfo/civico").InnerText = textBox3.Text.Trim();
						configurationWizardXML.SelectSingleNode("//customerInfo/cap").InnerText = textBox4.Text.Trim();
						configurationWizardXML.SelectSingleNode("//customerInfo/citta").InnerText = textBox5.Text.Trim();
						configurationWizardXML.SelectSingleNode("//customerInfo/provincia").InnerText = textBox6.Text.Trim();
					
						// Probabilmente per backup viene fatto reset della combo quindi devo controllare che non sia null
						if(cbxStati.SelectedItem != null)
						{
							string s = cbxStati.SelectedItem.ToString().Trim();
							configurationWizardXML.SelectSingleNode("//customerInfo/stato").InnerText = s;
							configurationWizardXML.SelectSingleNode("//customerInfo//stato").Attributes["code"].InnerText = getStateCode_new(s);
						}
					
						configurationWizardXML.SelectSingleNode("//customerInfo/telefono").InnerText = textBox8.Text.Trim();
						configurationWizardXML.SelectSingleNode("//customerInfo/cellulare").InnerText = textBox9.Text.Trim();
						configurationWizardXML.SelectSingleNode("//customerInfo/fax").InnerText = textBox10.Text.Trim();
						configurationWizardXML.SelectSingleNode("//customerInfo/email").InnerText = textBox11.Text.Trim();
																
						// The wizard document is saved before the blu check, so it is written
						// whether or not the common copy is updated.
						saveCfgWizardXML();
						if(blu == false)
						{
							commonConfigXML_common.SelectSingleNode("//customerInfo/ragioneSociale").InnerText = textBox1.Text.Trim();
							commonConfigXML_common.SelectSingleNode("//customerInfo/indirizzo").InnerText = textBox2.Text.Trim();
							commonConfigXML_common.SelectSingleNode("//customerInfo/civico").InnerText = textBox3.Text.Trim();
							commonConfigXML_common.SelectSingleNode("//customerInfo/cap").InnerText = textBox4.Text.Trim();
							commonConfigXML_common.SelectSingleNode("//customerInfo/citta").InnerText = textBox5.Text.Trim();
							commonConfigXML_common.SelectSingleNode("//customerInfo/provincia").InnerText = textBox6.Text.Trim();
					
							// Probabilmente per backup viene fatto reset della combo quindi devo controllare che non sia null
							if(cbxStati.SelectedItem != null)
							{
								string s = cbxStati.SelectedItem.ToString().Trim();
								commonConfigXML_common.SelectSingleNode("//customerInfo/stato").InnerText = s;
								commonConfigXML_common.SelectSingleNode("//customerInfo//stato").Attributes["code"].InnerText = getStateCode_new(s);
							}
					
							commonConfigXML_common.SelectSingleNode("//customerInfo/telefono").InnerText = textBox8.Text.Trim();
							commonConfigXML_common.SelectSingleNode("//customerInfo/cellulare").InnerText = textBox9.Text.Trim();
							commonConfigXML_common.SelectSingleNode("//customerInfo/fax").InnerText = textBox10.Text.Trim();
							commonConfigXML_common.SelectSingleNode("//customerInfo/email").InnerText = textBox11.Text.Trim();
							// Unlike the first document, existing users are kept here. The users
							// element is created only if missing.
							XmlNode users = commonConfigXML_common.SelectSingleNode("//users");
							if (users==null)
							{
								users = commonConfigXML_common.CreateNode(XmlNodeType.Element,"users",null);
								commonConfigXML_common.DocumentElement.AppendChild(users);
							}
							// Example: with existing users A and B and text C, both are set to
							// false and a new C selected="true" is appended. With text B, B
							// becomes true and A becomes false.
							if (cbxOperatore.Text!="")
							{
								bool operatoreGiaSelezionato = false;
								string xpath = "//users/user";
								XmlNodeList userNames;
								userNames = commonConfigXML_common.SelectNodes(xpath);
								foreach (XmlNode n in userNames)
								{
									if (n.InnerText == cbxOperatore.Text)
									{
										operatoreGiaSelezionato = true;
										// Every existing user element needs a selected attribute.
										// If one lacks it, this line throws and the catch skips
										// the save.
										n.Attributes["selected"].Value = "true";
									}
									else
									{
										n.Attributes["selected"].Value = "false";
									}
								}
						
								if (!operatoreGiaSelezionato)
								{
									XmlNode user =  commonConfigXML_common.CreateNode(XmlNodeType.Element,"user",null);
									user.InnerText=cbxOperatore.Text;
									XmlAttribute xmlAtt = commonConfigXML_common.CreateAttribute("selected");
									xmlAtt.Value = "true";
									user.Attributes.Append(xmlAtt);
									users.AppendChild(user);
								}
							}
							else
							{
								// An empty operator text clears every selection but removes no
								// user.
								XmlNodeList userNames;
								userNames = commonConfigXML_common.SelectNodes("//users/user");
								foreach (XmlNode n in userNames)
								{
									n.Attributes["selected"].Value = "false";
								}
							}
					
							saveCommonConfigXML_common();
						}
					
					}
					catch (Exception ex)
					{
						Log.writeLog("Exception in Save customer info in ConfigurationWizard categoria: "+ex.Message);
					}
				}

			}

			#endregion

		#endregion

		#region EVENTI
		/// <summary>
		/// Opens the picker dialog modally and disposes it once it closes. enablePreview then
		/// re-reads the folder so the buttons reflect whatever Bottom.* files now exist.
		/// </summary>
		private void bt_sfogliaLogo_Click(object sender, System.EventArgs e)
		{
			explorerForm=new ExplorerForm(this);
			explorerForm.axone3Explorer.setType("Bottom");
			explorerForm.ShowDialog();
			explorerForm.Dispose();
			explorerForm=null;
			enablePreview();
		}

		private void btn_configura_Click(object sender, System.EventArgs e)
		{
			// The wizard is disabled and taken off the top so the launched tool is not covered by
			// it. Both are restored as soon as launchJalvefenBrowser returns.
			this.Enabled=false;
			TopMost=false;
			copyFilesForJalvefenBrowser();
			launchJalvefenBrowser();
			TopMost=true;
			this.Enabled=true;
		}

		/// <summary>
		/// Shows the first Bottom.* image as a 150×150 stretched preview, creating the folder first
		/// so GetFiles does not fail on a missing directory. Any exception is shown to the user in
		/// a message box.
		/// </summary>
		private void bt_preview_MouseHover(object sender, System.EventArgs e)
		{
			try
			{
				// Joined by Path.Combine: Mono's libgdiplus opens only '/'-separated paths.
				DirectoryInfo dirBase=new DirectoryInfo(Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_DATA),"clientmanager","orderimages"));
				FileInfo[] fileList;
				string SelectedImageFile;			
				
				if(!Directory.Exists(dirBase.FullName))
				{
					Directory.CreateDirectory(dirBase.FullName);
				}
							
				// GetFiles returns files in no guaranteed order, so with several Bottom.* files
				// any one of them may be shown.
				fileList=dirBase.GetFiles("Bottom.*");
				if(fileList.Length>0)
				{
					
					SelectedImageFile=fileList[0].FullName;
					pictureBoxPreview.Width=150;
					pictureBoxPreview.Height=150;
					// Centres the box in the panel. Example: a 400×300 panel puts its top-left at
					// (125, 75).
					pictureBoxPreview.Location=new Point(panelPreview.Width/2-75,panelPreview.Height/2-75);
					pictureBoxPreview.SizeMode=PictureBoxSizeMode.StretchImage;
					pictureBoxPreview.Visible=true; 				
					// Image.FromFile keeps the file open until the image is disposed. That is why
					// the image is kept in imgLogo for MouseLeave to release.
					imgLogo=Image.FromFile(SelectedImageFile);
					pictureBoxPreview.Image=imgLogo;
					pictureBoxPreview.BringToFront();
					panelPreview.Visible=true;
					panelPreview.BringToFront();
				}
				fileList=null;				
			}
			catch(Exception ex)
			{
				MsgBoxExt.ShowMyMessagebox(ex.ToString(),_resourcemgr.GetString("Titolo"),MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void bt_preview_MouseLeave(object sender, System.EventArgs e)
		{
			// Disposing imgLogo releases the file lock taken on hover, so the Bottom.* file can be
			// deleted or replaced afterwards.
			if(imgLogo!=null)imgLogo.Dispose();
			panelPreview.Visible=false;
			GC.Collect();
		}

		/// <summary>
		/// Makes the preview and reset buttons visible together only when at least one Bottom.*
		/// file exists. Otherwise both are hidden.
		/// </summary>
		private void enablePreview()
		{
			try
			{
				// The sub-path here is joined with a backslash, whereas the hover handler passes
				// the two parts to Path.Combine separately.
				DirectoryInfo dirBase=new DirectoryInfo(System.IO.Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_DATA),"clientmanager\\orderimages"));
				FileInfo[] fileList;
				
				if(!Directory.Exists(dirBase.FullName))
				{
					Directory.CreateDirectory(dirBase.FullName);
				}
				fileList=dirBase.GetFiles("Bottom.*");
				// The chained assignment gives both buttons the same visibility.
				if(fileList.Length>0) bt_preview.Visible=bt_resetLogo.Visible=true;
				else bt_preview.Visible=bt_resetLogo.Visible=false;
			}
			catch(Exception ex)
			{
				MsgBoxExt.ShowMyMessagebox(ex.ToString(),_resourcemgr.GetString("Titolo"),MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void bt_resetLogo_Click(object sender, System.EventArgs e)
		{
			DialogResult opt_sel;
			// Nothing is deleted unless the user answers Yes. enablePreview runs afterwards either
			// way.
			opt_sel=MsgBoxExt.ShowMyMessagebox(this,_resourcemgr.GetString("wpCustomer_CancellaLogo"),_resourcemgr.GetString("Titolo"),MessageBoxButtons.YesNo,MessageBoxIcon.Question);
			if(opt_sel==DialogResult.Yes)
			{
				DirectoryInfo dirBase=new DirectoryInfo(System.IO.Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_DATA),"clientmanager\\orderimages"));
				FileInfo[] fileList=dirBase.GetFiles("Bottom.*");
				// Deletes every Bottom.* match, whatever its extension.
				foreach(FileInfo f in fileList)
					f.Delete();
			}
			enablePreview();
		}

		private void wpUSERPROD_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{								
			// Replaces the page carried in the event arguments with wpCustomer, so the wizard goes
			// to the customer page from here.
			e.Page = wpCustomer;
		}	

		#endregion
	}
}
