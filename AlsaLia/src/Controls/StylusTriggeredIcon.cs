using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using AlsaLia.WindowsInterop;
using Microsoft.StylusInput;
using Microsoft.StylusInput.PluginData;
using Microsoft.Win32;
using AlsaLia.Common;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace AlsaLia.Controls
{
    /// <summary>
    /// The form registers itself as a synchronous stylus plug-in, so the interface methods below
    /// run on the stylus thread. DataInterest asks only for in-air packets and system gestures, so
    /// InAirPackets and SystemGesture are the two callbacks that carry the plug-in's logic.
    /// </summary>
    public class StylusTriggeredIcon : BorderlessFormWithHandles, IStylusSyncPlugin
    {

        // Message for showing action pad that was sent by COM
        const int WM_APP_ACTIONPAD_SHOW = 0x8080 + 0x43;

        // Message for hiding action pad that was sent by COM
        const int WM_APP_ACTIONPAD_HIDE = 0x8080 + 0x44;

        // Message for getting state (open/closed) of action pad
        const int WM_APP_IS_ACTIONPAD_OPEN = 0x8080 + 0x45;

        // Message for asking popup menu to close
        const int WM_APP_POPUP_MENU_CLOSE = 0x8080 + 0xC1;

        // Message telling that the settings have changed and must be reloaded
        const int WM_APP_SETTINGCHANGE = 0x8080 + 0x9C;

        /// <summary>
        /// WM_COPYDATA carries the two-character opcode plus text that WndProc passes to
        /// ShowTextMonitor.
        /// </summary>
        const int WM_COPYDATA = 0x004A;
        /// <summary>
        /// WM_DROPFILES is delivered because CreateParams adds WS_EX_ACCEPTFILES; WndProc hands its
        /// HDROP to ProcessDropFiles.
        /// </summary>
        const int WM_DROPFILES = 0x0233;
        /// <summary>
        /// WM_POWERBROADCAST with PBT_APMRESUMEAUTOMATIC makes WndProc show the icon again and
        /// re-run ResetUI after the machine resumes.
        /// </summary>
        const int WM_POWERBROADCAST = 0x0218;
        const int PBT_APMRESUMEAUTOMATIC = 0x0012;

        const int WS_EX_TOOLWINDOW = 0x00000080; // Tool window, not shown in the taskbar
        /// <summary>
        /// Keeps a click on the icon from taking the foreground away from the window the user was
        /// working in; CreateParams ORs this style in.
        /// </summary>
        const int WS_EX_NOACTIVATE = 0x08000000; // Window will never become the foreground window
        const int WS_EX_TOPMOST = 0x00000008;
        const int WS_EX_ACCEPTFILES = 0x00000010;

        /// <summary>
        /// Delimiters used to determine when to stop typing and send a text field for word lookup.
        /// This is a list so that special delimiters like tab and enter can be added in.
        /// </summary>
        public static List<char> DelimiterChars = new List<char>();

        /// <summary>
        /// Hotkey pressed by the user to trigger the ActiveWords text field
        /// </summary>
        public static Keys ActiveWordsTriggerKey;
        /// <summary>
        /// Indicates the spacebar is used as the delimiter
        /// </summary>
        public static bool UseSpaceForWords;
        /// <summary>
        /// When true the option to Ignore substitutions is set
        /// </summary>
        public static bool IgnoreTextSubstitutions;

        /// <summary>
        /// Starts true; ReadInfoFromIniRetries sets it false when the AutomaticCompletion value is
        /// empty or "0", and true for any other value.
        /// </summary>
        public static bool ActionPadAutoComplete = true;

        /// <summary>
        /// True while the action pad is being shown
        /// </summary>
        private bool showingActionPad = false;

        /// <summary>
        /// When true, SetOpacity ignores its argument and renders at 255; MakeOpaque and
        /// MakeTransparent toggle it and re-render at once.
        /// </summary>
        private bool _showOpaque = false;

        public bool SkipMouseEnter;

        /// <summary>
        /// The components container owns the timers, tooltip and context menu built in
        /// InitializeComponent, so disposing it releases all of them together.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the timers and the context menu. Each command item's Tag holds a numeric command
        /// id as a string; the click handlers convert it to int and raise OnRunMenuCommand with it.
        /// Items inside the two submenus get their own Click handler, because the strip's
        /// ItemClicked fires only for its top-level items. Many items start hidden, and
        /// rightClickMenu_Opening sets their visibility each time the menu opens. repaintTimer
        /// starts enabled at the default 100 ms interval and stops itself on its first tick.
        /// hoverTimer uses 200 ms and monitorTextTimer uses 10000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            repaintTimer = new System.Windows.Forms.Timer(this.components);
            toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            hoverTimer = new System.Windows.Forms.Timer(this.components);
            monitorTextTimer = new System.Windows.Forms.Timer(this.components);
            rightClickMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            viewActivewordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            findActiveWordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            addnewActiveWordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            productivityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            separator1ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            aWMonitorBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            hideAWMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            showAWMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            dockOnTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            dockOnBottomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            awMonitorSeparator1ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            autoHideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            activeWordsIconToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            wordBaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            insertApplicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            backupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            myWordBasesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            separator2ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            getFullActiveWordsTrialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            buyActiveWordsLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            enterUnlockingKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            freemiumSeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            setupWizardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            stopSetupWizardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tutorialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            stopTutorialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            aboutActiveWordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exitActiveWordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            rightClickMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // repaintTimer
            // 
            repaintTimer.Enabled = true;
            repaintTimer.Tick += new System.EventHandler(this.repaintTimer_Tick);
            // 
            // toolTip1
            // 
            toolTip1.ShowAlways = true;
            // 
            // hoverTimer
            // 
            hoverTimer.Interval = 200;
            hoverTimer.Tick += new System.EventHandler(this.hoverTimer_Tick);
            // 
            // monitorTextTimer
            // 
            monitorTextTimer.Interval = 10000;
            monitorTextTimer.Tick += new System.EventHandler(this.monitorTextTimer_Tick);
            // 
            // rightClickMenu
            // 
            rightClickMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            viewActivewordsToolStripMenuItem,
            findActiveWordsToolStripMenuItem,
            addnewActiveWordsToolStripMenuItem,
            productivityToolStripMenuItem,
            separator1ToolStripMenuItem,
            aWMonitorBarToolStripMenuItem,
            activeWordsIconToolStripMenuItem,
            wordBaseToolStripMenuItem,
            myWordBasesToolStripMenuItem,
            optionsToolStripMenuItem,
            separator2ToolStripMenuItem,
            getFullActiveWordsTrialToolStripMenuItem,
            buyActiveWordsLicenseToolStripMenuItem,
            enterUnlockingKeyToolStripMenuItem,
            freemiumSeparatorToolStripMenuItem,
            setupWizardToolStripMenuItem,
            stopSetupWizardToolStripMenuItem,
            tutorialsToolStripMenuItem,
            stopTutorialToolStripMenuItem,
            aboutActiveWordsToolStripMenuItem,
            exitActiveWordsToolStripMenuItem});
            rightClickMenu.Name = "rightClickMenu";
            rightClickMenu.Size = new System.Drawing.Size(211, 440);
            rightClickMenu.Opening += new System.ComponentModel.CancelEventHandler(this.rightClickMenu_Opening);
            rightClickMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.rightClickMenu_ItemClicked);
            // 
            // viewActivewordsToolStripMenuItem
            // 
            viewActivewordsToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            viewActivewordsToolStripMenuItem.Name = "viewActivewordsToolStripMenuItem";
            viewActivewordsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            viewActivewordsToolStripMenuItem.Tag = "43";
            viewActivewordsToolStripMenuItem.Text = "&All ActiveWords...";
            // 
            // findActiveWordsToolStripMenuItem
            // 
            findActiveWordsToolStripMenuItem.Name = "findActiveWordsToolStripMenuItem";
            findActiveWordsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            findActiveWordsToolStripMenuItem.Tag = "42";
            findActiveWordsToolStripMenuItem.Text = "&Find ActiveWords...";
            findActiveWordsToolStripMenuItem.Visible = false;
            // 
            // addnewActiveWordsToolStripMenuItem
            // 
            addnewActiveWordsToolStripMenuItem.Name = "addnewActiveWordsToolStripMenuItem";
            addnewActiveWordsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            addnewActiveWordsToolStripMenuItem.Tag = "40";
            addnewActiveWordsToolStripMenuItem.Text = "Add &new ActiveWords...";
            addnewActiveWordsToolStripMenuItem.Visible = false;
            // 
            // productivityToolStripMenuItem
            // 
            productivityToolStripMenuItem.Name = "productivityToolStripMenuItem";
            productivityToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            productivityToolStripMenuItem.Tag = "41";
            productivityToolStripMenuItem.Text = "P&roductivity...";
            productivityToolStripMenuItem.Visible = false;
            // 
            // separator1ToolStripMenuItem
            // 
            separator1ToolStripMenuItem.Name = "separator1ToolStripMenuItem";
            separator1ToolStripMenuItem.Size = new System.Drawing.Size(207, 6);
            // 
            // aWMonitorBarToolStripMenuItem
            // 
            aWMonitorBarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            hideAWMonitorToolStripMenuItem,
            showAWMonitorToolStripMenuItem,
            dockOnTopToolStripMenuItem,
            dockOnBottomToolStripMenuItem,
            awMonitorSeparator1ToolStripMenuItem,
            autoHideToolStripMenuItem});
            aWMonitorBarToolStripMenuItem.Name = "aWMonitorBarToolStripMenuItem";
            aWMonitorBarToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            aWMonitorBarToolStripMenuItem.Text = "&AW Monitor bar";
            aWMonitorBarToolStripMenuItem.Visible = false;
            // 
            // hideAWMonitorToolStripMenuItem
            // 
            hideAWMonitorToolStripMenuItem.Name = "hideAWMonitorToolStripMenuItem";
            hideAWMonitorToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            hideAWMonitorToolStripMenuItem.Tag = "54";
            hideAWMonitorToolStripMenuItem.Text = "&Hide AWMonitor";
            hideAWMonitorToolStripMenuItem.Visible = false;
            hideAWMonitorToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // showAWMonitorToolStripMenuItem
            // 
            showAWMonitorToolStripMenuItem.Name = "showAWMonitorToolStripMenuItem";
            showAWMonitorToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            showAWMonitorToolStripMenuItem.Tag = "54";
            showAWMonitorToolStripMenuItem.Text = "&Show AWMonitor";
            showAWMonitorToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // dockOnTopToolStripMenuItem
            // 
            dockOnTopToolStripMenuItem.Name = "dockOnTopToolStripMenuItem";
            dockOnTopToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            dockOnTopToolStripMenuItem.Tag = "51";
            dockOnTopToolStripMenuItem.Text = "Dock on &Top";
            dockOnTopToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // dockOnBottomToolStripMenuItem
            // 
            dockOnBottomToolStripMenuItem.Name = "dockOnBottomToolStripMenuItem";
            dockOnBottomToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            dockOnBottomToolStripMenuItem.Tag = "52";
            dockOnBottomToolStripMenuItem.Text = "Dock on &Bottom";
            dockOnBottomToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // awMonitorSeparator1ToolStripMenuItem
            // 
            awMonitorSeparator1ToolStripMenuItem.Name = "awMonitorSeparator1ToolStripMenuItem";
            awMonitorSeparator1ToolStripMenuItem.Size = new System.Drawing.Size(165, 6);
            // 
            // autoHideToolStripMenuItem
            // 
            autoHideToolStripMenuItem.Name = "autoHideToolStripMenuItem";
            autoHideToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            autoHideToolStripMenuItem.Tag = "53";
            autoHideToolStripMenuItem.Text = "&Auto Hide";
            autoHideToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // activeWordsIconToolStripMenuItem
            // 
            activeWordsIconToolStripMenuItem.Name = "activeWordsIconToolStripMenuItem";
            activeWordsIconToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            activeWordsIconToolStripMenuItem.Tag = "74";
            activeWordsIconToolStripMenuItem.Text = "&ActiveWords Icon";
            // 
            // wordBaseToolStripMenuItem
            // 
            wordBaseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            insertApplicationToolStripMenuItem,
            backupToolStripMenuItem,
            insertToolStripMenuItem,
            toolStripSeparator1,
            importToolStripMenuItem,
            exportToolStripMenuItem});
            wordBaseToolStripMenuItem.Name = "wordBaseToolStripMenuItem";
            wordBaseToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            wordBaseToolStripMenuItem.Text = "&WordBase";
            // 
            // insertApplicationToolStripMenuItem
            // 
            insertApplicationToolStripMenuItem.Name = "insertApplicationToolStripMenuItem";
            insertApplicationToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            insertApplicationToolStripMenuItem.Tag = "49";
            insertApplicationToolStripMenuItem.Text = "&Insert Application...";
            insertApplicationToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // backupToolStripMenuItem
            // 
            backupToolStripMenuItem.Name = "backupToolStripMenuItem";
            backupToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            backupToolStripMenuItem.Tag = "48";
            backupToolStripMenuItem.Text = "&Backup...";
            backupToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // insertToolStripMenuItem
            // 
            insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            insertToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            insertToolStripMenuItem.Tag = "49";
            insertToolStripMenuItem.Text = "&Insert...";
            insertToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // myWordBasesToolStripMenuItem
            // 
            myWordBasesToolStripMenuItem.Name = "myWordBasesToolStripMenuItem";
            myWordBasesToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            myWordBasesToolStripMenuItem.Text = "&My WordBases";
            myWordBasesToolStripMenuItem.Visible = false;
            // 
            // optionsToolStripMenuItem
            // 
            optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            optionsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            optionsToolStripMenuItem.Tag = "46";
            optionsToolStripMenuItem.Text = "&Options...";
            // 
            // separator2ToolStripMenuItem
            // 
            separator2ToolStripMenuItem.Name = "separator2ToolStripMenuItem";
            separator2ToolStripMenuItem.Size = new System.Drawing.Size(207, 6);
            // 
            // getFullActiveWordsTrialToolStripMenuItem
            // 
            getFullActiveWordsTrialToolStripMenuItem.Name = "getFullActiveWordsTrialToolStripMenuItem";
            getFullActiveWordsTrialToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            getFullActiveWordsTrialToolStripMenuItem.Tag = "71";
            getFullActiveWordsTrialToolStripMenuItem.Text = "Get Full ActiveWords Trial";
            getFullActiveWordsTrialToolStripMenuItem.Visible = false;
            // 
            // buyActiveWordsLicenseToolStripMenuItem
            // 
            buyActiveWordsLicenseToolStripMenuItem.Name = "buyActiveWordsLicenseToolStripMenuItem";
            buyActiveWordsLicenseToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            buyActiveWordsLicenseToolStripMenuItem.Tag = "72";
            buyActiveWordsLicenseToolStripMenuItem.Text = "Buy ActiveWords License";
            buyActiveWordsLicenseToolStripMenuItem.Visible = false;
            // 
            // enterUnlockingKeyToolStripMenuItem
            // 
            enterUnlockingKeyToolStripMenuItem.Name = "enterUnlockingKeyToolStripMenuItem";
            enterUnlockingKeyToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            enterUnlockingKeyToolStripMenuItem.Tag = "73";
            enterUnlockingKeyToolStripMenuItem.Text = "Enter Unlocking Key";
            enterUnlockingKeyToolStripMenuItem.Visible = false;
            // 
            // freemiumSeparatorToolStripMenuItem
            // 
            freemiumSeparatorToolStripMenuItem.Name = "freemiumSeparatorToolStripMenuItem";
            freemiumSeparatorToolStripMenuItem.Size = new System.Drawing.Size(207, 6);
            freemiumSeparatorToolStripMenuItem.Visible = false;
            // 
            // setupWizardToolStripMenuItem
            // 
            setupWizardToolStripMenuItem.Name = "setupWizardToolStripMenuItem";
            setupWizardToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            setupWizardToolStripMenuItem.Tag = "69";
            setupWizardToolStripMenuItem.Text = "&Setup Wizard";
            setupWizardToolStripMenuItem.Visible = false;
            // 
            // stopSetupWizardToolStripMenuItem
            // 
            stopSetupWizardToolStripMenuItem.Name = "stopSetupWizardToolStripMenuItem";
            stopSetupWizardToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            stopSetupWizardToolStripMenuItem.Tag = "69";
            stopSetupWizardToolStripMenuItem.Text = "&Stop Setup Wizard";
            stopSetupWizardToolStripMenuItem.Visible = false;
            // 
            // tutorialsToolStripMenuItem
            // 
            tutorialsToolStripMenuItem.Name = "tutorialsToolStripMenuItem";
            tutorialsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            tutorialsToolStripMenuItem.Tag = "69";
            tutorialsToolStripMenuItem.Text = "&Tutorials...";
            tutorialsToolStripMenuItem.Visible = false;
            // 
            // stopTutorialToolStripMenuItem
            // 
            stopTutorialToolStripMenuItem.Name = "stopTutorialToolStripMenuItem";
            stopTutorialToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            stopTutorialToolStripMenuItem.Tag = "69";
            stopTutorialToolStripMenuItem.Text = "&Stop Tutorial";
            stopTutorialToolStripMenuItem.Visible = false;
            // 
            // aboutActiveWordsToolStripMenuItem
            // 
            aboutActiveWordsToolStripMenuItem.Name = "aboutActiveWordsToolStripMenuItem";
            aboutActiveWordsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            aboutActiveWordsToolStripMenuItem.Tag = "59";
            aboutActiveWordsToolStripMenuItem.Text = "A&bout ActiveWords...";
            // 
            // exitActiveWordsToolStripMenuItem
            // 
            exitActiveWordsToolStripMenuItem.Name = "exitActiveWordsToolStripMenuItem";
            exitActiveWordsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            exitActiveWordsToolStripMenuItem.Tag = "60";
            exitActiveWordsToolStripMenuItem.Text = "E&xit ActiveWords";
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(173, 6);
            // 
            // importToolStripMenuItem
            // 
            importToolStripMenuItem.Name = "importToolStripMenuItem";
            importToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            importToolStripMenuItem.Tag = "76";
            importToolStripMenuItem.Text = "&Import...";
            importToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            exportToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            exportToolStripMenuItem.Tag = "77";
            exportToolStripMenuItem.Text = "&Export...";
            exportToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // StylusTriggeredIcon
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(42, 42);
            ContextMenuStrip = rightClickMenu;
            ControlBox = false;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StylusTriggeredIcon";
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "TaskbarButtonForm";
            TopMost = true;
            VisibleChanged += new System.EventHandler(this.StylusTriggeredIcon_VisibleChanged);
            rightClickMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Set by InvokeTriggered and not cleared anywhere in this class; while it is false, a
        /// stylus-only left click sends a menu command instead of triggering.
        /// </summary>
        bool usingTouch = false;

        /// <summary>
        /// Shared entry point for every trigger source: pen hover, pen tap, mouse enter or move,
        /// and click. It can be reached from the stylus thread or the UI thread.
        /// </summary>
        private void InvokeTriggered()
        {
            // Pen hover and tap arrive on the stylus thread; the timer, region and position
            // changes below belong to the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(InvokeTriggered));
                return;
            }
            // Input is ignored while EnableInput is false; the same flag also disables the context
            // menu.
            if (!EnableInput) return;

            usingTouch = true;

            // Stopping the hover timer and clearing hoverTimerTicked means a Hover-mode trigger
            // cannot repeat until the pointer leaves and re-enters and the 200 ms timer elapses
            // again.
            hoverTimer.Stop();
            hoverTimerTicked = false;

            if (m_Triggered != null)
            {
                // A docked icon is collapsed back to its 15-pixel strip first, so the
                // DesktopBounds passed to subscribers are the contracted bounds.
                if (this.CurrentDockLocation != StiDockLocation.Floating) ContractDockedIcon();
                // The method is already on the UI thread at this point, so this Invoke runs the
                // handlers synchronously before InvokeTriggered returns.
                this.Invoke(m_Triggered, new object[] { this, new StylusTriggeredIconEventArgs(DesktopBounds) });
            }
        }

        #region Using GDI+

        /// <summary>
        /// Background image while floating; on the first settings run its Size becomes the default
        /// IconSize, and SetOpacity scales it to the current window size.
        /// </summary>
        public Image FloatingImage { get; set; }

        public Image TaskbarImage { get; set; }

        /// <summary>
        /// The four docked images set the window size when docked and are drawn unscaled.
        /// ApplySettings reads their Size, so each one must be assigned before the icon is docked
        /// to that edge. OnLocationChanged does no auto-dock detection until LeftDockedImage is
        /// set.
        /// </summary>
        public Image LeftDockedImage { get; set; }

        public Image RightDockedImage { get; set; }

        public Image TopDockedImage { get; set; }

        public Image BottomDockedImage { get; set; }
        #endregion

        /// <summary>
        /// Replaced in the constructor and on WM_APP_SETTINGCHANGE with the object returned by
        /// SettingsManager. Dock, position and size changes are written straight into it.
        /// </summary>
        public StylusTriggeredIconSettings Settings = new StylusTriggeredIconSettings();

        public int bandid = 424200;

        /// <summary>
        /// Starts as Unknown, so the first assignment to CurrentDockLocation always differs from it
        /// and runs a Dock routine. ExpandDockedIcon, ContractDockedIcon, SaveChangedBounds and
        /// GetTextMonitorLocation read the field directly.
        /// </summary>
        public StiDockLocation _CurrentDockLocation = StiDockLocation.Unknown;

        /// <summary>
        /// Re-entrancy guard for both UpdateFromSettings overloads. It is also held for the whole
        /// constructor, so a visibility change during construction does not apply settings early.
        /// </summary>
        private bool updating = false;

        private bool enableInput = false;

        /// <summary>
        /// Setting this also enables or disables the context menu. While it is false,
        /// InvokeTriggered, OnMouseClick and ProcessDropFiles return early; a drop still calls
        /// DragFinish.
        /// </summary>
        public bool EnableInput
        {
            get { return enableInput; }
            set
            {
                this.enableInput = value;
                this.rightClickMenu.Enabled = value;
            }
        }

        /// <summary>
        /// The constructor holds updating for its whole body. The finally block clears it even if
        /// settings or ini loading throws, so later UpdateFromSettings calls are not blocked.
        /// </summary>
        public StylusTriggeredIcon()
        {
            // Visual Studio designer-generated code.
            InitializeComponent();

            EnableInput = true;

            this.updating = true;

            try
            {
                TopMost = true;
                this.Region = null; // no region - use transparent bitmap instead
                MinimumSize = new Size(38, 38);
                // SystemEvents is static and keeps a reference to this handler; on a display
                // change the handler pulls the icon back inside the screen.
                SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                this.SetStyle(ControlStyles.ResizeRedraw, true);

                // A COMException from the stylus subsystem is swallowed. The icon then has no
                // stylus plug-in and reacts only through the mouse overrides.
                try
                {
                    rts = new RealTimeStylus(this);
                    // The plug-in is added before Enabled is set, so packets are routed to this
                    // form from the moment the stylus starts.
                    rts.SyncPluginCollection.Add(this);
                    rts.Enabled = true;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }

                // The settings record is looked up by this fixed GUID, and WndProc repeats the
                // same lookup after a reload. The "as" cast yields null if the stored object has
                // another type.
                Settings = SettingsManager.GetSettings(typeof(StylusTriggeredIconSettings), new Guid("{C3CE6DE6-34F9-4469-862B-C04BDD2CDCED}")) as StylusTriggeredIconSettings;

                // Fills the static delimiter list, trigger key and flags from the ini file in the
                // user folder.
                ReadInfoFromIni();
            }
            finally
            {
                this.updating = false;
            }
        }

        /// <summary>
        /// Sealed, so the assignment in the constructor cannot reach an override in a derived
        /// class.
        /// </summary>
        public sealed override Size MinimumSize
        {
            get
            {
                return base.MinimumSize;
            }
            set
            {
                base.MinimumSize = value;
            }
        }

        // Held by the form, so the stylus is not collected while the icon lives.
        private RealTimeStylus rts;

        /// <summary>
        /// Settings.IconSize as it was when a simulated drag began. Only SaveChangedBounds updates
        /// IconSize, and only while floating, so this is the last floating size.
        /// </summary>
        private System.Drawing.Size capturedSize;
        private StiDockLocation capturedLocation;

        /// <summary>
        /// Hook the base class calls before a simulated drag; it records the size and dock edge to
        /// compare against afterwards.
        /// </summary>
        protected override void BeforeSimulatedDrag()
        {
            this.capturedSize = this.Settings.IconSize;
            this.capturedLocation = this.CurrentDockLocation;
        }

        /// <summary>
        /// If the drag took a docked icon off its edge, the window still has the docked image's
        /// size; this restores the floating size. Example: docked left with a 20x100 image and a
        /// saved 42x42 → floating at 42x42.
        /// </summary>
        protected override void AfterSimulatedDrag()
        {
            if (this.capturedLocation != StiDockLocation.Floating && this.CurrentDockLocation == StiDockLocation.Floating)
            {
                this.Size = this.capturedSize;
            }
        }

        private void SetSize(System.Drawing.Size sz)
        {
            this.Size = sz;
        }

        /// <summary>
        /// Docked sizes come from the edge images, so only a floating icon may be resized.
        /// </summary>
        protected override bool AllowResizing
        {
            get { return this.CurrentDockLocation == StiDockLocation.Floating; }
        }

        /// <summary>
        /// Assigning CurrentDockLocation runs a Dock routine only when the edge changes. The switch
        /// below reapplies position and size every time. For Right, Left is computed after SetSize,
        /// so the right-hand image's width decides where the window sits. Each case ends in
        /// ResetUI, which contracts a docked icon or re-clamps a floating one.
        /// </summary>
        private void ApplySettings(StiDockLocation dockLocation, int iconPosition, System.Drawing.Size iconSize, System.Drawing.Point floatingLocation)
        {
            this.CurrentDockLocation = dockLocation; // property will handle logic, bitmaps, etc
            switch (this.CurrentDockLocation)
            {
                case StiDockLocation.Floating:
                    this.Location = floatingLocation;
                    this.SetSize(iconSize);
                    // For a floating icon, ResetUI re-runs DockFloating, which pulls the X
                    // position back inside the working area.
                    this.ResetUI();
                    break;
                case StiDockLocation.Left:
                    this.Top = iconPosition;
                    this.SetSize(new Size(this.LeftDockedImage.Size.Width, this.LeftDockedImage.Size.Height));
                    this.Left = 0;
                    this.ResetUI();
                    break;
                case StiDockLocation.Right:
                    this.Top = iconPosition;
                    this.SetSize(new Size(this.RightDockedImage.Size.Width, this.RightDockedImage.Size.Height));
                    this.Left = Screen.GetWorkingArea(this).Right - this.Width;
                    this.ResetUI();
                    break;
                case StiDockLocation.Top:
                    this.Left = iconPosition;
                    this.Top = 0;
                    this.SetSize(new Size(this.TopDockedImage.Size.Width, this.TopDockedImage.Size.Height));
                    this.ResetUI();
                    break;
                case StiDockLocation.Bottom:
                    this.Left = iconPosition;
                    this.Top = Screen.GetWorkingArea(this).Bottom - this.Height;
                    this.SetSize(new Size(this.BottomDockedImage.Size.Width, this.BottomDockedImage.Size.Height));
                    this.ResetUI();
                    break;
            }
        }

        /// <summary>
        /// Updates the StiDockLocation, iconPosition (for Left, Right, Top and Bottom when docked), iconSize (for floating), loation (for floating)
        /// </summary>
        /// <param name="dockLocation"></param>
        /// <param name="iconPosition">StiDockLocation = Left, Right, Top, Bottom, iconPosition = coordinate</param>
        /// <param name="iconSize">StiDockLocation = Floating, iconSize = Size</param>
        /// <param name="floatingLocation">StiDockLocation = Floating, location = Point</param>
        public void UpdateFromSettings(StiDockLocation dockLocation, int iconPosition, System.Drawing.Size iconSize, System.Drawing.Point floatingLocation)
        {
            if (this.docking) return; // Windows triggering top-left changes after disposing, skip
            // A nested call made while settings are being applied is dropped, not queued. Example:
            // Show() inside a Dock routine raises OnVisibleChanged, and its UpdateFromSettings
            // call returns here.
            if (this.updating == false)
            {
                this.updating = true;
                try
                {
                    this.ApplySettings(dockLocation, iconPosition, iconSize, floatingLocation);
                }
                finally
                {
                    this.updating = false;
                }
            }
        }

      
        /// <summary>
        /// Reads the settings and positions the icon accordingly (docking, etc)
        /// </summary>
        public void UpdateFromSettings()
        {
            if (this.docking) return; // Windows triggering top-left changes after disposing, skip
            if (this.updating == false)
            {
                this.updating = true;
                try
                {
                    // First run only: the icon floats at (590,140) with FloatingImage's size.
                    // IconPosition is computed for a later left dock, e.g. a working area 1040
                    // high gives (1040-102)/2 = 469. v1_Defined then stays true, so these defaults
                    // are not applied again.
                    if (this.Settings.v1_Defined == false)
                    {
                        this.Settings.DockLocation = StiDockLocation.Floating;
                        this.Settings.IconPosition = (Screen.GetWorkingArea(this).Height - 102) / 2; // centered along left side
                        this.Settings.IconSize = this.FloatingImage.Size;
                        this.Settings.FloatingLocation = new System.Drawing.Point(590, 140);
                        this.Settings.v1_Defined = true;
                    }

                    // Values are copied out before ApplySettings runs, because the
                    // CurrentDockLocation setter overwrites Settings.IconPosition with the current
                    // location.
                    StiDockLocation dockLoc = this.Settings.DockLocation;
                    int iconPosition = this.Settings.IconPosition;
                    System.Drawing.Size iconSize = this.Settings.IconSize;
                    System.Drawing.Point loc = this.Settings.FloatingLocation;
                    this.ApplySettings(dockLoc, iconPosition, iconSize, loc);
                    // Changing Visible here re-enters OnVisibleChanged, whose UpdateFromSettings
                    // call returns because updating is still set.
                    this.Visible = (this.Settings.ShowIcon != 0);
                }
                finally
                {
                    this.updating = false;
                }
            }
        }

        /// <summary>
        /// Uses current settings to dock (left, right, top, bottom) or undock (floating) the UI, and determines which image (floating, left, right, etc) to show based upon the current settings.
        /// </summary>
        public void ResetUI()
        {
            if (this.CurrentDockLocation == StiDockLocation.Floating)
            {
                this.DockFloating();
            }
            else
            {
                this.ContractDockedIcon();
            }
        }



        #region Events / Event Handlers
        /// <summary>
        /// Backing delegate for Triggered. It is null when nothing is subscribed, which
        /// InvokeTriggered checks before raising.
        /// </summary>
        EventHandler<StylusTriggeredIconEventArgs> m_Triggered;
        /// <summary>
        /// Indicates the primary event
        /// </summary>
        public event EventHandler<StylusTriggeredIconEventArgs> Triggered
        {
            // Lock-free subscribe: read the field, build the combined delegate, and
            // CompareExchange it in only if the field still holds what was read. Otherwise loop
            // with the value CompareExchange returned. Example: two threads both read null; one
            // stores its handler, the other sees a changed field and retries combining onto that
            // handler, so neither handler is lost. Every event below uses the same pattern.
            add
            {
                EventHandler<StylusTriggeredIconEventArgs> eventHandler = this.m_Triggered;
                EventHandler<StylusTriggeredIconEventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<StylusTriggeredIconEventArgs> newvalue = (EventHandler<StylusTriggeredIconEventArgs>)
                            Delegate.Combine(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<StylusTriggeredIconEventArgs>>(
                            ref this.m_Triggered, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
            // Same retry loop with Delegate.Remove. Removing a handler that is not in the list
            // leaves it unchanged, and removing the last handler stores null.
            remove
            {
                EventHandler<StylusTriggeredIconEventArgs> eventHandler = this.m_Triggered;
                EventHandler<StylusTriggeredIconEventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<StylusTriggeredIconEventArgs> newvalue = (EventHandler<StylusTriggeredIconEventArgs>)
                            Delegate.Remove(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<StylusTriggeredIconEventArgs>>(
                            ref this.m_Triggered, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
        }

        /// <summary>
        /// Raised by ShowActionPad when WM_APP_ACTIONPAD_SHOW arrives.
        /// </summary>
        EventHandler<EventArgs> m_ShowActionPad;
        /// <summary>
        /// Event that triggers the action pad to show itself
        /// </summary>
        public event EventHandler<EventArgs> OnShowActionPad
        {
            add
            {
                EventHandler<EventArgs> eventHandler = this.m_ShowActionPad;
                EventHandler<EventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<EventArgs> newvalue = (EventHandler<EventArgs>)
                            Delegate.Combine(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(
                            ref this.m_ShowActionPad, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
            remove
            {
                EventHandler<EventArgs> eventHandler = this.m_ShowActionPad;
                EventHandler<EventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<EventArgs> newvalue = (EventHandler<EventArgs>)
                            Delegate.Remove(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(
                            ref this.m_ShowActionPad, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
        }

        /// <summary>
        /// Raised by HideActionPad, both for WM_APP_ACTIONPAD_HIDE and for direct callers.
        /// </summary>
        EventHandler<EventArgs> m_HideActionPad;
        /// <summary>
        /// Event that triggers the action pad to hide itself
        /// </summary>
        public event EventHandler<EventArgs> OnHideActionPad
        {
            add
            {
                EventHandler<EventArgs> eventHandler = this.m_HideActionPad;
                EventHandler<EventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<EventArgs> newvalue = (EventHandler<EventArgs>)
                            Delegate.Combine(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(
                            ref this.m_HideActionPad, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
            remove
            {
                EventHandler<EventArgs> eventHandler = this.m_HideActionPad;
                EventHandler<EventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<EventArgs> newvalue = (EventHandler<EventArgs>)
                            Delegate.Remove(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(
                            ref this.m_HideActionPad, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
        }

        /// <summary>
        /// Raised by IsActionPadOpen; a subscriber reports visibility by setting Visible on the
        /// shared args, which start false.
        /// </summary>
        EventHandler<IsActionPadOpenEventArgs> m_IsActionPadOpen;
        /// <summary>
        /// Some application process has asked for the visibility of the action pad window
        /// </summary>
        public event EventHandler<IsActionPadOpenEventArgs> OnIsActionPadOpen
        {
            add
            {
                EventHandler<IsActionPadOpenEventArgs> eventHandler = this.m_IsActionPadOpen;
                EventHandler<IsActionPadOpenEventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<IsActionPadOpenEventArgs> newvalue = (EventHandler<IsActionPadOpenEventArgs>)
                            Delegate.Combine(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<IsActionPadOpenEventArgs>>(
                            ref this.m_IsActionPadOpen, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
            remove
            {
                EventHandler<IsActionPadOpenEventArgs> eventHandler = this.m_IsActionPadOpen;
                EventHandler<IsActionPadOpenEventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<IsActionPadOpenEventArgs> newvalue = (EventHandler<IsActionPadOpenEventArgs>)
                            Delegate.Remove(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<IsActionPadOpenEventArgs>>(
                            ref this.m_IsActionPadOpen, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
        }

        /// <summary>
        /// Raised on every WM_MOVING step after the icon and any text popup have been moved.
        /// </summary>
        EventHandler<EventArgs> m_WMMoved;
        /// <summary>
        /// Event that triggers whatever object is interested when this icon has been moved
        /// </summary>
        public event EventHandler<EventArgs> OnWMMoved
        {
            add
            {
                EventHandler<EventArgs> eventHandler = this.m_WMMoved;
                EventHandler<EventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<EventArgs> newvalue = (EventHandler<EventArgs>)
                            Delegate.Combine(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(
                            ref this.m_WMMoved, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
            remove
            {
                EventHandler<EventArgs> eventHandler = this.m_WMMoved;
                EventHandler<EventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<EventArgs> newvalue = (EventHandler<EventArgs>)
                            Delegate.Remove(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(
                            ref this.m_WMMoved, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
        }

        /// <summary>
        /// Raised each time the context menu opens. If no handler is attached, the opening is
        /// cancelled and the menu does not appear.
        /// </summary>
        EventHandler<GetMenuFlagsEventArgs> m_GetMenuFlags;
        /// <summary>
        /// Event indicating a need to change the ActiveWords menu
        /// </summary>
        public event EventHandler<GetMenuFlagsEventArgs> OnGetMenuFlags
        {
            add
            {
                EventHandler<GetMenuFlagsEventArgs> eventHandler = this.m_GetMenuFlags;
                EventHandler<GetMenuFlagsEventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<GetMenuFlagsEventArgs> newvalue = (EventHandler<GetMenuFlagsEventArgs>)
                            Delegate.Combine(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<GetMenuFlagsEventArgs>>(
                            ref this.m_GetMenuFlags, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
            remove
            {
                EventHandler<GetMenuFlagsEventArgs> eventHandler = this.m_GetMenuFlags;
                EventHandler<GetMenuFlagsEventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<GetMenuFlagsEventArgs> newvalue = (EventHandler<GetMenuFlagsEventArgs>)
                            Delegate.Remove(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<GetMenuFlagsEventArgs>>(
                            ref this.m_GetMenuFlags, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
        }

        /// <summary>
        /// Receives the integer command ids taken from menu item Tags, plus id 43 from a
        /// stylus-only left mouse click.
        /// </summary>
        EventHandler<RunMenuCommandEventArgs> m_RunMenuCommand;
        /// <summary>
        /// Event that triggers on a command sent by the menu
        /// </summary>
        public event EventHandler<RunMenuCommandEventArgs> OnRunMenuCommand
        {
            add
            {
                EventHandler<RunMenuCommandEventArgs> eventHandler = this.m_RunMenuCommand;
                EventHandler<RunMenuCommandEventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<RunMenuCommandEventArgs> newvalue = (EventHandler<RunMenuCommandEventArgs>)
                            Delegate.Combine(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<RunMenuCommandEventArgs>>(
                            ref this.m_RunMenuCommand, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
            remove
            {
                EventHandler<RunMenuCommandEventArgs> eventHandler = this.m_RunMenuCommand;
                EventHandler<RunMenuCommandEventArgs> existing;
                do
                {
                    existing = eventHandler;
                    EventHandler<RunMenuCommandEventArgs> newvalue = (EventHandler<RunMenuCommandEventArgs>)
                            Delegate.Remove(existing, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<RunMenuCommandEventArgs>>(
                            ref this.m_RunMenuCommand, newvalue, existing);
                } while ((object)eventHandler != (object)existing);
            }
        }


        /// <summary>
        /// Lets the stylus-thread callbacks marshal cursor changes to the UI thread through Invoke.
        /// </summary>
        private delegate void delSetCursor(Cursor cur);

        public void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public DataInterestMask DataInterest
        {
            get { return DataInterestMask.InAirPackets | DataInterestMask.SystemGesture; }
        }

        public void Error(RealTimeStylus sender, ErrorData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private bool OverMoveHandle()
        {
            return false;
        }

        /// <summary>
        /// loc is relative to the window's top-left. Only a floating icon has a size handle, a
        /// HandleSize square at the bottom-right corner. Example: a 42x42 icon with a HandleSize of
        /// 10 hits when both X and Y exceed 32.
        /// </summary>
        private bool OverSizeHandle(System.Drawing.PointF loc)
        {
            if (this.CurrentDockLocation != StiDockLocation.Floating)
            {
                return false;
            }
            return (loc.X > this.Width - HandleSize) && (loc.Y > this.Height - HandleSize);
        }

        /// <summary>
        /// Target of the delSetCursor Invoke calls, so Cursor is always assigned on the UI thread.
        /// </summary>
        private void SafeSetCursor(Cursor cur)
        {
            this.Cursor = cur;
        }

        /// <summary>
        /// Runs on the stylus thread for each batch of hover packets. The pointer position comes
        /// from Cursor.Position, shifted by Left and Top into window coordinates. The cursor shape
        /// is set through a synchronous Invoke on every batch. Outside the handles, a trigger needs
        /// StylusOnly on and a device named "stylus", and then either the zero value of TriggerMode
        /// or Hover mode after the hover timer has ticked.
        /// </summary>
        public void InAirPackets(RealTimeStylus sender, InAirPacketsData data)
        {
            System.Drawing.PointF mLoc = Cursor.Position;
            mLoc.X -= this.Left;
            mLoc.Y -= this.Top;
            
            if (OverMoveHandle())
            {
                this.Invoke(new delSetCursor(SafeSetCursor), new object[] { Cursors.SizeAll });
            }
            else if (OverSizeHandle(mLoc))
            {
                this.Invoke(new delSetCursor(SafeSetCursor), new object[] { Cursors.SizeNWSE });
            }
            else
            {
                this.Invoke(new delSetCursor(SafeSetCursor), new object[] { Cursors.Default });
                // The device name is lowercased before the comparison, so any capitalisation of
                // "stylus" matches.
                if (this.Settings.StylusOnly && data.Stylus.Name.ToLower() == "stylus")
                {
                    //hoverTimerTicked is only set if the hover timer runs out after the setting time amount
                    if (Settings.TriggerMode == default(TriggerMode) || (Settings.TriggerMode == TriggerMode.Hover && hoverTimerTicked))
                    {
                        InvokeTriggered();
                    }
                }
            }
        }

        public void Packets(RealTimeStylus sender, PacketsData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StylusDown(RealTimeStylus sender, StylusDownData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StylusInRange(RealTimeStylus sender, StylusInRangeData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StylusUp(RealTimeStylus sender, StylusUpData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Only Tap gestures are handled, and not on a handle. Unlike InAirPackets, with StylusOnly
        /// off any device passes the name check. Hover mode does nothing here because hovering
        /// triggers through the move paths. Tap triggers at once, and HoverAndTap triggers only
        /// after the pointer has rested 200 ms since it entered.
        /// </summary>
        public void SystemGesture(RealTimeStylus sender, SystemGestureData data)
        {
            if (data.Id == Microsoft.Ink.SystemGesture.Tap)
            {
                System.Drawing.PointF mLoc = Cursor.Position;
                mLoc.X -= this.Left;
                mLoc.Y -= this.Top;
                if (OverMoveHandle() == false && OverSizeHandle(mLoc) == false)
                {
                    if (!this.Settings.StylusOnly || data.Stylus.Name.ToLower() == "stylus")
                    {
                        switch (Settings.TriggerMode)
                        {
                            case TriggerMode.Hover:
                                // handled in mouse move
                                break;
                            case TriggerMode.Tap:
                                InvokeTriggered();
                                break;
                            case TriggerMode.HoverAndTap:
                                if (hoverTimerTicked)  //hoverTimerTicked is only set if the hover timer runs out after the setting time amount
                                {
                                    InvokeTriggered();
                                }
                                break;
                        }
                    }
                }
            }
        }

        public void TabletAdded(RealTimeStylus sender, TabletAddedData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void TabletRemoved(RealTimeStylus sender, TabletRemovedData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region Custom Logic

        /// <summary>
        /// Mouse counterpart of InAirPackets, called on the UI thread from OnMouseEnter and
        /// OnMouseMove when StylusOnly is off. Invoke from the UI thread runs the cursor change
        /// inline.
        /// </summary>
        private void CursorMoved()
        {
            System.Drawing.PointF mLoc = Cursor.Position;
            mLoc.X -= this.Left;
            mLoc.Y -= this.Top;
            if (OverMoveHandle())
            {
                this.Invoke(new delSetCursor(SafeSetCursor), new object[] { Cursors.SizeAll });
            }
            else if (OverSizeHandle(mLoc))
            {
                this.Invoke(new delSetCursor(SafeSetCursor), new object[] { Cursors.SizeNWSE });
            }
            else
            {
                this.Invoke(new delSetCursor(SafeSetCursor), new object[] { Cursors.Default });
                //hoverTimerTicked is only set if the hover timer runs out after the setting time amount
                if (this.Settings.TriggerMode == default(TriggerMode) || (this.Settings.TriggerMode == TriggerMode.Hover && hoverTimerTicked))
                {
                    InvokeTriggered();
                }
            }
        }

        /// <summary>
        /// Restarts the hover timer from zero on every entry, so hoverTimerTicked turns true only
        /// after 200 ms over the icon.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {

            hoverTimer.Stop();
            hoverTimerTicked = false;
            hoverTimer.Start();

            ShowHandles = false;
            this.Focus();
            this.SetOpacity(Settings.UndockedIconOpacity);
            if (this.CurrentDockLocation == StiDockLocation.Left || this.CurrentDockLocation == StiDockLocation.Right ||
              this.CurrentDockLocation == StiDockLocation.Top || this.CurrentDockLocation == StiDockLocation.Bottom)
            {
                // A docked icon expands out of its 15-pixel strip on entry only when EnableInkPad
                // is set; OnMouseLeave contracts it again either way.
                if (Settings.EnableInkPad) this.ExpandDockedIcon();
            }
            // Calls CursorMoved right away, so the zero-value trigger mode fires on entry without
            // waiting for a first mouse move.
            if (!this.Settings.StylusOnly)
            {
                this.CursorMoved();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!this.Settings.StylusOnly)
            {
                this.CursorMoved();
            }
        }

        /// <summary>
        /// Decision order: Shift+left click always triggers; otherwise with StylusOnly off a left
        /// click triggers. With StylusOnly on, a left click before any trigger has fired sends
        /// command 43 (the same id as the bold first menu item's Tag) to OnRunMenuCommand. Right
        /// clicks fall through to the form's ContextMenuStrip.
        /// </summary>
        protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (!EnableInput) return;

            if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.Shift)
            {
                InvokeTriggered();
            }
            else if (!this.Settings.StylusOnly)
            {
                if (e.Button == MouseButtons.Left)
                {
                    InvokeTriggered();
                }
            }
            else if (e.Button == MouseButtons.Left && usingTouch == false) // using mouse, left button
            {
                RunMenuCommandEventArgs args = new RunMenuCommandEventArgs { CmdId = 43 };
                if (m_RunMenuCommand != null) // allows for no subscribers, will just eat the event
                {
                    this.m_RunMenuCommand(this, args);
                }
            }
        }

        /// <summary>
        /// Only X is clamped, and only against the working area of the screen the window is on.
        /// Example: working area 0..1920, saved X 1900, width 42 → Right 1942 ≥ 1920 → X =
        /// 1920-42-1 = 1877; an X of 0 or less becomes 1. Y is kept as is.
        /// </summary>
        private void DockFloating()
        {
            this.BackgroundImage = this.FloatingImage;
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(this.Location, this.Settings.IconSize);
            Rectangle workingArea = Screen.GetWorkingArea(this);
            // force onto screen
            if (rect.X <= workingArea.Left)
            {
                rect.X = workingArea.Left + 1;
            }
            if (rect.Right >= workingArea.Right)
            {
                rect.X = workingArea.Right - rect.Width - 1;
            }
            this.Location = rect.Location;
            this.SetSize(rect.Size);

            // WS_EX_LAYERED is needed before SetOpacity, because SetBitmap draws through
            // UpdateLayeredWindow. SetParent with a zero parent keeps the window top-level.
            int dwWindowStyles = User32.GetWindowLong(this.Handle, User32.GWL_EXSTYLE);
            User32.SetParent(this.Handle, IntPtr.Zero);
            User32.SetWindowLong(this.Handle, User32.GWL_EXSTYLE, (dwWindowStyles | User32.ExtendedWindowStyles.WS_EX_LAYERED));
            this.SetOpacity(Settings.UndockedIconOpacity);
            // A null region lets the whole scaled bitmap take mouse input; ExpandDockedIcon and
            // ContractDockedIcon may have left a clipped region.
            this.Region = null;

            if (Settings.ShowIcon != 0) this.Show();
        }

        /// <summary>
        /// Called from the CurrentDockLocation setter after _CurrentDockLocation has been updated,
        /// so ExpandDockedIcon already sees Left and moves the window flush to the working area's
        /// left edge. The window takes the docked image's size and the saved IconPosition as its
        /// Top.
        /// </summary>
        private void DockLeft()
        {
            this.BackgroundImage = this.LeftDockedImage;
            this.SetSize(this.BackgroundImage.Size);
            this.Top = this.Settings.IconPosition;
            int dwWindowStyles = User32.GetWindowLong(this.Handle, User32.GWL_EXSTYLE);
            User32.SetParent(this.Handle, IntPtr.Zero);
            User32.SetWindowLong(this.Handle, User32.GWL_EXSTYLE, (dwWindowStyles | User32.ExtendedWindowStyles.WS_EX_LAYERED));
            this.SetOpacity(Settings.UndockedIconOpacity);
            this.ExpandDockedIcon();
            this.SetOpacity(Settings.UndockedIconOpacity);

            if (Settings.ShowIcon != 0) this.Show();
        }

        /// <summary>
        /// Right-edge counterpart of DockLeft. ExpandDockedIcon places the window so its right side
        /// meets the working area's right edge.
        /// </summary>
        private void DockRight()
        {
            this.BackgroundImage = this.RightDockedImage;
            this.SetSize(this.RightDockedImage.Size);
            this.Top = this.Settings.IconPosition;
            int dwWindowStyles = User32.GetWindowLong(this.Handle, User32.GWL_EXSTYLE);
            User32.SetParent(this.Handle, IntPtr.Zero);
            User32.SetWindowLong(this.Handle, User32.GWL_EXSTYLE, (dwWindowStyles | User32.ExtendedWindowStyles.WS_EX_LAYERED));
            this.ExpandDockedIcon();

            if (Settings.ShowIcon != 0) this.Show();
        }

        /// <summary>
        /// Top is first set to 0, then ExpandDockedIcon moves it to the working area's top, which
        /// differs from 0 when a taskbar sits at the top.
        /// </summary>
        private void DockTop()
        {
            this.BackgroundImage = this.TopDockedImage;
            this.SetSize(this.BackgroundImage.Size);
            this.Left = this.Settings.IconPosition;
            this.Top = 0;
            int dwWindowStyles = User32.GetWindowLong(this.Handle, User32.GWL_EXSTYLE);
            User32.SetParent(this.Handle, IntPtr.Zero);
            User32.SetWindowLong(this.Handle, User32.GWL_EXSTYLE, (dwWindowStyles | User32.ExtendedWindowStyles.WS_EX_LAYERED));
            this.ExpandDockedIcon();

            if (Settings.ShowIcon != 0) this.Show();
        }

        /// <summary>
        /// Bottom-edge counterpart of DockTop. ExpandDockedIcon sets Top so the image's bottom
        /// meets the working area's bottom.
        /// </summary>
        private void DockBottom()
        {
            this.BackgroundImage = this.BottomDockedImage;
            this.SetSize(this.BackgroundImage.Size);
            this.Left = this.Settings.IconPosition;
            int dwWindowStyles = User32.GetWindowLong(this.Handle, User32.GWL_EXSTYLE);
            User32.SetParent(this.Handle, IntPtr.Zero);
            User32.SetWindowLong(this.Handle, User32.GWL_EXSTYLE, (dwWindowStyles | User32.ExtendedWindowStyles.WS_EX_LAYERED));
            this.ExpandDockedIcon();

            if (Settings.ShowIcon != 0) this.Show();
        }

        /// <summary>
        /// Shows the whole docked image. The region becomes the full client rectangle, and only the
        /// coordinate across the docked edge changes. Example: docked right, working area right
        /// 1920, width 30 → Left 1890.
        /// </summary>
        private void ExpandDockedIcon()
        {
            Rectangle workingArea = Screen.GetWorkingArea(this);
            this.SetOpacity(Settings.UndockedIconOpacity);
            this.Region = new System.Drawing.Region(new System.Drawing.Rectangle(0, 0, this.Width, this.Height));

            switch (_CurrentDockLocation)
            {
                case StiDockLocation.Left:
                    this.Left = workingArea.Left;
                    break;
                case StiDockLocation.Right:
                    this.Left = workingArea.Right - this.Width;
                    break;
                case StiDockLocation.Top:
                    this.Top = workingArea.Top;
                    break;
                case StiDockLocation.Bottom:
                    this.Top = workingArea.Bottom - this.Height;
                    break;
            }

            this.Invalidate();
        }

        /// <summary>
        /// Pulls a docked icon back so only 15 pixels stay in view. Example: docked left with width
        /// 30 and working area left 0 → Left = -15. Right, Top and Bottom also clip the region to
        /// the 15-pixel strip that stays in the working area. Floating and Unknown only get an
        /// opacity refresh.
        /// </summary>
        private void ContractDockedIcon()
        {
            Rectangle workingArea = Screen.GetWorkingArea(this);
            this.SetOpacity(Settings.UndockedIconOpacity);

            if (_CurrentDockLocation == StiDockLocation.Left)
            {
                this.Region = null;
                this.Left = workingArea.Left - this.Width + 15;
            }
            else if (_CurrentDockLocation == StiDockLocation.Right)
            {
                this.Region = new System.Drawing.Region(new System.Drawing.Rectangle(0, 0, 15, this.Height));
                this.Left = workingArea.Right - 15;
            }
            else if (_CurrentDockLocation == StiDockLocation.Top)
            {
                this.Region = new System.Drawing.Region(new System.Drawing.Rectangle(0, this.Height - 15, this.Width, 15));
                this.Top = workingArea.Top - this.Height + 15;
            }
            else if (_CurrentDockLocation == StiDockLocation.Bottom)
            {
                this.Region = new System.Drawing.Region(new System.Drawing.Rectangle(0, 0, this.Width, 15));
                this.Top = workingArea.Bottom - 15;
            }
        }

        /// <summary>
        /// True while the CurrentDockLocation setter runs its Dock routine. OnSizeChanged,
        /// OnLocationChanged and UpdateFromSettings return early while it is set. Without it, the
        /// moves made by a Dock routine would re-enter auto-dock detection and overwrite Settings
        /// with intermediate bounds.
        /// </summary>
        private bool docking = false;

        /// <summary>
        /// Setting this value will position this control (left, right, top, floating, etc) to the given StiDockLocation for docking /undocking.
        /// </summary>
        public StiDockLocation CurrentDockLocation
        {
            get
            {
                return _CurrentDockLocation;
            }
            set
            {
                // Assigning the current value does nothing, so re-laying out the same edge needs
                // ResetUI instead.
                if (_CurrentDockLocation != value)
                {
                    docking = true;
                    _CurrentDockLocation = value;
                    switch (value)
                    {
                        // The position along the edge is captured before docking: Left and Right
                        // store Y, Top and Bottom store X. Example: dropped on the left edge at Y
                        // 300 → IconPosition 300, which DockLeft then uses as Top.
                        case StiDockLocation.Left:
                        case StiDockLocation.Right:
                            this.Settings.IconPosition = this.Location.Y;
                            break;
                        case StiDockLocation.Top:
                        case StiDockLocation.Bottom:
                            this.Settings.IconPosition = this.Location.X;
                            break;
                    }

                    this.Settings.DockLocation = value;

                    switch (value)
                    {
                        case (StiDockLocation.Left):
                            this.DockLeft();
                            break;
                        case (StiDockLocation.Right):
                            this.DockRight();
                            break;
                        case (StiDockLocation.Top):
                            this.DockTop();
                            break;
                        case (StiDockLocation.Bottom):
                            this.DockBottom();
                            break;
                        // Floating and Unknown both go through DockFloating.
                        default:
                            this.DockFloating();
                            break;
                    }

                    docking = false;
                }
            }
        }

        /// <summary>
        /// Draws the bitmap fully opaque by passing 255.
        /// </summary>
        public void SetBitmap(Bitmap bitmap)
        { this.SetBitmap(bitmap, 255); }

        /// <summary>
        /// Copies the image to the graphics buffer and applies alpha channel and painting so that the image will appear for this Form on the Desktop.
        /// </summary>
        /// <param name="bitmap">Bitmap to apply to the window</param>
        /// <param name="opacity">opacity goes from 0 (invisible) to 255 /opaque)</param>
        public void SetBitmap(Bitmap bitmap, byte opacity)
        {
            // UpdateLayeredWindow with AC_SRC_ALPHA reads per-pixel alpha, so other pixel formats
            // are rejected up front.
            if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
                throw new ApplicationException("The bitmap must be 32ppp with alpha-channel.");

            IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
            IntPtr memDc = Win32.CreateCompatibleDC(screenDc);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr oldBitmap = IntPtr.Zero;

            try
            {
                // Passing a fully transparent background colour to GetHbitmap keeps the bitmap's
                // alpha in the GDI copy.
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));  // grab a GDI handle from this GDI+ bitmap
                oldBitmap = Win32.SelectObject(memDc, hBitmap);

                Win32.Size size = new Win32.Size(bitmap.Width, bitmap.Height);
                Win32.Point pointSource = new Win32.Point(0, 0);
                // UpdateLayeredWindow also moves the window to this point, so the layered image
                // tracks the form's current Left and Top.
                Win32.Point topPos = new Win32.Point(this.Left, this.Top);
                Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();

                blend.BlendOp = Win32.BLENDOP_AC_SRC_OVER;            // Only works when the source bitmap has an alpha channel.
                blend.BlendFlags = 0;                               // must be zero
                // This constant alpha is multiplied with each pixel's own alpha. Example: 128
                // shows an opaque pixel at about half strength.
                blend.SourceConstantAlpha = opacity;                // goes from 0 (invisible) to 255 (opaque)
                blend.AlphaFormat = Win32.AC_SRC_ALPHA;             // handle a 32bit ARGB

                // Puts the image into the buffer with the transparency masking applied.
                Win32.UpdateLayeredWindow(this.Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, Win32.ULW_ALPHA);
            }
            finally
            {
                // Release order matters: the original bitmap is selected back into the memory DC
                // before the GDI bitmap is deleted, then the memory DC itself is deleted.
                Win32.ReleaseDC(IntPtr.Zero, screenDc);
                if (hBitmap != IntPtr.Zero)
                {
                    Win32.SelectObject(memDc, oldBitmap);
                    Win32.DeleteObject(hBitmap);
                }
                Win32.DeleteDC(memDc);
            }
        }

        /// <summary>
        /// Each time the icon becomes visible it re-applies settings and collapses to the edge
        /// strip. This is skipped while the action pad is showing, because ShowActionPad may make a
        /// hidden icon visible only temporarily.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible && !this.showingActionPad)
            {
                this.UpdateFromSettings();
                this.ContractDockedIcon();
            }
        }

        /// <summary>
        /// Clips the window to a single pixel at its top-left.
        /// </summary>
        public void SetRegion()
        {
            this.Region = new System.Drawing.Region(new System.Drawing.Rectangle(0, 0, 1, 1));
        }

        /// <summary>
        /// Returns before base.OnSizeChanged while docking, so SizeChanged subscribers are not
        /// raised for the Dock routine's intermediate sizes. Otherwise it re-renders at the new
        /// size and stores the new bounds.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.docking) return; // Windows triggering top-left changes after disposing, skip
            base.OnSizeChanged(e);
            this.SetOpacity(Settings.UndockedIconOpacity);
            this.SaveChangedBounds();
        }

        /// <summary>
        /// A floating (or Unknown) icon scales BackgroundImage to the window size and draws the
        /// handles on top; docked icons use the image at its own size. The Bitmap copy is 32bpp
        /// ARGB, which SetBitmap requires. The opacity should stay in 0–255, since it is passed on
        /// as a byte. Nothing is drawn when BackgroundImage is null.
        /// </summary>
        public void SetOpacity(int opacity)
        {
            int opac = this._showOpaque ? 255 : opacity;

            if (this.BackgroundImage != null)
            {
                Bitmap bImg;

                // resize floating
                if (this.CurrentDockLocation == StiDockLocation.Floating || this.CurrentDockLocation == StiDockLocation.Unknown)
                {
                    bImg = new Bitmap(this.BackgroundImage, this.Size);
                }
                else
                {
                    bImg = new Bitmap(this.BackgroundImage);
                }
               
                using (Graphics g = Graphics.FromImage(bImg))
                {
                    if (this.CurrentDockLocation == StiDockLocation.Floating)
                    {
                        this.PaintHandles(g);
                    }
                }

                this.SetBitmap(bImg, (byte)opac);
                bImg.Dispose();
            }
        }

        /// <summary>
        /// Adds no-activate, topmost and accept-files to the extended style when the window is
        /// created; a zero Parent keeps it a top-level window.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= (WS_EX_NOACTIVATE | WS_EX_TOPMOST | WS_EX_ACCEPTFILES);
                cp.Parent = IntPtr.Zero;
                return cp;
            }
        }

        /// <summary>
        /// Left empty so no background erase happens before OnPaint draws the image.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Clearing hoverTimerTicked means the next hover must again last the full 200 ms before
        /// Hover or HoverAndTap can fire.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            hoverTimer.Stop();
            hoverTimerTicked = false;

            this.ShowHandles = false;
            this.SetOpacity(Settings.UndockedIconOpacity);
            if (this.CurrentDockLocation == StiDockLocation.Left || this.CurrentDockLocation == StiDockLocation.Right ||
              this.CurrentDockLocation == StiDockLocation.Top || this.CurrentDockLocation == StiDockLocation.Bottom)
            {
                this.ContractDockedIcon();
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// newWidth and newHeight equal the window size, so both offsets are 0 and the image is
        /// stretched over the whole client area. Example: Width 42 → 42/2 - 42/2 = 0.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            int newWidth = this.Width;
            int newHeight = this.Height;
            e.Graphics.DrawImage(this.BackgroundImage, this.Width / 2 - newWidth / 2, this.Height / 2 - newHeight / 2, newWidth, newHeight);  
        }

        // Used to update iconPosition (left, right, top, bottom) or iconSize (floating) since changes in Windows interop wont leave the values patched
        private void SaveChangedBounds()
        {
            // Left/Right save the window's Top as IconPosition, and Top/Bottom save its Left.
            // Floating and Unknown save both size and location, which UpdateFromSettings and
            // AfterSimulatedDrag read back later.
            Rectangle rect = this.Bounds;
            switch (this._CurrentDockLocation)
            {
                case StiDockLocation.Left:
                case StiDockLocation.Right:
                    rect.Y = this.Top;
                    this.Settings.IconPosition = rect.Top;
                    break;
                case StiDockLocation.Top:
                case StiDockLocation.Bottom:
                    rect.X = this.Left;
                    this.Settings.IconPosition = rect.Left;
                    break;

                case StiDockLocation.Floating:
                case StiDockLocation.Unknown:
                    rect = this.Bounds;
                    this.Settings.IconSize = rect.Size;
                    this.Settings.FloatingLocation = rect.Location;
                    break;

            }
        }

        /// <summary>
        /// Auto-dock detection runs after every move once LeftDockedImage is set. The saved
        /// IconSize is used, not the current size, and the edges are tested in order left, right,
        /// top, bottom, so a corner docks left. Example: working area 0,0,1920,1040 with a 42x42
        /// size at (1880,500) → Right 1922 ≥ 1920 → Right. Moving along an edge that is already
        /// docked leaves the edge unchanged and only updates IconPosition.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            if (this.docking) return; // Windows triggering top-left changes after disposing, skip
            if (this.LeftDockedImage != null)
            {
                Rectangle workingArea = Screen.GetWorkingArea(this);
                Rectangle rect = new System.Drawing.Rectangle(this.Location, this.Settings.IconSize);
                if (rect.Left <= workingArea.Left)
                {
                    this.CurrentDockLocation = StiDockLocation.Left;
                }
                else
                    if (rect.Right >= workingArea.Right)
                {
                    this.CurrentDockLocation = StiDockLocation.Right;
                }
                else
                        if (rect.Top <= workingArea.Top)
                    {
                        this.CurrentDockLocation = StiDockLocation.Top;
                    }
                    else
                            if (rect.Bottom >= workingArea.Bottom)
                        {
                            this.CurrentDockLocation = StiDockLocation.Bottom;
                        }
                        else
                        {
                            this.CurrentDockLocation = StiDockLocation.Floating;
                        }
            }
            this.SaveChangedBounds();
        }

        public void ShowToolTip(string s)
        {
            // The tooltip is shown next to the icon for 3000 ms.
            toolTip1.Show(s, this, 3000);
        }

        /// <summary>
        /// Clamps to the full screen bounds rather than the working area. Right and bottom are
        /// checked after left and top, so a window wider than the screen ends aligned to the right
        /// edge.
        /// </summary>
        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            Rectangle screen = Screen.GetBounds(this);
            if (Left < screen.Left)
            {
                Left = screen.Left;
            }
            if (Top < screen.Top)
            {
                Top = screen.Top;
            }
            if (Right > screen.Right)
            {
                Left = screen.Right - Width;
            }
            if (Bottom > screen.Bottom)
            {
                Top = screen.Bottom - Height;
            }
        }

        /// <summary>
        /// Handles the window messages the icon depends on. WM_COPYDATA and WM_APP_IS_ACTIONPAD_OPEN
        /// return early; every other case falls through to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // LParam points to the rectangle the user is dragging out; the icon takes its size
                // at once, and OnSizeChanged then re-renders and saves it.
                case User32.WM_SIZING:
                    // Save the desktop bar rect (constrained to monitor/screen)
                    RECT r = (RECT)Marshal.PtrToStructure(m.LParam, typeof(RECT));
                    this.SetSize(new Size(r.Right - r.Left, r.Bottom - r.Top));
                    break;
                case User32.WM_MOVING:
                    // Follows the proposed drag rectangle and keeps a visible text popup beside
                    // the icon, then lets subscribers react to the move.
                    r = (RECT)Marshal.PtrToStructure(m.LParam, typeof(RECT));
                    this.Location = new Point(r.Left, r.Top);
                    if (this.monitorPopup != null && this.monitorPopup.Visible) this.monitorPopup.DesktopLocation = this.GetTextMonitorLocation();
                    if (m_WMMoved != null)
                    {
                        this.m_WMMoved(this, new EventArgs());
                    }
                    break;
                case WM_POWERBROADCAST: // Resumed from sleep, show and reset the icon
                    if (m.WParam.ToInt32() == PBT_APMRESUMEAUTOMATIC)
                    {
                        if (Settings.ShowIcon != 0) this.Show();
                        this.Visible = true;
                        this.ResetUI();
                    }
                    break;
                case WM_APP_SETTINGCHANGE:
                    // The XML is reloaded before the lookup so GetSettings returns fresh values.
                    // After that the icon is re-positioned and the ini values are re-read.
                    SettingsManager.ReloadXml();
                    Settings = SettingsManager.GetSettings(typeof(StylusTriggeredIconSettings), new Guid("{C3CE6DE6-34F9-4469-862B-C04BDD2CDCED}")) as StylusTriggeredIconSettings;
                    UpdateFromSettings();
                    ReadInfoFromIni();
                    break;
                case WM_APP_POPUP_MENU_CLOSE:
                    rightClickMenu.Close();
                    break;
                case WM_COPYDATA:
                    // lpData is read as a null-terminated UTF-16 string. The first two characters
                    // are the opcode and the rest is the text. Example: "B:hello" → opcode "B:",
                    // text "hello".
                    CopyDataStruct cds = (CopyDataStruct)Marshal.PtrToStructure(m.LParam, typeof(CopyDataStruct));

                    string comstr = Marshal.PtrToStringUni(cds.lpData);

                    if (comstr != null)
                    {

                        string opcode = comstr.Substring(0, 2);
                        string s = comstr.Substring(2);

                        ShowTextMonitor(s, opcode);
                        // Enabling and then restarting the timer resets its 10-second countdown,
                        // so the popup closes 10 s after the last message.
                        monitorTextTimer.Enabled = true;
                        monitorTextTimer.Stop();
                        monitorTextTimer.Start();
                    }
                    // A result of 1 tells the sender the data was consumed; returning keeps
                    // base.WndProc from overwriting it.
                    m.Result = new IntPtr(1); // Notify sender that we handled the message
                    return;
                // The messages WM_APP_ACTIONPAD_SHOW, WM_APP_ACTIONPAD_HIDE and
                // WM_APP_IS_ACTIONPAD_OPEN are sent by COM functions
                // and not by application code.
                case WM_APP_ACTIONPAD_SHOW:
                    this.ShowActionPad();
                    break;
                case WM_APP_ACTIONPAD_HIDE:
                    this.HideActionPad();
                    break;
                case WM_APP_IS_ACTIONPAD_OPEN:
                    // The 0 or 1 from IsActionPadOpen becomes the message result the sender reads;
                    // returning here keeps base.WndProc from replacing it.
                    m.Result = new IntPtr(this.IsActionPadOpen());
                    return;
                case WM_DROPFILES:
                    this.ProcessDropFiles(m.WParam);
                    break;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Adds each dropped file, folder or link to the WordBase by running the Add Wizard with prefilled values based on the file type.
        /// </summary>
        private void ProcessDropFiles(IntPtr hDrop)
        {
            // Even when input is disabled the drop handle is released with DragFinish, so the drop
            // does not leak.
            if (!this.EnableInput)
            {
                Win32.DragFinish(hDrop);
                return;
            }

            // Passing 0xFFFFFFFF as the index asks DragQueryFileW for the number of dropped files
            // instead of a name.
            uint fileCount = Win32.DragQueryFileW(hDrop, 0xFFFFFFFF, null, 0);

            List<string> fileNames = new List<string>();

            for (uint i = 0; i < fileCount; i++)
            {
                // get the length of the file name
                int length = Convert.ToInt32(Win32.DragQueryFileW(hDrop, i, null, 0));
                length = length * 2;
                // create the string buffer
                StringBuilder sb = new StringBuilder(length + 1);
                
                // get the file name
                Win32.DragQueryFileW(hDrop, i, sb, length + 1);
                
                // convert to a string
                string s = sb.ToString();

                fileNames.Add(s);

            }
            // Every name is copied out before DragFinish, because the handle cannot be queried
            // after it has been released.
            Win32.DragFinish(hDrop);

            // Extensions are compared after ToUpperInvariant, so ".exe" and ".Exe" both match.
            List<string> extList = new List<string>(
               new string[] { ".EXE", ".BAT", ".COM" });

            //Set location of ActionPath
            string ActionPath = GetUserPath() + "\\ActionLT.txt";

            string TempiAddsPath = GetUserPath() + "\\LT_TempiAdd.ini";
            string addWizardPath = string.Format("{0}\\Add Wizard.exe", GetAppRootPath());

            // Each file reuses the same temporary ini and action files, so each wizard run has to
            // finish before the next file overwrites them.
            for (int i = 0; i < fileNames.Count; i++)
            {
                string s = fileNames[i];
                string catNumber = "2"; //word, adds {{{Filename}}}\ verb.

                FileInfo fInfo = new FileInfo(s);

                if ((fInfo.Attributes & FileAttributes.Directory) > 0)
                {
                    catNumber = "4"; //Directory, adds \"{{{FilePath}}}\" verb
                }
                else if (extList.Contains(fInfo.Extension.ToUpperInvariant()))
                {
                    catNumber = "6"; //Program, adds to path list, also \"2{Actioncore path}\"
                }
                else if (fInfo.Extension.ToUpperInvariant() == ".URL")
                {
                    catNumber = "5"; //URI, adds to path list, also URL
                }

                // The ini file prefills the add wizard: an empty word, the file name as the
                // description, the action file path, a group, and a prefix and suffix.
                List<string> fileList = new List<string>();
                fileList.Add("[Initial Values]");
                fileList.Add("Word=");
                fileList.Add(string.Format("Description={0}", fInfo.Name));
                fileList.Add(string.Format(string.Format("ActionPath={0}", ActionPath), new object[0]));
                fileList.Add("Group=Main ActiveWords Directory");
                fileList.Add("Prefix=\"Open - \"");
                fileList.Add("Suffix=\"\"");

                File.WriteAllLines(TempiAddsPath, fileList.ToArray());

                string actionContents = s;
                // Paths that do not start with a quote or a backslash are wrapped in quotes.
                // Example: C:\a b\c.txt → "C:\a b\c.txt", while a path starting with \\ is written
                // unchanged.
                if ((actionContents[0] != '"') && (actionContents[0] != '\\'))
                {
                    actionContents = "\"" + actionContents + "\"";
                }
                File.WriteAllText(ActionPath, actionContents);

                // The wizard's argument is "3_", the category number, "_", and the temporary ini
                // path. Example: a folder gives 3_4_ followed by that path.
                string commandSignal = string.Format("3_{0}_{1}", catNumber, TempiAddsPath);

                ProcessStartInfo startInfo = new ProcessStartInfo(addWizardPath, commandSignal);

                // The opcode "X" is neither "B:" nor "F:", so this progress text is shown whatever
                // the monitor settings are, as long as the icon is visible.
                this.ShowTextMonitor(string.Format("Adding Drag & Drop {0} of {1} files", i + 1, fileNames.Count), "X");
                Process p = Process.Start(startInfo);

                // Messages are handled while the wizard runs, so the icon is not frozen and
                // senders of messages to it do not hang.
                do
                {
                    Application.DoEvents();
                } while (!p.WaitForExit(50));
            }
            // The popup is closed only after every dropped file has been processed.
            this.CloseMonitor();
        }

        /// <summary>
        /// Starts the read with a retry count of 0.
        /// </summary>
        private void ReadInfoFromIni()
        {
            this.ReadInfoFromIniRetries(0);
        }
        /// <summary>
        /// Any exception, such as a missing or locked file, causes an immediate retry. retryNumber
        /// is incremented before each attempt, so there are at most ten attempts, and after the
        /// tenth failure the method gives up quietly. Lines are matched by prefix, e.g. "Char1=tab"
        /// adds '\t'. Any other Char value adds only its first character.
        /// </summary>
        private void ReadInfoFromIniRetries(int retryNumber)
        {

            retryNumber++;
            string iniPath = System.IO.Path.Combine(GetUserPath(), "AWMonitor.ini");
            try
            {
                string[] iniLines = File.ReadAllLines(iniPath);
                DelimiterChars.Clear();

                foreach (string s in iniLines)
                {
                    if (s.StartsWith("Char"))
                    {
                        string[] parsedString = s.Split('=');
                        if (parsedString.Length > 0 && String.IsNullOrEmpty(parsedString[1]) == false)
                        {
                            switch (parsedString[1])
                            {
                                case "space":
                                    DelimiterChars.Add(' ');
                                    break;
                                case "tab":
                                    DelimiterChars.Add('\t');
                                    break;
                                case "enter":
                                    DelimiterChars.Add('\n');
                                    break;
                                default:
                                    DelimiterChars.Add(parsedString[1][0]);
                                    break;

                            }
                        }
                    }
                    if (s.StartsWith("AutomaticCompletion"))
                    {
                        string[] listCompleter = s.Split('=');
                        if (listCompleter.Length > 0 && String.IsNullOrEmpty(listCompleter[1]) == false && listCompleter[1] != "0")
                        {
                            ActionPadAutoComplete = true;
                        } else
                        {
                            ActionPadAutoComplete = false;
                        }
                    }
                    if (s.StartsWith("Fx key to act"))
                    {
                        string[] parsedString = s.Split('=');

                        if (Int32.TryParse(parsedString[1], out int keyNumber))
                        {
                            // The F keys have consecutive Keys values. Example: "Fx key to act=3"
                            // → Keys.F1 + 2 = F3. A value that does not parse leaves the key
                            // unchanged.
                            ActiveWordsTriggerKey = Keys.F1 + (keyNumber - 1);
                        }
                    }
                    if (s.StartsWith("Use Space For Words"))
                    {
                        string[] parsedString = s.Split('=');
                        // Only the exact value "1" turns the option on; any other value turns it
                        // off.
                        if (parsedString.Length > 0 && String.IsNullOrEmpty(parsedString[1]) == false && parsedString[1] == "1")
                        {
                            UseSpaceForWords = true;
                        } else
                        {
                            UseSpaceForWords = false;
                        }
                    }
                    if (s.StartsWith("IgnoreSubstitutions"))
                    {
                        string[] parsedString = s.Split('=');
                        if (parsedString.Length > 0 && String.IsNullOrEmpty(parsedString[1]) == false && parsedString[1] == "1")
                        {
                            IgnoreTextSubstitutions = true;
                        } else
                        {
                            IgnoreTextSubstitutions = false;
                        }
                    }
                }
                
            }
            catch (Exception)
            {
                if (retryNumber < 10)
                {
                    this.ReadInfoFromIniRetries(retryNumber);
                }
            }
        }
        #endregion

        #region Action Pad method

        /// <summary>
        /// Visible starts false, so with no subscriber, or with none setting it, the answer is 0.
        /// </summary>
        private int IsActionPadOpen()
        {
            IsActionPadOpenEventArgs args = new IsActionPadOpenEventArgs { Visible = false };
            if (m_IsActionPadOpen != null) // allows for no subscribers, will just eat the event
            {
                this.m_IsActionPadOpen(this, args);
            }
            if (!args.Visible) { return 0; } else { return 1; }
        }

#endregion


        /// <summary>
        /// Runs once, about 100 ms after construction, since it stops itself on the first tick; it
        /// then repaints and re-lays out the icon and sets repaintTimerUsed.
        /// </summary>
        private void repaintTimer_Tick(object sender, EventArgs e)
        {
            repaintTimer.Stop();
            repaintTimerUsed = true;
            this.Invalidate();
            this.ResetUI();
        }


        /// <summary>
        /// Marks that the cursor has hovered long enough over the icon
        /// </summary>
        private void hoverTimer_Tick(object sender, EventArgs e)
        {
            hoverTimerTicked = true;
            hoverTimer.Stop();
        }

        public bool repaintTimerUsed = false;
        /// <summary>
        /// Written on the UI thread by the hover timer and by the enter, leave and trigger paths;
        /// read by the stylus-thread callbacks.
        /// </summary>
        private bool hoverTimerTicked = false;

        #region Monitor fly-out
        /// <summary>
        /// The last text passed to ShowTextMonitor. GetTextMonitorLocation measures it, so
        /// WM_MOVING repositions the popup for the text it is showing.
        /// </summary>
        string latestText = string.Empty;
        /// <summary>
        /// Created on first use by ShowTextMonitor and set back to null by CloseMonitor, so the
        /// next popup picks up the current font settings.
        /// </summary>
        TextMonitor monitorPopup = null;

        /// <summary>
        /// Closes the popup 10 s after the last WM_COPYDATA and stops, so the timer only runs again
        /// after the next message.
        /// </summary>
        private void monitorTextTimer_Tick(object sender, EventArgs e)
        {
            this.CloseMonitor();
            monitorTextTimer.Stop();
        }

        /// <summary>
        /// An empty "B:" right after "F:", or the reverse, is swallowed, with only lastOperation
        /// updated. Example: F:"" then B:"" → the B: returns early. After that, "B:" shows unless
        /// MonitorTextEntry is Never, "F:" shows only with ShowItemDescription, and any other
        /// opcode always shows, all only while the icon is visible. Empty text closes the popup.
        /// </summary>
        public void ShowTextMonitor(string typedText, string operation)
        {
            if (typedText.StartsWith("Skipping unknown AWSL Command")) return; // do not show monitor

            // skip successive null B: or F:
            if (operation == "B:" && string.IsNullOrEmpty(typedText) && this.lastOperation == "F:")
            {
                this.lastOperation = operation;
                return;
            }
            if (operation == "F:" && string.IsNullOrEmpty(typedText) && this.lastOperation == "B:")
            {
                this.lastOperation = operation;
                return;
            }


            latestText = typedText;
            if (((Settings.MonitorTextEntry != MonitorTextEntry.Never) && (operation == "B:")) ||
                ((Settings.ShowItemDescription) && (operation == "F:")) ||
                ((operation != "B:" && operation != "F:")))
            {
                if (this.Visible)
                {
                    if (string.IsNullOrEmpty(typedText))
                    {
                        this.CloseMonitor();
                    }
                    else
                    {
                        if (monitorPopup == null)
                        {
                            monitorPopup = new TextMonitor(Settings.FontName, Settings.FontSize,
                                Settings.FontColor, (Settings.FontBold != 0), (Settings.FontItalic != 0), (Settings.FontUnderline != 0),
                                (Settings.FontStrikeout != 0), (Settings.ShowFieldBorder != 0),
                                Settings.UndockedIconOpacity, Settings.MonitorBackColor);
                            monitorPopup.Show(this);
                            // Using the icon as the insert-after window places the popup
                            // immediately after it in z-order. The zero position and size are
                            // ignored because of SWP_NOSIZE and SWP_NOMOVE.
                            Win32.SetWindowPos(monitorPopup.Handle, this.Handle, 0, 0, 0, 0,
                                Win32.SWP_NOSIZE | Win32.SWP_NOMOVE); // make sure that the little window doesn't go behind our huge smart target
                        }
                        monitorPopup.DesktopLocation = this.GetTextMonitorLocation();
                        monitorPopup.ShowText(typedText);
                    }
                }
            }
            // Recorded even when nothing was shown, so the empty B:/F: pairing above sees every
            // opcode.
            this.lastOperation = operation;
        }

        private string lastOperation = string.Empty;

        /// <summary>
        /// The popup is sized from latestText plus 10 pixels each way. It is centred vertically on
        /// the icon, e.g. icon top 500 and height 42 with text height 30 → y = 506. Docked Top puts
        /// it below, Bottom above with a 3-pixel gap, Right to the left with a 12-pixel gap, and
        /// all other edges to the right with a 2-pixel gap.
        /// </summary>
        private Point GetTextMonitorLocation()
        {
            Size textSize = this.GetTextSize(latestText);
            textSize.Height += 10;
            textSize.Width += 10;

            Rectangle rect = this.DesktopBounds; // allow resize during display.
            int y, x;
            Point p;
            Rectangle r;
            y = (this.Bounds.Height > textSize.Height) ?
                rect.Top + (rect.Height - textSize.Height) / 2 :
                rect.Top - (textSize.Height - rect.Height) / 2;
            x = 2;

            switch (_CurrentDockLocation)
            {
                case StiDockLocation.Top:
                    p = new Point(rect.Left + (rect.Width / 2) - (textSize.Width / 2) - x, rect.Bottom);
                    break;
                case StiDockLocation.Bottom:
                    p = new Point(rect.Left + (rect.Width / 2) - (textSize.Width / 2) - x, rect.Top - textSize.Height - 3);
                    break;
                case StiDockLocation.Right:
                    p = new Point(rect.Left - textSize.Width - 10 - 2, y);
                    break;
                default:
                    p = new Point(rect.Right + 2, y);
                    break;
            }

            // find screen where this belongs
            bool onAnyMonitor = false;
            r = new Rectangle(p, textSize);
            // onAnyMonitor becomes true as soon as one screen's bounds fully contain the popup
            // rectangle.
            foreach (Screen eachScreen in Screen.AllScreens)
            {
                Rectangle workingArea = eachScreen.Bounds;
                if (workingArea.Contains(r))
                {
                    onAnyMonitor = true;
                    break;
                }
            }
            // If no single screen's full bounds contain the popup, it is nudged against the
            // working area of the screen under the icon. Off the top moves it below the icon, off
            // the bottom above it, off the left to the icon's right side less 10, and off the
            // right to the icon's left. More than one correction can apply.
            if (!onAnyMonitor)
            {
                Screen myScreen = Screen.FromPoint(this.DesktopLocation);
                // messages are off the top edge of the screen
                if (r.Top < myScreen.WorkingArea.Top)
                {
                    p.Y = rect.Bottom;
                }
                // messages are off the bottom edge of the screen
                if (r.Bottom > myScreen.WorkingArea.Bottom)
                {
                    Rectangle r1 = this.Bounds;
                    p.Y = r1.Top - textSize.Height + 12;
                }
                // messages are off the left edge of the screen
                if (r.Left < myScreen.WorkingArea.Left)
                {
                    p.X = rect.Right - 10;
                }

                // messages are off the right edge of the screen
                if (r.Right > myScreen.WorkingArea.Right)
                {
                    p.X = this.Bounds.Left - textSize.Width - 12;
                }
            }
            return p;
        }

        private void CloseMonitor()
        {
            if (monitorPopup != null)
            {
                monitorPopup.Close();
                monitorPopup = null;
            }
        }

        /// <summary>
        /// The text is measured with a font built from the current settings on a Graphics for this
        /// window. Convert.ToInt32 rounds halves to even, e.g. 120.5 → 120 and 121.5 → 122.
        /// </summary>
        private Size GetTextSize(string text)
        {
            Graphics g = Graphics.FromHwnd(this.Handle);
            FontStyle fs = FontStyle.Regular;
            if (Settings.FontBold != 0) fs = fs | FontStyle.Bold;
            if (Settings.FontItalic != 0) fs = fs | FontStyle.Italic;
            if (Settings.FontUnderline != 0) fs = fs | FontStyle.Underline;
            if (Settings.FontStrikeout != 0) fs = fs | FontStyle.Strikeout;
            Font f = new Font(Settings.FontName, Settings.FontSize, fs);
            SizeF sizeF = g.MeasureString(text, f);
            g.Dispose();
            f.Dispose();
            return new Size(Convert.ToInt32(sizeF.Width), Convert.ToInt32(sizeF.Height));
        }

        /// <summary>
        /// Hiding the icon also closes the text popup; this handler runs alongside the
        /// OnVisibleChanged override.
        /// </summary>
        private void StylusTriggeredIcon_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                this.CloseMonitor();
            }
        }



        /// <summary>
        /// Called by COM to show the action pad.
        /// </summary>
        private void ShowActionPad()
        {
            this.CloseMonitor();
            this.showingActionPad = true;
            if (Settings.ShowIcon == 0) this.Visible = true;
            if (this.m_ShowActionPad != null)
            {
                this.m_ShowActionPad(this, new EventArgs());
            }
        }

        /// <summary>
        /// Triggers the event for signalling action pad to hide
        /// </summary>
        public void HideActionPad()
        {
            if (this.m_HideActionPad != null)
            {
                this.m_HideActionPad(this, new EventArgs());
            }
        }

        /// <summary>
        /// Action pad is hiding event
        /// </summary>
        public void ActionPadHiding()
        {
            this.showingActionPad = false;
            if (Settings.ShowIcon == 0) this.Visible = false;
        }

        /// <summary>
        /// Modifies opacity to always opaque
        /// </summary>
        public void MakeOpaque()
        {
            // Sets the flag before re-rendering, so SetOpacity uses 255 at once; MakeTransparent
            // reverses this.
            this._showOpaque = true;
            this.SetOpacity(Settings.UndockedIconOpacity);
        }

        /// <summary>
        /// Modifies opacity to according to the settings and current state
        /// </summary>
        public void MakeTransparent()
        {
            this._showOpaque = false;
            this.SetOpacity(Settings.UndockedIconOpacity);
        }
        #endregion

        /// <summary>
        /// Assigned in InitializeComponent and set as the form's ContextMenuStrip, so right clicks
        /// open it.
        /// </summary>
        private ContextMenuStrip rightClickMenu = null;

        System.ComponentModel.IContainer components;
        System.Windows.Forms.Timer repaintTimer;
        ToolTip toolTip1;
        System.Windows.Forms.Timer hoverTimer;
        System.Windows.Forms.Timer monitorTextTimer;
        private System.Windows.Forms.ToolStripMenuItem viewActivewordsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findActiveWordsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addnewActiveWordsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem productivityToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aWMonitorBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideAWMonitorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showAWMonitorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dockOnTopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dockOnBottomToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator awMonitorSeparator1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoHideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activeWordsIconToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wordBaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertApplicationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem myWordBasesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem getFullActiveWordsTrialToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem buyActiveWordsLicenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enterUnlockingKeyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator freemiumSeparatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setupWizardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopSetupWizardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tutorialsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopTutorialToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutActiveWordsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitActiveWordsToolStripMenuItem;

        /// <summary>
        /// Visibility and state come from bits in the flags the subscriber returns. Example: 0x800
        /// shows Find, and 0x40000000 then disables it. 0x80000 chooses Insert Application over
        /// Backup and Insert, and chooses the setup-wizard pair over the tutorial pair, with 0x4000
        /// deciding start versus stop. So 0x80000|0x4000 shows Insert Application and Setup Wizard
        /// only.
        /// </summary>
        private void rightClickMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_GetMenuFlags == null)
            {
                e.Cancel = true;
                return;
            }

            GetMenuFlagsEventArgs ev = new GetMenuFlagsEventArgs();
            m_GetMenuFlags(this, ev);
            int menuFlags = ev.MenuFlags;

            findActiveWordsToolStripMenuItem.Visible = (menuFlags & 0x800) > 0;
            findActiveWordsToolStripMenuItem.Enabled = (menuFlags & 0x40000000) == 0;

            addnewActiveWordsToolStripMenuItem.Visible = (menuFlags & 0x20000000) > 0;
            addnewActiveWordsToolStripMenuItem.Enabled = (menuFlags & 0x10000000) == 0;

            productivityToolStripMenuItem.Visible = (menuFlags & 0x8000000) > 0;
            productivityToolStripMenuItem.Enabled = (menuFlags & 0x4000000) == 0;

            // AW Monitor
            aWMonitorBarToolStripMenuItem.Visible = false;
            // The monitor submenu appears with 0x2000000. 0x1000000 switches Show to Hide and
            // reveals the dock items, checked by 0x800000 and 0x400000. Auto Hide is then enabled
            // only with 0x2000 and without 0x100000, and checked with 0x200000. Without 0x1000000,
            // Auto Hide keeps the state from the previous opening.
            if ((menuFlags & 0x2000000) > 0)
            {
                aWMonitorBarToolStripMenuItem.Visible = true;
                showAWMonitorToolStripMenuItem.Visible = (menuFlags & 0x1000000) == 0;
                hideAWMonitorToolStripMenuItem.Visible = (menuFlags & 0x1000000) > 0;

                dockOnBottomToolStripMenuItem.Visible = false;
                dockOnTopToolStripMenuItem.Visible = false;
                autoHideToolStripMenuItem.Visible = true;
                if ((menuFlags & 0x1000000) > 0)
                {
                    dockOnBottomToolStripMenuItem.Visible = true;
                    dockOnTopToolStripMenuItem.Visible = true;
                    dockOnTopToolStripMenuItem.Checked = (menuFlags & 0x800000) > 0;
                    dockOnBottomToolStripMenuItem.Checked = (menuFlags & 0x400000) > 0;
                    autoHideToolStripMenuItem.Enabled = false;
                    if ((menuFlags & 0x2000) > 0)
                    {
                        autoHideToolStripMenuItem.Enabled = (menuFlags & 0x100000) == 0;
                        autoHideToolStripMenuItem.Checked = (menuFlags & 0x200000) > 0;
                    }
                }
            }

            insertApplicationToolStripMenuItem.Visible = (menuFlags & 0x80000) > 0;
            backupToolStripMenuItem.Visible = (menuFlags & 0x80000) == 0;
            insertToolStripMenuItem.Visible = (menuFlags & 0x80000) == 0;

            myWordBasesToolStripMenuItem.Visible = (menuFlags & 0x40000) > 0;
            myWordBasesToolStripMenuItem.Enabled = (menuFlags & 0x1000) == 0;

            getFullActiveWordsTrialToolStripMenuItem.Visible = false;
            buyActiveWordsLicenseToolStripMenuItem.Visible = false;
            enterUnlockingKeyToolStripMenuItem.Visible = false;
            freemiumSeparatorToolStripMenuItem.Visible = false;
            // The trial item needs both 0x20000 and 0x8000, while either 0x20000 or 0x10000 shows
            // the license items and their separator.
            if ((menuFlags & 0x20000) > 0 && (menuFlags & 0x8000) > 0)
            {
                getFullActiveWordsTrialToolStripMenuItem.Visible = true;
            }
            if ((menuFlags & 0x20000) > 0 || (menuFlags & 0x10000) > 0)
            {
                buyActiveWordsLicenseToolStripMenuItem.Visible = true;
                enterUnlockingKeyToolStripMenuItem.Visible = true;
                freemiumSeparatorToolStripMenuItem.Visible = true;
            }

            setupWizardToolStripMenuItem.Visible = (menuFlags & 0x80000) > 0 && (menuFlags & 0x4000) > 0;
            stopSetupWizardToolStripMenuItem.Visible = (menuFlags & 0x80000) > 0 && (menuFlags & 0x4000) == 0;
            tutorialsToolStripMenuItem.Visible = (menuFlags & 0x80000) == 0 && (menuFlags & 0x4000) > 0;
            stopTutorialToolStripMenuItem.Visible = (menuFlags & 0x80000) == 0 && (menuFlags & 0x4000) == 0;
        }

        /// <summary>
        /// Fires only for top-level items. Items without a Tag, such as separators and submenu
        /// parents, are ignored. Example: the Options item's Tag "46" → CmdId 46.
        /// </summary>
        private void rightClickMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag != null)
            {
                int id = Convert.ToInt32(e.ClickedItem.Tag);
                RunMenuCommandEventArgs args = new RunMenuCommandEventArgs { CmdId = id };
                if (m_RunMenuCommand != null) // allows for no subscribers, will just eat the event
                {
                    this.m_RunMenuCommand(this, args);
                }
            }
        }

        /// <summary>
        /// Click handler for the submenu items, whose clicks do not reach the strip's ItemClicked.
        /// Items sharing a Tag send the same command, e.g. both Insert items send 49.
        /// </summary>
        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripDropDownItem menuItem = (ToolStripDropDownItem)sender;
            if (menuItem.Tag != null)
            {
                int id = Convert.ToInt32(menuItem.Tag);
                RunMenuCommandEventArgs args = new RunMenuCommandEventArgs { CmdId = id };
                if (m_RunMenuCommand != null) // allows for no subscribers, will just eat the event
                {
                    this.m_RunMenuCommand(this, args);
                }
            }
        }


        /// <summary>
        /// Returns the ActiveWords top folder in the User directory location.
        /// </summary>
        /// <returns></returns>
        public static string GetUserPath()
        {
            // The result is a fixed subfolder of the current user's roaming application-data
            // folder; the ini file and the drag-and-drop temporary files live there.
            string strUsrPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            strUsrPath = System.IO.Path.Combine(strUsrPath, "ActiveWords");
            return strUsrPath;
        }

        /// <summary>
        /// Return ActiveWords User path database location.
        /// </summary>
        /// <returns>Returned "databases are located in" - User path</returns>
        public static string GetDatabasePath()
        {
            return GetUserPath();
        }

        /// <summary>
        /// Get the location of the root ActiveWords location.
        /// </summary>
        /// <returns></returns>
        public static string GetAppRootPath()
        {
            // Looks for the monitor executable named in the code: first two folders above the
            // assembly, then the assembly's own folder, then one folder above. If none has it, the
            // assembly's own folder is returned. Example: an assembly in root\bin\Debug checks
            // root, then root\bin\Debug, then root\bin.
            FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
            if (File.Exists(System.IO.Path.Combine(fi.Directory.Parent.Parent.FullName, "AWMonitor.exe")))
            {
                return fi.Directory.Parent.Parent.FullName;
            }
            else if (File.Exists(System.IO.Path.Combine(fi.DirectoryName, "AWMonitor.exe")))
            {
                return fi.DirectoryName;
            }
            else if (File.Exists(System.IO.Path.Combine(fi.Directory.Parent.FullName, "AWMonitor.exe")))
            {
                return fi.Directory.Parent.FullName;
            }
            else
            {
                return fi.DirectoryName;
            }
        }
    }
}
