/*
 * A modal folder picker for the device file system, shown as a tree whose single top node stands
 * for the device root; its text is cut off again whenever a real path is needed. The constructor
 * picks one of two layouts by screen height, loads the icons, builds the first two levels through
 * Reset and then walks down to the starting path and selects the node it reaches. Subfolders are
 * read lazily: AddFolders fills one node from disk, and expanding a node reads one more level so
 * that its children can show whether they have subfolders of their own. Selecting a node updates
 * SelectedPath. OK copies the selected node's trimmed path into returnPath before closing, and New
 * Folder creates a folder under the selected node. Loading the form runs a security check chosen
 * by FolderType and closes the dialog with Abort if that check fails.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

using ElroFen.Controls;
using BelmeLor.Controls;

#endregion

namespace ElroFen.Dialogs {
	class FolderBrowserForm : BelmeLor.TSForm {
		/// <summary>
		/// Set only by the OK button, to the selected node's path with the root text removed. It
		/// stays empty when the dialog is cancelled or aborted, and it is also empty when OK is
		/// pressed with the root node selected.
		/// </summary>
		public string returnPath = "";
		/// <summary>
		/// Decides the title text set in the constructor and which screen the load-time security
		/// check asks about.
		/// </summary>
		public enum FolderType { DATALOG_DOWNLOAD, SETTING_FILES };

		private ImageList ilIcons;
		private TreeView tvFolders;
		/// <summary>
		/// Cursor used only by the constructor while it walks down to the starting path.
		/// </summary>
		private TreeNode tnWalker;

		/// <summary>
		/// Number of characters to strip from a node's FullPath, which begins with the root node's
		/// text. It is 9 here, so "My Device\Temp" becomes "\Temp" and the root itself becomes "".
		/// </summary>
		private int rootLength = "My Device".Length;
		private string newFolderName = "";
		private Panel pnlOuter;
		private Label label2;
		private Panel pnlInner;
		private PPCToolTipButton btnCancel;
		private PPCToolTipButton btnOk;
		private PPCToolTipButton btnNewFldr;
		/// <summary>
		/// Last path accepted by the SelectedPath setter, stored without the root text; it stays
		/// null until the setter accepts a value.
		/// </summary>
		private string m_selectedpath;
		private FolderType folderType;


        /// <summary>
        /// Layout for tall screens. It creates the same controls and wires the same handlers as
        /// InitializeComponent320, but with a 320-pixel tree, buttons at y 331 and a 638 by 455
        /// client area. One of the two must run before anything else touches the controls, because
        /// they are created here.
        /// </summary>
        private void InitializeComponent800()
        {
            this.tvFolders = new System.Windows.Forms.TreeView();
            this.ilIcons = new System.Windows.Forms.ImageList();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnNewFldr = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvFolders
            // 
            this.tvFolders.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            // Index 0 is the folder icon once the constructor has filled ilIcons; the list is
            // still empty at this point.
            this.tvFolders.ImageIndex = 0;
            this.tvFolders.ImageList = this.ilIcons;
            this.tvFolders.Location = new System.Drawing.Point(5, 6);
            this.tvFolders.Name = "tvFolders";
            this.tvFolders.SelectedImageIndex = 0;
            this.tvFolders.ShowRootLines = false;
            this.tvFolders.Size = new System.Drawing.Size(220, 320);
            this.tvFolders.TabIndex = 0;
            this.tvFolders.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvFolders_BeforeCollapse);
            this.tvFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFolders_AfterSelect);
            this.tvFolders.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvFolders_AfterExpand);
            // 
            // ilIcons
            // 
            this.ilIcons.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label2);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 398);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.RoyalBlue;
            this.label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(2, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(212, 19);
            this.label2.Text = "Datalog Download Folder";
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnNewFldr);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.tvFolders);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(231, 374);
            // 
            // btnNewFldr
            // 
            this.btnNewFldr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNewFldr.BtnText = "New æFolder";
            this.btnNewFldr.BtnTextSize = 10;
            this.btnNewFldr.Location = new System.Drawing.Point(5, 331);
            this.btnNewFldr.Name = "btnNewFldr";
            this.btnNewFldr.NoteCaption = "Cancel";
            this.btnNewFldr.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnNewFldr.Size = new System.Drawing.Size(70, 37);
            this.btnNewFldr.StrImgDn = "37_70";
            this.btnNewFldr.StrImgUp = "37_70";
            this.btnNewFldr.Click += new System.EventHandler(this.btnNewFldr_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(155, 331);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 331);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FolderBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FolderBrowserForm";
            this.Text = "Browse for Folder";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.FolderBrowserForm_Activated);
            this.Resize += new System.EventHandler(this.FolderBrowserForm_Resize);
            this.Load += new System.EventHandler(this.FolderBrowserForm_Load);
            this.Deactivate += new System.EventHandler(this.FolderBrowserForm_Deactivate);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Layout for screens under 641 pixels high: a 240-pixel tree, buttons at y 251 and a 240
        /// by 320 client area. All other settings match InitializeComponent800.
        /// </summary>
        private void InitializeComponent320()
        {
            this.tvFolders = new System.Windows.Forms.TreeView();
            this.ilIcons = new System.Windows.Forms.ImageList();
            this.pnlOuter = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlInner = new System.Windows.Forms.Panel();
            this.btnNewFldr = new BelmeLor.Controls.PPCToolTipButton();
            this.btnCancel = new BelmeLor.Controls.PPCToolTipButton();
            this.btnOk = new BelmeLor.Controls.PPCToolTipButton();
            this.pnlOuter.SuspendLayout();
            this.pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvFolders
            // 
            this.tvFolders.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tvFolders.ImageIndex = 0;
            this.tvFolders.ImageList = this.ilIcons;
            this.tvFolders.Location = new System.Drawing.Point(5, 6);
            this.tvFolders.Name = "tvFolders";
            this.tvFolders.SelectedImageIndex = 0;
            this.tvFolders.ShowRootLines = false;
            this.tvFolders.Size = new System.Drawing.Size(220, 240);
            this.tvFolders.TabIndex = 0;
            this.tvFolders.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvFolders_BeforeCollapse);
            this.tvFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFolders_AfterSelect);
            this.tvFolders.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvFolders_AfterExpand);
            // 
            // ilIcons
            // 
            this.ilIcons.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // pnlOuter
            // 
            this.pnlOuter.BackColor = System.Drawing.Color.RoyalBlue;
            this.pnlOuter.Controls.Add(this.label2);
            this.pnlOuter.Controls.Add(this.pnlInner);
            this.pnlOuter.Location = new System.Drawing.Point(1, 1);
            this.pnlOuter.Name = "pnlOuter";
            this.pnlOuter.Size = new System.Drawing.Size(238, 318);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.RoyalBlue;
            this.label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(2, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(212, 19);
            this.label2.Text = "Datalog Download Folder";
            // 
            // pnlInner
            // 
            this.pnlInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInner.Controls.Add(this.btnNewFldr);
            this.pnlInner.Controls.Add(this.btnCancel);
            this.pnlInner.Controls.Add(this.tvFolders);
            this.pnlInner.Controls.Add(this.btnOk);
            this.pnlInner.Location = new System.Drawing.Point(3, 20);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(231, 294);
            // 
            // btnNewFldr
            // 
            this.btnNewFldr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNewFldr.BtnText = "New æFolder";
            this.btnNewFldr.BtnTextSize = 10;
            this.btnNewFldr.Location = new System.Drawing.Point(5, 251);
            this.btnNewFldr.Name = "btnNewFldr";
            this.btnNewFldr.NoteCaption = "Cancel";
            this.btnNewFldr.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnNewFldr.Size = new System.Drawing.Size(70, 37);
            this.btnNewFldr.StrImgDn = "37_70";
            this.btnNewFldr.StrImgUp = "37_70";
            this.btnNewFldr.Click += new System.EventHandler(this.btnNewFldr_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BtnText = "Cancel";
            this.btnCancel.BtnTextSize = 12;
            this.btnCancel.Location = new System.Drawing.Point(155, 251);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NoteCaption = "Cancel";
            this.btnCancel.NoteText = "Cancel the name change, and return to the previous screen.";
            this.btnCancel.Size = new System.Drawing.Size(70, 37);
            this.btnCancel.StrImgDn = "37_70";
            this.btnCancel.StrImgUp = "37_70";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BtnText = "OK";
            this.btnOk.BtnTextSize = 12;
            this.btnOk.Location = new System.Drawing.Point(90, 251);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoteCaption = "OK";
            this.btnOk.NoteText = "Set the device name to the contents of the input field.";
            this.btnOk.Size = new System.Drawing.Size(55, 37);
            this.btnOk.StrImgDn = "37_55";
            this.btnOk.StrImgUp = "37_55";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FolderBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.pnlOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FolderBrowserForm";
            this.Text = "Browse for Folder";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.FolderBrowserForm_Activated);
            this.Resize += new System.EventHandler(this.FolderBrowserForm_Resize);
            this.Load += new System.EventHandler(this.FolderBrowserForm_Load);
            this.Deactivate += new System.EventHandler(this.FolderBrowserForm_Deactivate);
            this.pnlOuter.ResumeLayout(false);
            this.pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		public FolderBrowserForm(FolderType folderType, string path) {
            // Heights up to 640 get the compact layout, and 641 or more get the large one.
            if (Screen.PrimaryScreen.Bounds.Height < 641)
            {
                InitializeComponent320();
            }
            else
            {
                InitializeComponent800();
            }

			this.folderType = folderType;

			// Replaces the title that both layouts set, so the label matches the kind of folder
			// being chosen.
			label2.Text = (folderType == FolderType.DATALOG_DOWNLOAD) ? "Datalog Download Folder" : "Settings File Folder";

			// The order of these three Add calls fixes the icon indexes used elsewhere. Index 0 is
			// the folder icon and the default for every node, 1 is used for the root, and 2 for
			// folders that have the Temporary attribute.
			ilIcons.Images.Add(new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.Folder.gif")));
			ilIcons.Images.Add(new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.Device.gif")));
			ilIcons.Images.Add(new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ElroFen.GFX.Card.gif")));

			tvFolders.ImageIndex = 0; tvFolders.SelectedImageIndex = 0;
			// FullPath joins node texts with this separator. trimmedPath and the directory calls
			// depend on it to turn a node into a path such as "\Temp\Logs".
			tvFolders.PathSeparator = "\\";

			// Rebuilds the tree from nothing, so Nodes[0] below is the freshly added root, with
			// its children and grandchildren already loaded.
			Reset();

			// A leading backslash yields an empty first part: "\Temp\Logs" gives "", "Temp",
			// "Logs". Empty parts are skipped in the loop below.
			string[] dirs = path.Split(new char[] { '\\' });

			tnWalker = tvFolders.Nodes[0];

			for(int i = 0; i < dirs.Length; i++) {
				if(dirs[i] != "") {
					// Matching uses exact, case-sensitive text. When no child matches, tnWalker
					// stays where it is and the next part is looked up under the same node, so the
					// selection ends at the deepest node that did match.
					for(int j = 0; j < tnWalker.Nodes.Count; j++) {
						if(tnWalker.Nodes[j].Text == dirs[i]) {
							tnWalker.Nodes[j].Expand();
							tnWalker = tnWalker.Nodes[j];
							break;
						}
					}
				}
			}
			// If no part matched at all, this selects the root.
			tvFolders.SelectedNode = tnWalker;
		}

		/// <summary>
		/// Setting a path selects the matching tree node and loads subfolders along the way. Values
		/// that are empty or name a missing folder are ignored, and both the stored path and the
		/// selection stay as they were.
		/// </summary>
		public string SelectedPath {
			get { return m_selectedpath; }
			set {

				if (value == "") {
					return;
				}
				// Also accepts paths that still carry the root text, so "My Device\Temp" is cut to
				// "\Temp". The prefix test is case-sensitive, and the prefix must be at the very
				// start.
				if (value.IndexOf("My Device") == 0) {
					value = trimmedPath(value);
				}

				// The root path "\" is let through without a disk check; every other value must
				// name an existing folder.
				if ((value != @"\") && !Directory.Exists(value)) {
					return;
				}

				m_selectedpath = value;

				string fullpath = value;

				// Splits on the backslash character. As in the constructor, a leading backslash
				// produces an empty first part, which the loop skips.
				string[] folderNames = fullpath.Split(@"\".ToCharArray()[0]);

				TreeNode tnNode = this.tvFolders.Nodes[0];
				for (int i = 0; i < folderNames.Length; i++) {
					if (folderNames[i] == "") continue; // first \
					// A node with no children is read from disk first, so the walk can go deeper
					// than the levels already loaded. A folder that really has no subfolders is
					// read again on every pass.
					if (tnNode.Nodes.Count == 0) {
						AddFolders(tnNode); // add subfolders to this folder
					}
					foreach (TreeNode child in tnNode.Nodes) {
						if (child.Text == folderNames[i]) { // this is the next path folder
							tnNode = child;
							break;
						}
					}
				}
				// A part that is not found leaves tnNode in place. The selection can therefore
				// stop above the folder that m_selectedpath names, for example when only the
				// letter case differs.
				tvFolders.SelectedNode = tnNode;
			}
		}

		/// <summary>
		/// Drops the first rootLength characters. Callers pass strings that begin with the root
		/// text; anything shorter than rootLength makes Substring throw.
		/// </summary>
		private string trimmedPath(string path) {
			return path.Substring(rootLength, path.Length - rootLength);
		}

		#region Methods

		/// <summary>
		/// Add the root node to the TreeView and sets the icons to the Root ImageIndex.
		/// </summary>
		private void AddRoot() {
			this.tvFolders.BeginUpdate();
			TreeNode tnRoot;

			// This is the only top-level node, and every other node sits below it, which is why
			// Nodes[0] is used throughout as the root.
			tnRoot = this.tvFolders.Nodes.Add("My Device");
			// The device icon marks the root, while all other nodes use the folder or card icon.
			tnRoot.ImageIndex = 1;
			tnRoot.SelectedImageIndex = 1;
			this.tvFolders.EndUpdate();
		}

        /// <summary>
        /// Add folders to a subfolder node - these then get added to the treeview
        /// Called when nodes are expanded or selected so that the subfolder tree can be dynamically displayed for faster results when
        /// getting the directory file tree
        /// </summary>
        /// <param name="tn">TreeNode to add subfolders</param>
        private void AddFolders(TreeNode tn) {
            // Replaces tn's children with its current subfolders from disk. Clearing first keeps
            // repeat calls from duplicating nodes, but it drops any levels already loaded below
            // those children. A folder that goes away while it is read (on this system the
            // processes under /proc, temporary folders) is left out, and so are its subfolders.
            this.tvFolders.BeginUpdate();
            // this removes the name of the device folder or storage card folder (if anything at all) from the path to create an acceptable
            // string for the directory manager of the PPC - don't worry, tn still gets its original full path!
            string path = trimmedPath(tn.FullPath);
            // For the root node the trimmed path is empty, so it is replaced with the root
            // directory "\" before GetDirectories runs.
            if (path == "") path = Path.DirectorySeparatorChar.ToString(); // so directory methods can be used after being cleaned
            // The node's children are cleared before the disk is read, so if GetDirectories fails
            // the node is left with no children.
            tn.Nodes.Clear();
            try {
                foreach (string subdir in Directory.GetDirectories(path)) {
                    TreeNode tnFileFolder = new TreeNode();
                    // get the name of the folder, the last part of its path, and add that as the name
                    tnFileFolder.Text = Path.GetFileName(subdir);
                    try {
                        // Folders with the Temporary attribute get icon 2, and all other folders
                        // keep the tree's default icon 0.
                        if ((new DirectoryInfo(subdir).Attributes & FileAttributes.Temporary) == FileAttributes.Temporary) {
                            tnFileFolder.ImageIndex = 2;
                            tnFileFolder.SelectedImageIndex = 2;
                        }
                    } catch (IOException) {
                        continue;
                    }
                    tn.Nodes.Add(tnFileFolder);
                }
            } catch (IOException) {
            }
            this.tvFolders.EndUpdate();
        }

		/// <summary>
		/// Resets the Directory Tree back to where it was when the user selected a lower
		/// level folder, then went to a higher level.
		/// </summary>
		public void Reset() {
			// Discards every node, including any levels the user has already expanded.
			this.tvFolders.Nodes.Clear();
			AddRoot();
			// The setter ignores an empty string, so this line leaves m_selectedpath as it was.
			SelectedPath = "";
			AddFolders(this.tvFolders.Nodes[0]);
			// The grandchildren are loaded as well, so each first-level folder already has child
			// nodes and can show whether it can be expanded before the user opens it.
			for (int i = 0; i < this.tvFolders.Nodes[0].Nodes.Count; i++) {
				AddFolders(this.tvFolders.Nodes[0].Nodes[i]);
			}
			// The root is opened here, and tvFolders_BeforeCollapse keeps it open from then on.
			this.tvFolders.Nodes[0].Expand();
		}

		#region Event Handlers

		private void tvFolders_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
				// The root's trimmed path is empty, so it is stored as "\". That value skips the
				// setter's existence check and keeps the root selectable.
				if (trimmedPath(this.tvFolders.SelectedNode.FullPath) == "") {
					SelectedPath = "\\";
					return;
				}
				// Any other node maps to its path without the root text; for example, "My
				// Device\Temp" gives "\Temp".
				SelectedPath = trimmedPath(this.tvFolders.SelectedNode.FullPath);
		}

		#endregion Event Handlers

		#endregion Methods

		#region event handling
		private void btnOk_Click(object sender, EventArgs e) {
			// Reads the tree selection rather than SelectedPath, so selecting the root gives an
			// empty string here instead of "\".
			returnPath = trimmedPath(this.tvFolders.SelectedNode.FullPath);
			BelmeLor.Fullscreen.DontDeactivate = true;
			// On a modal form, setting DialogResult closes it; the fullscreen flag is set just
			// before that happens.
			DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e) {
			BelmeLor.Fullscreen.DontDeactivate = true;
			DialogResult = DialogResult.Cancel;
		}

		private void btnNewFldr_Click(object sender, EventArgs e) {
			// Holds landscape while the input dialog is open. This form's Resize handler sets the
			// hold back to portrait whenever the form resizes.
			BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.LANDSCAPE);
			TextAZInputDialog id = new TextAZInputDialog("New Folder", 20, "", "New Folder", "Are you want to create this new folder?");
			BelmeLor.Fullscreen.openingNewForm = true;
			// A folder is created only when the result is Yes and the entered text is not empty;
			// any other result does nothing.
			if (id.ShowDialog(this) == DialogResult.Yes) {
				if (id.returnText != "") {
					try {
						// Under the root this gives "\Name", because the root's trimmed path is
						// empty. Under "My Device\Temp" it gives "\Temp\Name".
						string newFolder = trimmedPath(tvFolders.SelectedNode.FullPath) + "\\" + id.returnText;
						Directory.CreateDirectory(newFolder);
						// The new node is added directly instead of rereading the parent with
						// AddFolders, so siblings that are already loaded keep their own children.
						// The new folder then becomes the selected node.
						TreeNode tnFolder = this.tvFolders.SelectedNode.Nodes.Add(id.returnText);
						this.tvFolders.SelectedNode = tnFolder;
					} catch {
						// Any exception from creating the folder or adding the node leads to this
						// one warning, whatever its cause.
						tsMessage.Show(this, "Error creating folder", "Create Folder", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
					}
				}
			}
		}

		private void btnFldrOk_Click(object sender, EventArgs e)
		{
			if (newFolderName != "") {
				try {
					string newFolder = trimmedPath(tvFolders.SelectedNode.FullPath) + "\\" + newFolderName;
					Directory.CreateDirectory(newFolder);
					TreeNode tnFolder = this.tvFolders.SelectedNode.Nodes.Add(newFolderName);
					this.tvFolders.SelectedNode = tnFolder;
				} catch {
					tsMessage.Show(this, "Error creating folder", "Create Folder", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);

				}
			}
		}

		private void tvFolders_AfterExpand(object sender, TreeViewEventArgs e) {
			// A node opened with no children is read first. Then each child that still has no
			// children is read, so its expand button reflects its own subfolders. Children that
			// already have nodes are left alone, so folders added on disk after they were loaded
			// do not appear until Reset.
			if (e.Node.Nodes.Count == 0) AddFolders(e.Node);
			for (int i = 0; i < e.Node.Nodes.Count; i++) {
				if (e.Node.Nodes[i].Nodes.Count == 0) {
					AddFolders(e.Node.Nodes[i]);
				}
			}
		}

		private void tvFolders_BeforeCollapse(object sender, TreeViewCancelEventArgs e) {
			// Prevent device (root) node from collapsing
			if (e.Node == tvFolders.Nodes[0]) e.Cancel = true;
		}

		#endregion

		private void FolderBrowserForm_Load(object sender, EventArgs e) {
			// The screen to check is picked by folderType. If the check returns false, setting
			// DialogResult to Abort closes the dialog straight away.
			if ( ((folderType == FolderType.DATALOG_DOWNLOAD) &&
					(!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.HOME_DATALOG_FOLDER))) ||
				((folderType == FolderType.SETTING_FILES) &&
					(!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.HOME_SETTINGS_FOLDER))) ) {
				DialogResult = DialogResult.Abort; // abandon changes
			}
		}

		private void btnMinimize_Click(object sender, EventArgs e) {
			BelmeLor.Fullscreen.doMinimizeForm(this);
		}

		private void FolderBrowserForm_Activated(object sender, EventArgs e) {
			// Activation and deactivation are both handed to the shared fullscreen helper, with
			// this form as the argument.
			BelmeLor.Fullscreen.doActivateForm(this);
		}

		private void FolderBrowserForm_Deactivate(object sender, EventArgs e) {
			BelmeLor.Fullscreen.doDeactivateForm(this);
		}

		private void FolderBrowserForm_Resize(object sender, EventArgs e) {
		   // Every resize holds this form in portrait again, including the resize that follows the
		   // landscape hold used by New Folder.
		   BelmeLor.MobileUtils.holdScreenRotation(this, BelmeLor.MobileUtils.ScreenTilt.PORTRAIT);
            // The icon scale is Width / 220, clamped to the range 1 to 2. A width of 240 gives 1,
            // which means 16-pixel icons. A width of 480 or 638 gives 2, which means 32-pixel
            // icons. Any width under 220 divides to 0 and is raised to 1.
            int nImgRes = Math.Min(Math.Max(1, this.Width / 220), 2);
            ilIcons.ImageSize = new Size(16 * nImgRes, 16 * nImgRes);
		}
	}
}
