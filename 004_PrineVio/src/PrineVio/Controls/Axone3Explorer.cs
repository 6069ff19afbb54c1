/*
 * Lets the user browse drives and folders in a tree, pick a .jpg, .bmp, .gif or .png picture from
 * a list with a thumbnail preview, and on OK save a copy, scaled down to fit 150x150 if larger,
 * into the brand's clientmanager\orderimages folder as type plus extension (for example
 * "Header.png"). Selecting a tree node clears its children and the file list, then
 * PopulateDirectory calls PopulateFiles, which lists pictures and sets selectedPathImage, before
 * adding the subfolders as children. Selecting a list entry sets selectedImage and shows the
 * preview. buttonOK_Click joins the two fields. setType should be called before OK, and the
 * control must sit directly in an ExplorerForm, because both buttons cast Parent to close it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Management;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Gui.Wizard;
using Microsoft.Win32;
using PrineVio.Tools;

namespace PrineVio.Controls
{
	public class Axone3Explorer : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panelLeft;
		/// <summary>
		/// Bare file name of the chosen picture as shown in listBox1; null until a picture is
		/// clicked, reset to "" whenever a folder's files are listed.
		/// </summary>
		private string selectedImage;
		/// <summary>
		/// Folder whose pictures listBox1 currently shows, as built by getFullPath; combined with
		/// selectedImage to reach the file.
		/// </summary>
		private string selectedPathImage;
		/// <summary>
		/// The code relies on these image indices: 0 marks the My Computer root (tested to detect
		/// it), 2 and 3 are folder and unknown-drive icons, and 5, 6, 7 and 8 are removable, fixed,
		/// CD-ROM and network drives.
		/// </summary>
		private System.Windows.Forms.ImageList m_imageListTreeView;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Base name of the saved copy; buttonOK_Click removes older files only when it is "Header"
		/// or "Bottom".
		/// </summary>
		private string type;
		private Panel panelRight;
        private Panel panelButtons;
        private Button buttonOK;
        private ListBox listBox1;
        private Button buttonCancel;
        private Panel panelHeader;
        private Panel pnlBorderBottom;
        private Panel pnlBorderTop;
        private TreeView treeView1;
        private Panel panelPreview;
        private PictureBox pictureBoxPreview;
        /// <summary>
        /// Message texts and titles come from the "PrineVio.Wizard" resources, while the button
        /// captions come from the parent wizard's own resource manager.
        /// </summary>
        public ResourceManager _res;
		WizardForm _parent;
		/// <summary>
		/// parent must be non-null: it supplies the button captions and decides which drive types
		/// PopulateDriveList shows.
		/// </summary>
		public Axone3Explorer(WizardForm parent)
		{
			InitializeComponent();
			_parent = parent;
            _res = new ResourceManager("PrineVio.Wizard", System.Reflection.Assembly.GetExecutingAssembly());
			// Runs after _parent and _res are set, because the drive filter calls _parent and the
			// error path reads _res.
			PopulateDriveList();

            // SystemEvents is static and keeps this handler, and with it the control, alive until
            // Dispose removes it.
            SystemEvents.DisplaySettingsChanged += new EventHandler(displaySettingsChanged);
            buttonOK.Text = _parent._resourcemgr.GetString("IDS_BTN_OK");
            buttonCancel.Text = _parent._resourcemgr.GetString("wizardBTN_cancel");
        }
        /// <summary>
        /// Centres the control's current size in the primary screen bounds; for example a 1920x1080
        /// screen and an 800x600 control give (560, 240).
        /// </summary>
        private void displaySettingsChanged(object sender, EventArgs e)
        {
            int iHeight = Screen.PrimaryScreen.Bounds.Height;
            int iWidth = Screen.PrimaryScreen.Bounds.Width;

            int x = (iWidth - Width ) / 2;
            int y= (iHeight - Height ) / 2;

            this.Location = new Point(x, y);
        }
      
		/// <summary>
		/// Before any folder has been listed both fields are null and Path.Combine throws
		/// ArgumentNullException; after a folder change with no pick it returns just the folder
		/// path.
		/// </summary>
		public string getSelectedImg()
		{
			return Path.Combine(selectedPathImage, selectedImage);
		}

		/// <summary>
		/// Must be called before OK is pressed, since the value becomes the saved file's name and
		/// chooses which old files are deleted.
		/// </summary>
		public void setType(string type)
		{
			this.type = type;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// A new delegate for the same method and target compares equal, so this removes
				// the handler added in the constructor.
				SystemEvents.DisplaySettingsChanged -= new EventHandler(displaySettingsChanged);
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione componenti
		/// <summary> 
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Axone3Explorer));
            this.panelLeft = new System.Windows.Forms.Panel();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.m_imageListTreeView = new System.Windows.Forms.ImageList(this.components);
            this.panelRight = new System.Windows.Forms.Panel();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pnlBorderBottom = new System.Windows.Forms.Panel();
            this.pnlBorderTop = new System.Windows.Forms.Panel();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelLeft.Controls.Add(this.treeView1);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.ImageList = this.m_imageListTreeView;
            this.treeView1.ItemHeight = 24;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // m_imageListTreeView
            // 
            this.m_imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListTreeView.ImageStream")));
            this.m_imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageListTreeView.Images.SetKeyName(0, "");
            this.m_imageListTreeView.Images.SetKeyName(1, "");
            this.m_imageListTreeView.Images.SetKeyName(2, "");
            this.m_imageListTreeView.Images.SetKeyName(3, "");
            this.m_imageListTreeView.Images.SetKeyName(4, "");
            this.m_imageListTreeView.Images.SetKeyName(5, "");
            this.m_imageListTreeView.Images.SetKeyName(6, "");
            this.m_imageListTreeView.Images.SetKeyName(7, "");
            this.m_imageListTreeView.Images.SetKeyName(8, "");
            // 
            // panelRight
            // 
            this.panelRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRight.Controls.Add(this.listBox1);
            this.panelRight.Controls.Add(this.panelPreview);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // listBox1
            // 
            this.listBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // panelPreview
            // 
            this.panelPreview.Controls.Add(this.pictureBoxPreview);
            resources.ApplyResources(this.panelPreview, "panelPreview");
            this.panelPreview.Name = "panelPreview";
            // 
            // pictureBoxPreview
            // 
            this.pictureBoxPreview.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.TabStop = false;
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.MouseLeave += new System.EventHandler(this.buttonCancel_MouseLeave);
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.MouseEnter += new System.EventHandler(this.buttonCancel_MouseEnter);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.ForeColor = System.Drawing.Color.White;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.MouseLeave += new System.EventHandler(this.buttonOK_MouseLeave);
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonOK.MouseEnter += new System.EventHandler(this.buttonOK_MouseEnter);
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.Name = "panelHeader";
            // 
            // pnlBorderBottom
            // 
            this.pnlBorderBottom.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.pnlBorderBottom, "pnlBorderBottom");
            this.pnlBorderBottom.Name = "pnlBorderBottom";
            // 
            // pnlBorderTop
            // 
            this.pnlBorderTop.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.pnlBorderTop, "pnlBorderTop");
            this.pnlBorderTop.Name = "pnlBorderTop";
            // 
            // Axone3Explorer
            // 
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.pnlBorderTop);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.pnlBorderBottom);
            this.Controls.Add(this.panelButtons);
            this.Name = "Axone3Explorer";
            resources.ApplyResources(this, "$this");
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		
		}
		
		/// <summary>
		/// Rebuilds the whole tree as one "My Computer" root with one child per logical disk;
		/// children of drives are added only later, when a node is selected.
		/// </summary>
		private void PopulateDriveList() 
		{
			TreeNode n_drive;

			int n_parentImage = 0;
			int n_parentExpandedImage = 0;

			this.Cursor = Cursors.WaitCursor;
			treeView1.Nodes.Clear();
			// Set My Computer image not expanded and expanded
			n_drive=new TreeNode("My Computer", 0, 0);  
			// Add a node to the tree
			treeView1.Nodes.Add(n_drive);      
			// Get a reference to the node's drives collection
			TreeNodeCollection file_node_drive_collection= n_drive.Nodes;

			try 
			{			
				// obtain a list of drives using a method within the active form,
				//	this returns a Win32_LogicalDisk management object which can be used
				//	to query the drive infomration (see getDrives method below
				ManagementObjectCollection drivelist=getDrives();

				// For these four product checks only removable and CD-ROM drives are listed, so
				// fixed and network disks are not offered.
				if ( _parent.isPegasoMobile() || _parent.isAxone3() || _parent.isMultiPegaso() || _parent.isAxone4())
				{
					foreach (ManagementObject drive in drivelist)
					{
						string n_letter="";
						string n_drive_type="";

						// get the drive type from the current drive object
						n_drive_type=drive["DriveType"].ToString();
						n_letter=drive["Name"].ToString();
						int.Parse(n_drive_type);

						// WMI reports DriveType as a number; it is turned into a string and parsed
						// back to compare with the DRIVE_TYPE values.
						switch (int.Parse(n_drive_type))
						{
							case (int)AbstractBrandyMgr.DRIVE_TYPE.DRIVE_REMOVABLE: 
								n_parentImage=5;
								n_parentExpandedImage=5;
								n_drive =new TreeNode(n_letter, n_parentImage, n_parentExpandedImage);
								file_node_drive_collection.Add(n_drive);
								break;
							case (int)AbstractBrandyMgr.DRIVE_TYPE.DRIVE_CDROM: 
								n_parentImage=7;
								n_parentExpandedImage=7;
								n_drive =new TreeNode(n_letter, n_parentImage, n_parentExpandedImage);
								file_node_drive_collection.Add(n_drive);
								break;
						}
					}
				}
				else
				{
					foreach (ManagementObject drive in drivelist)
					{
						string n_letter="";
						string n_drive_type="";

						// get the drive type from the current drive object
						n_drive_type=drive["DriveType"].ToString();
						n_letter=drive["Name"].ToString();
						int.Parse(n_drive_type);

						switch (int.Parse(n_drive_type))
						{
							case (int)AbstractBrandyMgr.DRIVE_TYPE.DRIVE_REMOVABLE: 
								n_parentImage=5;
								n_parentExpandedImage=5;
								n_drive =new TreeNode(n_letter, n_parentImage, n_parentExpandedImage);
								file_node_drive_collection.Add(n_drive);
								break;
							// The full list also adds fixed and network drives, and any other type
							// falls to the default case with the folder icons 2 and 3.
							case (int)AbstractBrandyMgr.DRIVE_TYPE.DRIVE_FIXED:
								n_parentImage=6;
								n_parentExpandedImage=6;
								n_drive =new TreeNode(n_letter, n_parentImage, n_parentExpandedImage);
								file_node_drive_collection.Add(n_drive);
								break;
							case (int)AbstractBrandyMgr.DRIVE_TYPE.DRIVE_CDROM: 
								n_parentImage=7;
								n_parentExpandedImage=7;
								n_drive =new TreeNode(n_letter, n_parentImage, n_parentExpandedImage);
								file_node_drive_collection.Add(n_drive);
								break;
							case (int)AbstractBrandyMgr.DRIVE_TYPE.DRIVE_NETWORK: 
								n_parentImage=8;
								n_parentExpandedImage=8;
								n_drive =new TreeNode(n_letter, n_parentImage, n_parentExpandedImage);
								file_node_drive_collection.Add(n_drive);
								break;
							default: // Unknown drive
								n_parentImage=2;
								n_parentExpandedImage=3;
								n_drive =new TreeNode(n_letter, n_parentImage, n_parentExpandedImage);
								file_node_drive_collection.Add(n_drive);
								break;
						}
					}
				}
				// getDrives leaves disposal of the collection to its caller.
				drivelist.Dispose();
				// Return cursor to default state
				this.Cursor = Cursors.Default;
			}
			catch(Exception exc)
			{
				// If getDrives failed it has already shown its own message and returned null, so
				// the foreach throws and that error is shown here as well.
				MsgBoxExt.ShowMyMessagebox(exc.Message, _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The caller passes node_current.Nodes as the collection, so subfolders become children of
		/// the selected node. They get no children themselves and are filled in only when selected.
		/// </summary>
		protected void PopulateDirectory( TreeNode node_current, TreeNodeCollection node_parent_node_collection)
		{
			TreeNode node;

			int n_parentImage=2;
			int n_parentExpandedImage=3;

			// Image index 0 belongs only to the root, so this returns for My Computer, which holds
			// drives rather than a folder.
			if (node_current.SelectedImageIndex == 0) //My computer case
				return;

			try 
			{	
				
			
				// Check directory exists, if not show an error
				if (Directory.Exists(getFullPath(node_current.FullPath)) == false)
				{
					MsgBoxExt.ShowMyMessagebox( _res.GetString("msgBox_message1"), _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					// Obtain directory details for passed directory 
					PopulateFiles(node_current);
				
					// PopulateFiles catches its own errors, so a failure to list files is reported
					// there and does not stop this folder listing.
					string[] directories= Directory.GetDirectories(getFullPath(node_current));
					string dir_current="";
					string dir_name="";
					
					// Iterate directories and creating child nodes
					foreach(string directori_current in directories)
					{ 
						dir_current=directori_current;
						dir_name=GetDirName(dir_current);
						
						// Crea il nuovo nodo e lo aggiunge
						// alla collezione di nodi sotto il nodo corrente
						node=new TreeNode(dir_name.ToString(),n_parentImage,n_parentExpandedImage);
						// Folder names are taken from the last path segment, so getFullPath can
						// later rebuild the path by joining node texts.
						node_parent_node_collection.Add(node);
					}
				}
			}
			catch(System.IO.IOException)
			{
				MsgBoxExt.ShowMyMessagebox( _res.GetString("msgBox_message2"), _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch(UnauthorizedAccessException)
			{
				MsgBoxExt.ShowMyMessagebox ( _res.GetString("msgBox_message3"), _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch(Exception exc)
			{
				// All other exceptions
				MsgBoxExt.ShowMyMessagebox("Error: " +exc, _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		
		/// <summary>
		/// Returns the text after the last backslash (or slash, the separator Mono's GetDirectories
		/// gives on Linux). For example, "C:\Users\Foo" gives "Foo". A path ending in a backslash
		/// gives an empty string.
		/// </summary>
		protected string GetDirName(string stringPath)
		{
			string dir =stringPath;
			string[] s= dir.Split("\\/".ToCharArray());
			int d=s.Length;
			return  s[d-1];
		}
		
		/// <summary>
		/// Only adds entries to listBox1; treeView1_AfterSelect clears it beforehand, so selecting
		/// a folder again does not duplicate names.
		/// </summary>
		protected void PopulateFiles(TreeNode node_current)
		{	
			
			if (node_current.SelectedImageIndex == 0) // My computer case
				return;
			
			if (Directory.Exists(getFullPath(node_current)) == false)
			{
				MsgBoxExt.ShowMyMessagebox(_res.GetString("msgBox_message4") + node_current + _res.GetString("msgBox_message5"), _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				try 
				{
					// Set before the listing, so it changes even if GetFiles then throws.
					selectedPathImage = getFullPath(node_current);
					// A picture chosen in another folder is no longer chosen.
					selectedImage = "";
					string[] allSystemFile = Directory.GetFiles(getFullPath(node_current));
					string systemNameFile = "";

					foreach(string systemFile in allSystemFile ) 
					{ 
						systemNameFile = systemFile;

						// Compares the lowercased end of the full path, so "PHOTO.JPG" matches
						// while "photo.jpeg" or "photo.tif" do not.
						if(systemNameFile.ToLower(Thread.CurrentThread.CurrentUICulture).EndsWith(".jpg")		||
						   systemNameFile.ToLower(Thread.CurrentThread.CurrentUICulture).EndsWith(".bmp")		||
						   systemNameFile.ToLower(Thread.CurrentThread.CurrentUICulture).EndsWith(".gif")		||
						   systemNameFile.ToLower(Thread.CurrentThread.CurrentUICulture).EndsWith(".png")		) 
						{
							FileInfo fi = new FileInfo(systemNameFile);
							// Only the file name is stored; the folder comes from
							// selectedPathImage when the file is opened or copied.
							listBox1.Items.Add(fi.Name);
						}
					}

				}
				catch(IOException ) 
				{
					MsgBoxExt.ShowMyMessagebox( _res.GetString("msgBox_message2"), _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch(UnauthorizedAccessException ) 
				{
					MsgBoxExt.ShowMyMessagebox( _res.GetString("msgBox_message3"), _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch(Exception exc) 
				{
					MsgBoxExt.ShowMyMessagebox("Error: " + exc, _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}	
		}
		/// <summary>
		/// Used with TreeNode.FullPath, whose default separator is a backslash, so "My
		/// Computer\C:\Temp" becomes "C:\Temp".
		/// </summary>
		protected string getFullPath(string stringPath)
		{
			string result="";
			result = stringPath.Replace("My Computer\\","");
			return ToLocalPath(result);
			
		}
		/// <summary>
		/// No-op on Windows. On Mono under Linux: '/' separators (libgdiplus opens files natively),
		/// and no "//" from the root drive "/" joined to a folder, which MONO_IOMAP does not find.
		/// </summary>
		static string ToLocalPath(string path)
		{
			return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', '/').Replace("//", "/");
		}
		/// <summary>
		/// Builds the path by walking Parent links up to the root and joining each node's text with
		/// backslashes.
		/// </summary>
		protected string getFullPath(TreeNode node)
		{
			TreeNode node_current = node;         // Create node working copy, assume passed is current
			TreeNode node_parent = node.Parent;   // Obtain the current nodes parent node
			string full_path=node_current.Text;   // Set the full path to the current nodes text description
			
			// Iterate up the hierarchy obtaining text values for parents		
			while(node_parent !=null)
			{
				full_path = node_parent.Text + "\\"+ full_path;
				node_parent = node_parent.Parent;
			}
			//Fix root path
			full_path=full_path.Replace("My Computer\\","");
			// A bare drive such as "C:" means that drive's current directory, so the root
			// backslash is added: "My Computer" over "C:" gives "C:\", and a child "Users" gives
			// "C:\Users".
			if (full_path.EndsWith(":")) full_path += "\\";
			full_path = ToLocalPath(full_path);

			// Return the full path to the node (allowing navigation up node hierarchy)
			return full_path;
		}
		/// <summary>
		/// Queries every logical disk through WMI; each result gives a Name such as "C:" and a
		/// numeric DriveType.
		/// </summary>
		protected ManagementObjectCollection getDrives()
		{
			try
			{
				// Create a query
				using (ManagementObjectSearcher driveQuery = new ManagementObjectSearcher("SELECT * From Win32_LogicalDisk "))
				{
					// Execute the query and retreiving a collection of masageent objects for drives;
					// the caller disposes it.
					ManagementObjectCollection queryResults=driveQuery.Get();
					return queryResults;
				}
			}
			catch (Exception ex) 
			{
				MsgBoxExt.ShowMyMessagebox(ex.ToString(), _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				// A null result makes the caller's foreach throw, which its own catch reports.
				return null;
			}
		}

		/// <summary>
		/// GetThumbnailImage needs an abort delegate; returning false never asks it to stop.
		/// </summary>
		public bool ThumbnailCallback()
		{
			return false;
		}

		#endregion
		/// <summary>
		/// Clearing the node's children before refilling them means reselecting a node refreshes
		/// its subfolders instead of adding them twice.
		/// </summary>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			listBox1.Items.Clear();
			this.Cursor = Cursors.WaitCursor;

			TreeNode node_current = e.Node;
			node_current.Nodes.Clear();

			// Current node is My Computer, repopulate the drive list
			if (node_current.SelectedImageIndex ==0 )
			{ 
				// PopulateDriveList clears treeView1.Nodes and builds a new root, so the whole
				// tree is rebuilt.
				PopulateDriveList();
			}
			else // select recursive directory
			{

				// Call controlled Poopulate for current node and parent node collection
				PopulateDirectory(node_current, node_current.Nodes);
			}
			// Expand shows the children just added beneath the node.
			this.Cursor = Cursors.Default;
			// Expand drive node (in doing so this will force it to get redrawn and therefore leave sub area blank on a refresh)
			node_current.Expand();
		}

		/// <summary>
		/// selectedImage is set before loading, so a file whose preview fails is still the one OK
		/// will copy; load errors are swallowed and the old preview stays.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBox1.SelectedItem != null)
			{
				try { 
					selectedImage = listBox1.SelectedItem.ToString();
					System.Drawing.Image.GetThumbnailImageAbort takeCallBack = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);

					System.Drawing.Bitmap myBitmap = new Bitmap(Path.Combine(selectedPathImage, selectedImage) );
					// The thumbnail is made at the picture box's exact width and height, so the
					// preview is stretched rather than kept at the picture's aspect ratio.
					System.Drawing.Image imob = myBitmap.GetThumbnailImage(pictureBoxPreview.Width, pictureBoxPreview.Height, takeCallBack , IntPtr.Zero);
					myBitmap.Dispose();
					// The old preview is disposed before it is replaced so each selection does not
					// keep another GDI+ image alive.
					if (pictureBoxPreview.Image != null)
						pictureBoxPreview.Image.Dispose();
					pictureBoxPreview.Image = imob;
				}
				catch
				{

				}
			}
		}
		/// <summary>
		/// Fits Bmp inside MaxWidth x MaxHeight while keeping its aspect ratio; Bmp itself is only
		/// read. A picture already within both limits keeps its size.
		/// </summary>
		public static Size GetDimensions(int MaxWidth, int MaxHeight, ref Bitmap Bmp) 
		{
			int theHeight = Bmp.Height; 
			int theWidth = Bmp.Width;

			if (theHeight <= MaxHeight && theWidth <= MaxWidth) 
				return new Size(theWidth, theHeight);

			// Tries fitting to the width first; with 150x150 limits, a 400x200 picture gives ratio
			// 0.375 and height 75, so the result is 150x75.
			float ratio = (float)MaxWidth / theWidth;

			if ((theHeight * ratio) <= MaxHeight) 
			{
				theHeight = (int)(theHeight * ratio);
				return new Size(MaxWidth, theHeight);
			}
			else 
			{
				// Width-first fit was too tall, so it fits to the height instead: 200x400 gives
				// 0.375 and width 75, so the result is 75x150. The int casts truncate.
				ratio = (float)MaxHeight / theHeight;
				theWidth = (int)(theWidth * ratio);
				return new Size(theWidth, MaxHeight);
			}
		}
		/// <summary>
		/// Writes FileName to NewFileName in the source's own format, scaled by GetDimensions only
		/// when a side exceeds the limits. A missing source file is silently skipped.
		/// </summary>
		private void ResizeImage(int MaxWidth, int MaxHeight, string FileName, string NewFileName) 
		{
			try 
			{
				if (File.Exists(FileName)) 
				{ 
					// The picture is cloned and the loaded source disposed, and all later work
					// uses the clone.
					System.Drawing.Image source = System.Drawing.Image.FromFile(FileName);
					Bitmap bmp = (Bitmap) source.Clone() ;
					source.Dispose();

					Log.writeLog("Clonazione img = " + FileName);

					if (bmp.Height > MaxHeight || bmp.Width > MaxWidth) 
					{
						Size NewSize = GetDimensions(MaxWidth, MaxHeight, ref bmp);
						Bitmap newBitMap = new Bitmap(bmp, NewSize);
						// Saving with the source's RawFormat keeps the file format matching the
						// extension that buttonOK_Click put in NewFileName.
						newBitMap.Save(NewFileName, bmp.RawFormat);
						newBitMap.Dispose();
					
						if (!File.Exists(NewFileName))
							Log.writeLog("Immagine ridimensionata non salavata: " + NewFileName);
						else
							Log.writeLog("Immagine ridimensionata salvata correttamente: " + NewFileName);

					} 
					else 
					{
						// A picture already within the limits is re-saved unchanged in size.
						bmp.Save(NewFileName, bmp.RawFormat);
					}
					bmp.Dispose();
				}
			} 
			catch (Exception ex) 
			{
				MsgBoxExt.ShowMyMessagebox(_res.GetString("msgBox_message20"), _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				Log.writeLog("Unable to ResizeImage: " + ex.Message);
			}
		}
		public string getPathToOrderImg()
		{
			string pathToOrderImg = "";
			// Any failure returns "", which makes buttonOK_Click's Directory.Exists check fail and
			// report msgBox_message1 with an empty path.
			try {
                // Logos live in the brand's common data folder under clientmanager\orderimages
                // (joined by Path.Combine: Mono's libgdiplus saves only to '/'-separated paths).
                return Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_DATA), "clientmanager", "orderimages");
			} 
			catch(Exception exc) 
			{
				MsgBoxExt.ShowMyMessagebox(exc.ToString() , _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return pathToOrderImg;
			}
		}

		/// <summary>
		/// With a picture chosen it copies the picture and then closes the host form whether or not
		/// the copy worked; with none chosen it asks msgBox_message6 and closes only on Yes.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if(selectedImage != null && selectedImage != "") {
				string path = Path.Combine(selectedPathImage, selectedImage);
				try 
				{
					string pathToOrderImg = getPathToOrderImg();
					Log.writeLog("pathToOrderImg = " + pathToOrderImg);
					if (Directory.Exists(pathToOrderImg)) 
					{
						FileInfo fi = new FileInfo(path);
						string fileName = fi.Name;

						DirectoryInfo di = new DirectoryInfo(pathToOrderImg);
						// Wildcards match every extension, so an older Header.jpg is removed
						// before Header.png is written and the folder keeps one file per type.
						FileInfo[] liFileTop = di.GetFiles("Header.*");
						FileInfo[] liFileBottom = di.GetFiles("Bottom.*");

						if (type == "Header") 
						{
							for(int i=0; i < liFileTop.Length; i++) 
							{
								System.IO.File.Delete(liFileTop[i].FullName);
								Log.writeLog("Rimozione file esistente = " + liFileTop[i].FullName);
							}
						}
						if (type == "Bottom") 
						{
							for(int i=0; i < liFileBottom.Length; i++) 
							{
								System.IO.File.Delete(liFileBottom[i].FullName);
								Log.writeLog("Rimozione file esistente = " + liFileBottom[i].FullName);
							}
						}
						string extension = fi.Extension;
						// The new name keeps only the type and the source extension: picking
						// "logo.bmp" with type "Header" gives orderimages\Header.bmp.
						string newFileName = Path.Combine(pathToOrderImg, type + extension);
						ResizeImage(150,150,fi.FullName,newFileName );
					} 
					else 
					{
						// The target folder is never created here; if it does not exist nothing is
						// copied and the form still closes.
						MsgBoxExt.ShowMyMessagebox(this, _res.GetString("msgBox_message1") + ": " + pathToOrderImg, _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				catch (Exception ex) 
				{
					MsgBoxExt.ShowMyMessagebox(ex.Message, _res.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				((ExplorerForm)this.Parent).Close();
			} 
			else
			{
				// The host form is the owner of this question, and its answer decides whether to
				// close without a picture.
				DialogResult result = MsgBoxExt.ShowMyMessagebox(this.Parent,_res.GetString("msgBox_message6"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if(result== DialogResult.Yes)
					((ExplorerForm)this.Parent).Close();
			}
		}

		/// <summary>
		/// Closes without copying, leaving any existing Header or Bottom file in place.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{			
			((ExplorerForm)this.Parent).Close();
		}

		#region MouseLeave button
		/// <summary>
		/// At run time the theme's normal button colours are restored. In the designer, Theme is
		/// not consulted and only the text colour is reset to white.
		/// </summary>
		private void buttonCancel_MouseLeave(object sender, System.EventArgs e)
		{
            if (!this.DesignMode)
            {
                Button cancelButton = (Button)sender;
                cancelButton.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_FORE);
                cancelButton.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_BKG);
            }

            else
            {
                Button cancelButton = (Button)sender;
                cancelButton.ForeColor = Color.White;
            }
		}

		private void buttonOK_MouseLeave(object sender, System.EventArgs e)
		{
            if (!this.DesignMode)
            {
                Button OkButton = (Button)sender;
                OkButton.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_FORE);
                OkButton.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_BKG);
            }

            else
            {
                Button OkButton = (Button)sender;
                OkButton.ForeColor = Color.White;
            }
		}
		#endregion 
		
		#region MouseEnter button
		/// <summary>
		/// On hover the theme's click colours are applied. In the designer the text simply turns
		/// red.
		/// </summary>
		private void buttonOK_MouseEnter(object sender, EventArgs e)
		{
            if (!this.DesignMode)
            {
                Button OkButton = (Button)sender;
                OkButton.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_FORE);
                OkButton.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_BKG);
            }

            else
            {
                Button OkButton = (Button)sender;
                OkButton.ForeColor = Color.Red;
            }
		}

		private void buttonCancel_MouseEnter(object sender, EventArgs e)
		{
            if (!this.DesignMode)
            {
                Button cancelButton = (Button)sender;
                cancelButton.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_FORE);
                cancelButton.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_BKG);
            }

            else
            {
                Button cancelButton = (Button)sender;
                cancelButton.ForeColor = Color.Red;
            }
		}
		#endregion
	}
}
