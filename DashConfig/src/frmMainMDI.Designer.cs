namespace DashConfig
{
    partial class frmMainMDI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMainMDI));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.beginFileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.newFileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.saveFileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsFileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exitFileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.guiMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceMonitorMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceGetConfigMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceSendConfigMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceUpdateMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceGraphicsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceSetupMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceDetailMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceSimulatorMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceClockMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceModulesMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceFactoryMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configDashMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configDashMasterMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configDashTachMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configDashGenericMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configDashScreenEventMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configDashLogoMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configRPMGearMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configInputsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configGPSMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configCANBusMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configCalibracionMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configLambdaMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configGearMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configControlMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configLapsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configAlarmsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configEventsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configCategoryMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.acqMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.acqChannelsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.acqFilesMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moduleMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.moduleShiftLightMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.userMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeWindowMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tileVerticalWindowMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tileHorizontalWindowMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllWindowMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.arrangeIconsWindowMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutHelpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbNewConfig = new System.Windows.Forms.ToolStripButton();
            this.tsbOpenConfig = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveConfig = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbGetConfig = new System.Windows.Forms.ToolStripButton();
            this.tsbSendConfig = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbDashboard = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMonitor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHelp = new System.Windows.Forms.ToolStripButton();
            this.tsbUndo = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsStatusIcon = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsStatusText = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsSerial = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsModel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel6 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsFirmLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsFirmware = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsMemroyLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsMemory = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsUser = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel7 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsSesion = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tmrStatus = new System.Windows.Forms.Timer(this.components);
            this.tmrMessage = new System.Windows.Forms.Timer(this.components);
            this.tsBoardLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsBoard = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.guiMenu,
            this.deviceMenu,
            this.configMenu,
            this.acqMenu,
            this.editMenu,
            this.moduleMenu,
            this.userMenu,
            this.viewMenu,
            this.windowsMenu,
            this.settingsMenu,
            this.helpMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.MdiWindowListItem = this.windowsMenu;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
            this.menuStrip.Size = new System.Drawing.Size(1014, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "MenuStrip";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.beginFileMenu,
            this.newFileMenu,
            this.openFileMenu,
            this.toolStripSeparator3,
            this.saveFileMenu,
            this.saveAsFileMenu,
            this.toolStripSeparator4,
            this.exitFileMenu});
            this.fileMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(60, 20);
            this.fileMenu.Text = "&Archivo";
            // 
            // beginFileMenu
            // 
            this.beginFileMenu.Name = "beginFileMenu";
            this.beginFileMenu.Size = new System.Drawing.Size(156, 22);
            this.beginFileMenu.Text = "Inicio";
            this.beginFileMenu.Click += new System.EventHandler(this.beginFileMenu_Click);
            // 
            // newFileMenu
            // 
            this.newFileMenu.Image = ((System.Drawing.Image)(resources.GetObject("newFileMenu.Image")));
            this.newFileMenu.ImageTransparentColor = System.Drawing.Color.Black;
            this.newFileMenu.Name = "newFileMenu";
            this.newFileMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newFileMenu.Size = new System.Drawing.Size(156, 22);
            this.newFileMenu.Text = "&Nuevo";
            this.newFileMenu.Click += new System.EventHandler(this.NewConfig);
            // 
            // openFileMenu
            // 
            this.openFileMenu.Image = ((System.Drawing.Image)(resources.GetObject("openFileMenu.Image")));
            this.openFileMenu.ImageTransparentColor = System.Drawing.Color.Black;
            this.openFileMenu.Name = "openFileMenu";
            this.openFileMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openFileMenu.Size = new System.Drawing.Size(156, 22);
            this.openFileMenu.Text = "&Abrir";
            this.openFileMenu.Click += new System.EventHandler(this.OpenFile);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(153, 6);
            // 
            // saveFileMenu
            // 
            this.saveFileMenu.Image = ((System.Drawing.Image)(resources.GetObject("saveFileMenu.Image")));
            this.saveFileMenu.ImageTransparentColor = System.Drawing.Color.Black;
            this.saveFileMenu.Name = "saveFileMenu";
            this.saveFileMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveFileMenu.Size = new System.Drawing.Size(156, 22);
            this.saveFileMenu.Text = "&Guardar";
            this.saveFileMenu.Click += new System.EventHandler(this.SaveConfig);
            // 
            // saveAsFileMenu
            // 
            this.saveAsFileMenu.Name = "saveAsFileMenu";
            this.saveAsFileMenu.Size = new System.Drawing.Size(156, 22);
            this.saveAsFileMenu.Text = "Guardar &como";
            this.saveAsFileMenu.Click += new System.EventHandler(this.SaveConfig);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(153, 6);
            // 
            // exitFileMenu
            // 
            this.exitFileMenu.Name = "exitFileMenu";
            this.exitFileMenu.Size = new System.Drawing.Size(156, 22);
            this.exitFileMenu.Text = "&Salir";
            this.exitFileMenu.Click += new System.EventHandler(this.ExitToolsStripMenuItem_Click);
            // 
            // guiMenu
            // 
            this.guiMenu.Name = "guiMenu";
            this.guiMenu.Size = new System.Drawing.Size(45, 20);
            this.guiMenu.Text = "Dash";
            this.guiMenu.Click += new System.EventHandler(this.GuiConfiguration);
            // 
            // deviceMenu
            // 
            this.deviceMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deviceMonitorMenu,
            this.deviceGetConfigMenu,
            this.deviceSendConfigMenu,
            this.deviceUpdateMenu,
            this.deviceGraphicsMenu,
            this.deviceSetupMenu,
            this.deviceDetailMenu,
            this.deviceSimulatorMenu,
            this.deviceClockMenu,
            this.deviceModulesMenu,
            this.deviceFactoryMenu});
            this.deviceMenu.Name = "deviceMenu";
            this.deviceMenu.Size = new System.Drawing.Size(77, 20);
            this.deviceMenu.Text = "Dispositivo";
            // 
            // deviceMonitorMenu
            // 
            this.deviceMonitorMenu.Image = global::DashConfig.Properties.Resources.monitor;
            this.deviceMonitorMenu.Name = "deviceMonitorMenu";
            this.deviceMonitorMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceMonitorMenu.Text = "Monitor";
            this.deviceMonitorMenu.Click += new System.EventHandler(this.ShowMonitor);
            // 
            // deviceGetConfigMenu
            // 
            this.deviceGetConfigMenu.Image = global::DashConfig.Properties.Resources.@get;
            this.deviceGetConfigMenu.Name = "deviceGetConfigMenu";
            this.deviceGetConfigMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceGetConfigMenu.Text = "Obtener Configuración";
            this.deviceGetConfigMenu.Click += new System.EventHandler(this.DeviceGetConfig);
            // 
            // deviceSendConfigMenu
            // 
            this.deviceSendConfigMenu.Image = global::DashConfig.Properties.Resources.send;
            this.deviceSendConfigMenu.Name = "deviceSendConfigMenu";
            this.deviceSendConfigMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceSendConfigMenu.Text = "Enviar Configuración";
            this.deviceSendConfigMenu.Click += new System.EventHandler(this.DeviceSendConfig);
            // 
            // deviceUpdateMenu
            // 
            this.deviceUpdateMenu.Name = "deviceUpdateMenu";
            this.deviceUpdateMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceUpdateMenu.Text = "Actualizar Firmware";
            this.deviceUpdateMenu.Click += new System.EventHandler(this.DeviceSendFirmware);
            // 
            // deviceGraphicsMenu
            // 
            this.deviceGraphicsMenu.Name = "deviceGraphicsMenu";
            this.deviceGraphicsMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceGraphicsMenu.Text = "Actualizar Gráficos";
            this.deviceGraphicsMenu.Click += new System.EventHandler(this.DeviceSendGraphics);
            // 
            // deviceSetupMenu
            // 
            this.deviceSetupMenu.Name = "deviceSetupMenu";
            this.deviceSetupMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceSetupMenu.Text = "Ajustes";
            this.deviceSetupMenu.Click += new System.EventHandler(this.deviceSetupMenu_Click);
            // 
            // deviceDetailMenu
            // 
            this.deviceDetailMenu.Name = "deviceDetailMenu";
            this.deviceDetailMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceDetailMenu.Text = "Detalle";
            this.deviceDetailMenu.Click += new System.EventHandler(this.deviceDetailMenu_Click);
            // 
            // deviceSimulatorMenu
            // 
            this.deviceSimulatorMenu.Name = "deviceSimulatorMenu";
            this.deviceSimulatorMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceSimulatorMenu.Text = "Simulador";
            this.deviceSimulatorMenu.Click += new System.EventHandler(this.showSimulator);
            // 
            // deviceClockMenu
            // 
            this.deviceClockMenu.Name = "deviceClockMenu";
            this.deviceClockMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceClockMenu.Text = "Reloj";
            this.deviceClockMenu.Click += new System.EventHandler(this.deviceClockMenu_Click);
            // 
            // deviceModulesMenu
            // 
            this.deviceModulesMenu.Name = "deviceModulesMenu";
            this.deviceModulesMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceModulesMenu.Text = "Módulos";
            this.deviceModulesMenu.Click += new System.EventHandler(this.deviceModulesMenu_Click);
            // 
            // deviceFactoryMenu
            // 
            this.deviceFactoryMenu.Name = "deviceFactoryMenu";
            this.deviceFactoryMenu.Size = new System.Drawing.Size(196, 22);
            this.deviceFactoryMenu.Text = "Valores de Fábrica";
            this.deviceFactoryMenu.Click += new System.EventHandler(this.deviceFactoryMenu_Click);
            // 
            // configMenu
            // 
            this.configMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configDashMenu,
            this.configRPMGearMenu,
            this.configDashTachMenu,
            this.configInputsMenu,
            this.configGPSMenu,
            this.configCANBusMenu,
            this.configCalibracionMenu,
            this.configLambdaMenu,
            this.configGearMenu,
            this.configControlMenu,
            this.configLapsMenu,
            this.configAlarmsMenu,
            this.configEventsMenu,
            this.configCategoryMenu});
            this.configMenu.Name = "configMenu";
            this.configMenu.Size = new System.Drawing.Size(95, 20);
            this.configMenu.Text = "Configuración";
            // 
            // configDashMenu
            // 
            this.configDashMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configDashMasterMenu,
            this.configDashGenericMenu,
            this.configDashScreenEventMenu,
            this.configDashLogoMenu});
            this.configDashMenu.Name = "configDashMenu";
            this.configDashMenu.Size = new System.Drawing.Size(134, 22);
            this.configDashMenu.Text = "Dashboard";
            // 
            // configDashMasterMenu
            // 
            this.configDashMasterMenu.Name = "configDashMasterMenu";
            this.configDashMasterMenu.Size = new System.Drawing.Size(155, 22);
            this.configDashMasterMenu.Text = "Master";
            this.configDashMasterMenu.Click += new System.EventHandler(this.configDashMasterMenu_Click);
            // 
            // configDashTachMenu
            // 
            this.configDashTachMenu.Name = "configDashTachMenu";
            this.configDashTachMenu.Size = new System.Drawing.Size(155, 22);
            this.configDashTachMenu.Text = "Tacómetro";
            this.configDashTachMenu.Click += new System.EventHandler(this.configDashTachMenu_Click);
            // 
            // configDashGenericMenu
            // 
            this.configDashGenericMenu.Name = "configDashGenericMenu";
            this.configDashGenericMenu.Size = new System.Drawing.Size(155, 22);
            this.configDashGenericMenu.Text = "Genéricos";
            this.configDashGenericMenu.Click += new System.EventHandler(this.configDashGenericMenu_Click);
            // 
            // configDashScreenEventMenu
            // 
            this.configDashScreenEventMenu.Name = "configDashScreenEventMenu";
            this.configDashScreenEventMenu.Size = new System.Drawing.Size(155, 22);
            this.configDashScreenEventMenu.Text = "Evento Pantalla";
            this.configDashScreenEventMenu.Click += new System.EventHandler(this.configDashScreenEventMenu_Click);
            // 
            // configDashLogoMenu
            // 
            this.configDashLogoMenu.Name = "configDashLogoMenu";
            this.configDashLogoMenu.Size = new System.Drawing.Size(155, 22);
            this.configDashLogoMenu.Text = "Logo";
            this.configDashLogoMenu.Click += new System.EventHandler(this.configDashLogoMenu_Click);
            // 
            // configRPMGearMenu
            // 
            this.configRPMGearMenu.Name = "configRPMGearMenu";
            this.configRPMGearMenu.Size = new System.Drawing.Size(134, 22);
            this.configRPMGearMenu.Text = "RPM - Gear";
            this.configRPMGearMenu.Click += new System.EventHandler(this.configRPMGearMenu_Click);
            // 
            // configInputsMenu
            // 
            this.configInputsMenu.Name = "configInputsMenu";
            this.configInputsMenu.Size = new System.Drawing.Size(134, 22);
            this.configInputsMenu.Text = "Entradas";
            this.configInputsMenu.Click += new System.EventHandler(this.configInputsMenu_Click);
            // 
            // configGPSMenu
            // 
            this.configGPSMenu.Name = "configGPSMenu";
            this.configGPSMenu.Size = new System.Drawing.Size(134, 22);
            this.configGPSMenu.Text = "GPS";
            this.configGPSMenu.Click += new System.EventHandler(this.configGPSMenu_Click);
            // 
            // configCANBusMenu
            // 
            this.configCANBusMenu.Name = "configCANBusMenu";
            this.configCANBusMenu.Size = new System.Drawing.Size(134, 22);
            this.configCANBusMenu.Text = "CAN Bus";
            this.configCANBusMenu.Click += new System.EventHandler(this.configCANBusMenu_Click);
            // 
            // configCalibracionMenu
            // 
            this.configCalibracionMenu.Name = "configCalibracionMenu";
            this.configCalibracionMenu.Size = new System.Drawing.Size(134, 22);
            this.configCalibracionMenu.Text = "Calibración";
            this.configCalibracionMenu.Click += new System.EventHandler(this.configCalibracionMenu_Click);
            // 
            // configLambdaMenu
            // 
            this.configLambdaMenu.Name = "configLambdaMenu";
            this.configLambdaMenu.Size = new System.Drawing.Size(134, 22);
            this.configLambdaMenu.Text = "Lambda";
            this.configLambdaMenu.Click += new System.EventHandler(this.configLambdaMenu_Click);
            // 
            // configGearMenu
            // 
            this.configGearMenu.Image = global::DashConfig.Properties.Resources.gear;
            this.configGearMenu.Name = "configGearMenu";
            this.configGearMenu.Size = new System.Drawing.Size(134, 22);
            this.configGearMenu.Text = "Gear";
            this.configGearMenu.Visible = false;
            this.configGearMenu.Click += new System.EventHandler(this.ShowGearConfig);
            // 
            // configControlMenu
            // 
            this.configControlMenu.Name = "configControlMenu";
            this.configControlMenu.Size = new System.Drawing.Size(134, 22);
            this.configControlMenu.Text = "Control";
            this.configControlMenu.Visible = false;
            this.configControlMenu.Click += new System.EventHandler(this.configControlMenu_Click);
            // 
            // configLapsMenu
            // 
            this.configLapsMenu.Name = "configLapsMenu";
            this.configLapsMenu.Size = new System.Drawing.Size(134, 22);
            this.configLapsMenu.Text = "Vueltas";
            this.configLapsMenu.Click += new System.EventHandler(this.configLapsMenu_Click);
            // 
            // configAlarmsMenu
            // 
            this.configAlarmsMenu.Name = "configAlarmsMenu";
            this.configAlarmsMenu.Size = new System.Drawing.Size(134, 22);
            this.configAlarmsMenu.Text = "Alarmas";
            this.configAlarmsMenu.Click += new System.EventHandler(this.configAlarmsMenu_Click);
            // 
            // configEventsMenu
            // 
            this.configEventsMenu.Name = "configEventsMenu";
            this.configEventsMenu.Size = new System.Drawing.Size(134, 22);
            this.configEventsMenu.Text = "Eventos";
            this.configEventsMenu.Click += new System.EventHandler(this.configEventsMenu_Click);
            // 
            // configCategoryMenu
            // 
            this.configCategoryMenu.Name = "configCategoryMenu";
            this.configCategoryMenu.Size = new System.Drawing.Size(134, 22);
            this.configCategoryMenu.Text = "Categorías";
            this.configCategoryMenu.Click += new System.EventHandler(this.configCategoryMenu_Click);
            // 
            // acqMenu
            // 
            this.acqMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.acqChannelsMenu,
            this.acqFilesMenu});
            this.acqMenu.Name = "acqMenu";
            this.acqMenu.Size = new System.Drawing.Size(82, 20);
            this.acqMenu.Text = "Adquisición";
            // 
            // acqChannelsMenu
            // 
            this.acqChannelsMenu.Name = "acqChannelsMenu";
            this.acqChannelsMenu.Size = new System.Drawing.Size(120, 22);
            this.acqChannelsMenu.Text = "Canales";
            this.acqChannelsMenu.Click += new System.EventHandler(this.acqChannelsMenu_Click);
            // 
            // acqFilesMenu
            // 
            this.acqFilesMenu.Name = "acqFilesMenu";
            this.acqFilesMenu.Size = new System.Drawing.Size(120, 22);
            this.acqFilesMenu.Text = "Archivos";
            this.acqFilesMenu.Click += new System.EventHandler(this.acqFilesMenu_Click);
            // 
            // editMenu
            // 
            this.editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem,
            this.toolStripSeparator6,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator7,
            this.selectAllToolStripMenuItem});
            this.editMenu.Name = "editMenu";
            this.editMenu.Size = new System.Drawing.Size(49, 20);
            this.editMenu.Text = "&Editar";
            this.editMenu.Visible = false;
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("undoToolStripMenuItem.Image")));
            this.undoToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.undoToolStripMenuItem.Text = "&Deshacer";
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.tsbUndo_Click);
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("redoToolStripMenuItem.Image")));
            this.redoToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.redoToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.redoToolStripMenuItem.Text = "&Rehacer";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(201, 6);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cutToolStripMenuItem.Image")));
            this.cutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.cutToolStripMenuItem.Text = "Cor&tar";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.CutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
            this.copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.copyToolStripMenuItem.Text = "&Copiar";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.CopyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripMenuItem.Image")));
            this.pasteToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.pasteToolStripMenuItem.Text = "&Pegar";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.PasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(201, 6);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.selectAllToolStripMenuItem.Text = "Seleccionar &todo";
            // 
            // moduleMenu
            // 
            this.moduleMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moduleShiftLightMenu});
            this.moduleMenu.Name = "moduleMenu";
            this.moduleMenu.Size = new System.Drawing.Size(66, 20);
            this.moduleMenu.Text = "Módulos";
            // 
            // moduleShiftLightMenu
            // 
            this.moduleShiftLightMenu.Name = "moduleShiftLightMenu";
            this.moduleShiftLightMenu.Size = new System.Drawing.Size(130, 22);
            this.moduleShiftLightMenu.Text = "Shift-Light";
            this.moduleShiftLightMenu.Click += new System.EventHandler(this.moduleShiftLightMenu_Click);
            // 
            // userMenu
            // 
            this.userMenu.Name = "userMenu";
            this.userMenu.Size = new System.Drawing.Size(64, 20);
            this.userMenu.Text = "Usuarios";
            this.userMenu.Click += new System.EventHandler(this.userMenu_Click);
            // 
            // viewMenu
            // 
            this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBarToolStripMenuItem,
            this.statusBarToolStripMenuItem});
            this.viewMenu.Name = "viewMenu";
            this.viewMenu.Size = new System.Drawing.Size(35, 20);
            this.viewMenu.Text = "&Ver";
            this.viewMenu.Visible = false;
            // 
            // toolBarToolStripMenuItem
            // 
            this.toolBarToolStripMenuItem.Checked = true;
            this.toolBarToolStripMenuItem.CheckOnClick = true;
            this.toolBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolBarToolStripMenuItem.Name = "toolBarToolStripMenuItem";
            this.toolBarToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.toolBarToolStripMenuItem.Text = "&Barra de herramientas";
            this.toolBarToolStripMenuItem.Click += new System.EventHandler(this.ToolBarToolStripMenuItem_Click);
            // 
            // statusBarToolStripMenuItem
            // 
            this.statusBarToolStripMenuItem.Checked = true;
            this.statusBarToolStripMenuItem.CheckOnClick = true;
            this.statusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
            this.statusBarToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.statusBarToolStripMenuItem.Text = "&Barra de estado";
            this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.StatusBarToolStripMenuItem_Click);
            // 
            // windowsMenu
            // 
            this.windowsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cascadeWindowMenu,
            this.tileVerticalWindowMenu,
            this.tileHorizontalWindowMenu,
            this.closeAllWindowMenu,
            this.arrangeIconsWindowMenu});
            this.windowsMenu.Name = "windowsMenu";
            this.windowsMenu.Size = new System.Drawing.Size(66, 20);
            this.windowsMenu.Text = "&Ventanas";
            // 
            // cascadeWindowMenu
            // 
            this.cascadeWindowMenu.Name = "cascadeWindowMenu";
            this.cascadeWindowMenu.Size = new System.Drawing.Size(175, 22);
            this.cascadeWindowMenu.Text = "&Cascada";
            this.cascadeWindowMenu.Click += new System.EventHandler(this.CascadeToolStripMenuItem_Click);
            // 
            // tileVerticalWindowMenu
            // 
            this.tileVerticalWindowMenu.Name = "tileVerticalWindowMenu";
            this.tileVerticalWindowMenu.Size = new System.Drawing.Size(175, 22);
            this.tileVerticalWindowMenu.Text = "Mosaico &vertical";
            this.tileVerticalWindowMenu.Click += new System.EventHandler(this.TileVerticalToolStripMenuItem_Click);
            // 
            // tileHorizontalWindowMenu
            // 
            this.tileHorizontalWindowMenu.Name = "tileHorizontalWindowMenu";
            this.tileHorizontalWindowMenu.Size = new System.Drawing.Size(175, 22);
            this.tileHorizontalWindowMenu.Text = "Mosaico &horizontal";
            this.tileHorizontalWindowMenu.Click += new System.EventHandler(this.TileHorizontalToolStripMenuItem_Click);
            // 
            // closeAllWindowMenu
            // 
            this.closeAllWindowMenu.Name = "closeAllWindowMenu";
            this.closeAllWindowMenu.Size = new System.Drawing.Size(175, 22);
            this.closeAllWindowMenu.Text = "C&errar todo";
            this.closeAllWindowMenu.Click += new System.EventHandler(this.CloseAllToolStripMenuItem_Click);
            // 
            // arrangeIconsWindowMenu
            // 
            this.arrangeIconsWindowMenu.Name = "arrangeIconsWindowMenu";
            this.arrangeIconsWindowMenu.Size = new System.Drawing.Size(175, 22);
            this.arrangeIconsWindowMenu.Text = "&Organizar iconos";
            this.arrangeIconsWindowMenu.Click += new System.EventHandler(this.ArrangeIconsToolStripMenuItem_Click);
            // 
            // settingsMenu
            // 
            this.settingsMenu.Name = "settingsMenu";
            this.settingsMenu.Size = new System.Drawing.Size(57, 20);
            this.settingsMenu.Text = "Ajustes";
            this.settingsMenu.Click += new System.EventHandler(this.settingsMenu_Click);
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutHelpMenu});
            this.helpMenu.Name = "helpMenu";
            this.helpMenu.Size = new System.Drawing.Size(53, 20);
            this.helpMenu.Text = "Ay&uda";
            // 
            // aboutHelpMenu
            // 
            this.aboutHelpMenu.Name = "aboutHelpMenu";
            this.aboutHelpMenu.Size = new System.Drawing.Size(135, 22);
            this.aboutHelpMenu.Text = "&Acerca de...";
            this.aboutHelpMenu.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNewConfig,
            this.tsbOpenConfig,
            this.tsbSaveConfig,
            this.toolStripSeparator1,
            this.tsbGetConfig,
            this.tsbSendConfig,
            this.toolStripSeparator5,
            this.tsbDashboard,
            this.toolStripSeparator2,
            this.tsbMonitor,
            this.toolStripSeparator8,
            this.tsbHelp,
            this.tsbUndo});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1014, 27);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "ToolStrip";
            // 
            // tsbNewConfig
            // 
            this.tsbNewConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbNewConfig.Image = ((System.Drawing.Image)(resources.GetObject("tsbNewConfig.Image")));
            this.tsbNewConfig.ImageTransparentColor = System.Drawing.Color.Black;
            this.tsbNewConfig.Name = "tsbNewConfig";
            this.tsbNewConfig.Size = new System.Drawing.Size(24, 24);
            this.tsbNewConfig.Text = "Nuevo";
            this.tsbNewConfig.Click += new System.EventHandler(this.NewConfig);
            // 
            // tsbOpenConfig
            // 
            this.tsbOpenConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbOpenConfig.Image = ((System.Drawing.Image)(resources.GetObject("tsbOpenConfig.Image")));
            this.tsbOpenConfig.ImageTransparentColor = System.Drawing.Color.Black;
            this.tsbOpenConfig.Name = "tsbOpenConfig";
            this.tsbOpenConfig.Size = new System.Drawing.Size(24, 24);
            this.tsbOpenConfig.Text = "Abrir";
            this.tsbOpenConfig.Click += new System.EventHandler(this.OpenFile);
            // 
            // tsbSaveConfig
            // 
            this.tsbSaveConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSaveConfig.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveConfig.Image")));
            this.tsbSaveConfig.ImageTransparentColor = System.Drawing.Color.Black;
            this.tsbSaveConfig.Name = "tsbSaveConfig";
            this.tsbSaveConfig.Size = new System.Drawing.Size(24, 24);
            this.tsbSaveConfig.Text = "Guardar";
            this.tsbSaveConfig.Click += new System.EventHandler(this.SaveConfig);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbGetConfig
            // 
            this.tsbGetConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbGetConfig.Image = global::DashConfig.Properties.Resources.@get;
            this.tsbGetConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGetConfig.Name = "tsbGetConfig";
            this.tsbGetConfig.Size = new System.Drawing.Size(24, 24);
            this.tsbGetConfig.Text = "Obtener Configuracion";
            this.tsbGetConfig.Click += new System.EventHandler(this.DeviceGetConfig);
            // 
            // tsbSendConfig
            // 
            this.tsbSendConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSendConfig.Image = global::DashConfig.Properties.Resources.send;
            this.tsbSendConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSendConfig.Name = "tsbSendConfig";
            this.tsbSendConfig.Size = new System.Drawing.Size(24, 24);
            this.tsbSendConfig.Text = "Enviar Configuracion";
            this.tsbSendConfig.Click += new System.EventHandler(this.DeviceSendConfig);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbDashboard
            // 
            this.tsbDashboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDashboard.Image = global::DashConfig.Properties.Resources.dashboard;
            this.tsbDashboard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDashboard.Name = "tsbDashboard";
            this.tsbDashboard.Size = new System.Drawing.Size(24, 24);
            this.tsbDashboard.Text = "Dashboard";
            this.tsbDashboard.Click += new System.EventHandler(this.GuiConfiguration);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbMonitor
            // 
            this.tsbMonitor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMonitor.Image = global::DashConfig.Properties.Resources.monitor;
            this.tsbMonitor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMonitor.Name = "tsbMonitor";
            this.tsbMonitor.Size = new System.Drawing.Size(24, 24);
            this.tsbMonitor.Text = "Monitor";
            this.tsbMonitor.Click += new System.EventHandler(this.ShowMonitor);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbHelp
            // 
            this.tsbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsbHelp.Image")));
            this.tsbHelp.ImageTransparentColor = System.Drawing.Color.Black;
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Size = new System.Drawing.Size(24, 24);
            this.tsbHelp.Text = "Ayuda";
            this.tsbHelp.Visible = false;
            // 
            // tsbUndo
            // 
            this.tsbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbUndo.Image = ((System.Drawing.Image)(resources.GetObject("tsbUndo.Image")));
            this.tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUndo.Name = "tsbUndo";
            this.tsbUndo.Size = new System.Drawing.Size(24, 24);
            this.tsbUndo.Text = "Deshacer";
            this.tsbUndo.Visible = false;
            this.tsbUndo.Click += new System.EventHandler(this.tsbUndo_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatusIcon,
            this.tsStatusText,
            this.toolStripStatusLabel2,
            this.tsSerial,
            this.toolStripStatusLabel4,
            this.tsModel,
            this.toolStripStatusLabel6,
            this.tsMode,
            this.tsFirmLabel,
            this.tsFirmware,
            this.tsBoardLabel,
            this.tsBoard,
            this.tsMemroyLabel,
            this.tsMemory,
            this.toolStripStatusLabel5,
            this.tsUser,
            this.toolStripStatusLabel1,
            this.tsProgress,
            this.toolStripStatusLabel7,
            this.tsMessage,
            this.toolStripStatusLabel3,
            this.tsSesion});
            this.statusStrip.Location = new System.Drawing.Point(0, 450);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusStrip.Size = new System.Drawing.Size(1014, 30);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "StatusStrip";
            // 
            // tsStatusIcon
            // 
            this.tsStatusIcon.AutoSize = false;
            this.tsStatusIcon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsStatusIcon.Image = global::DashConfig.Properties.Resources.disconnected;
            this.tsStatusIcon.Name = "tsStatusIcon";
            this.tsStatusIcon.Size = new System.Drawing.Size(25, 25);
            // 
            // tsStatusText
            // 
            this.tsStatusText.AutoSize = false;
            this.tsStatusText.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsStatusText.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.tsStatusText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsStatusText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tsStatusText.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.tsStatusText.Name = "tsStatusText";
            this.tsStatusText.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.tsStatusText.Size = new System.Drawing.Size(94, 25);
            this.tsStatusText.Text = "Desconectado";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel2.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.toolStripStatusLabel2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.toolStripStatusLabel2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(48, 25);
            this.toolStripStatusLabel2.Text = " Serial:";
            this.toolStripStatusLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsSerial
            // 
            this.tsSerial.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsSerial.Name = "tsSerial";
            this.tsSerial.Size = new System.Drawing.Size(0, 25);
            this.tsSerial.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel4.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.toolStripStatusLabel4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            this.toolStripStatusLabel4.Size = new System.Drawing.Size(56, 25);
            this.toolStripStatusLabel4.Text = "Modelo:";
            // 
            // tsModel
            // 
            this.tsModel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsModel.Name = "tsModel";
            this.tsModel.Size = new System.Drawing.Size(0, 25);
            // 
            // toolStripStatusLabel6
            // 
            this.toolStripStatusLabel6.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel6.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.toolStripStatusLabel6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel6.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.toolStripStatusLabel6.Name = "toolStripStatusLabel6";
            this.toolStripStatusLabel6.Size = new System.Drawing.Size(46, 25);
            this.toolStripStatusLabel6.Text = "Modo:";
            // 
            // tsMode
            // 
            this.tsMode.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsMode.Name = "tsMode";
            this.tsMode.Size = new System.Drawing.Size(0, 25);
            this.tsMode.TextChanged += new System.EventHandler(this.tsMode_TextChanged);
            // 
            // tsFirmLabel
            // 
            this.tsFirmLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsFirmLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.tsFirmLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsFirmLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tsFirmLabel.Name = "tsFirmLabel";
            this.tsFirmLabel.Size = new System.Drawing.Size(67, 25);
            this.tsFirmLabel.Text = "Firmware:";
            this.tsFirmLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsFirmware
            // 
            this.tsFirmware.Name = "tsFirmware";
            this.tsFirmware.Size = new System.Drawing.Size(0, 25);
            this.tsFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsMemroyLabel
            // 
            this.tsMemroyLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsMemroyLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.tsMemroyLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsMemroyLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tsMemroyLabel.Name = "tsMemroyLabel";
            this.tsMemroyLabel.Size = new System.Drawing.Size(125, 25);
            this.tsMemroyLabel.Text = "Memoria Disponible:";
            this.tsMemroyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsMemory
            // 
            this.tsMemory.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsMemory.Name = "tsMemory";
            this.tsMemory.Size = new System.Drawing.Size(0, 25);
            // 
            // toolStripStatusLabel5
            // 
            this.toolStripStatusLabel5.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel5.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.toolStripStatusLabel5.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
            this.toolStripStatusLabel5.Size = new System.Drawing.Size(56, 25);
            this.toolStripStatusLabel5.Text = "Usuario:";
            // 
            // tsUser
            // 
            this.tsUser.Name = "tsUser";
            this.tsUser.Size = new System.Drawing.Size(0, 25);
            this.tsUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel1.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(4, 25);
            // 
            // tsProgress
            // 
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(100, 24);
            this.tsProgress.Step = 1;
            this.tsProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // toolStripStatusLabel7
            // 
            this.toolStripStatusLabel7.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel7.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.toolStripStatusLabel7.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.toolStripStatusLabel7.Name = "toolStripStatusLabel7";
            this.toolStripStatusLabel7.Size = new System.Drawing.Size(63, 25);
            this.toolStripStatusLabel7.Text = " Mensaje:";
            this.toolStripStatusLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsMessage
            // 
            this.tsMessage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsMessage.Name = "tsMessage";
            this.tsMessage.Size = new System.Drawing.Size(0, 25);
            this.tsMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel3.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.toolStripStatusLabel3.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(148, 25);
            this.toolStripStatusLabel3.Spring = true;
            this.toolStripStatusLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsSesion
            // 
            this.tsSesion.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsSesion.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.tsSesion.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tsSesion.Name = "tsSesion";
            this.tsSesion.Size = new System.Drawing.Size(84, 25);
            this.tsSesion.Text = "Iniciar Sesión";
            this.tsSesion.Click += new System.EventHandler(this.tsSesion_Click);
            // 
            // tmrStatus
            // 
            this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
            // 
            // tmrMessage
            // 
            this.tmrMessage.Tick += new System.EventHandler(this.tmrMessage_Tick);
            // 
            // tsBoardLabel
            // 
            this.tsBoardLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsBoardLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.tsBoardLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBoardLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsBoardLabel.Name = "tsBoardLabel";
            this.tsBoardLabel.Size = new System.Drawing.Size(47, 25);
            this.tsBoardLabel.Text = "Board:";
            this.tsBoardLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsBoard
            // 
            this.tsBoard.Name = "tsBoard";
            this.tsBoard.Size = new System.Drawing.Size(0, 25);
            this.tsBoard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmMainMDI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1014, 480);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "frmMainMDI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DashConfig";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMainMDI_FormClosing);
            this.Load += new System.EventHandler(this.frmMainMDI_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMainMDI_KeyDown);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusText;
        private System.Windows.Forms.ToolStripMenuItem aboutHelpMenu;
        private System.Windows.Forms.ToolStripMenuItem tileHorizontalWindowMenu;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem newFileMenu;
        private System.Windows.Forms.ToolStripMenuItem openFileMenu;
        private System.Windows.Forms.ToolStripMenuItem saveFileMenu;
        private System.Windows.Forms.ToolStripMenuItem saveAsFileMenu;
        private System.Windows.Forms.ToolStripMenuItem exitFileMenu;
        private System.Windows.Forms.ToolStripMenuItem editMenu;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewMenu;
        private System.Windows.Forms.ToolStripMenuItem toolBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem windowsMenu;
        private System.Windows.Forms.ToolStripMenuItem cascadeWindowMenu;
        private System.Windows.Forms.ToolStripMenuItem tileVerticalWindowMenu;
        private System.Windows.Forms.ToolStripMenuItem closeAllWindowMenu;
        private System.Windows.Forms.ToolStripMenuItem arrangeIconsWindowMenu;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolStripButton tsbNewConfig;
        private System.Windows.Forms.ToolStripButton tsbOpenConfig;
        private System.Windows.Forms.ToolStripButton tsbSaveConfig;
        private System.Windows.Forms.ToolStripButton tsbHelp;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripStatusLabel tsMessage;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusIcon;
        private System.Windows.Forms.Timer tmrStatus;
        private System.Windows.Forms.ToolStripMenuItem configMenu;
        private System.Windows.Forms.ToolStripMenuItem configDashMenu;
        private System.Windows.Forms.ToolStripMenuItem configDashMasterMenu;
        private System.Windows.Forms.ToolStripMenuItem configDashTachMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbGetConfig;
        private System.Windows.Forms.ToolStripButton tsbSendConfig;
        private System.Windows.Forms.ToolStripMenuItem configInputsMenu;
        private System.Windows.Forms.ToolStripMenuItem configCalibracionMenu;
        private System.Windows.Forms.ToolStripMenuItem configDashGenericMenu;
        private System.Windows.Forms.ToolStripMenuItem configGPSMenu;
        private System.Windows.Forms.ToolStripMenuItem configCANBusMenu;
        private System.Windows.Forms.ToolStripMenuItem configDashScreenEventMenu;
        private System.Windows.Forms.ToolStripMenuItem configDashLogoMenu;
        private System.Windows.Forms.ToolStripStatusLabel tsSerial;
        private System.Windows.Forms.ToolStripStatusLabel tsFirmware;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel tsFirmLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripMenuItem deviceMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceMonitorMenu;
        private System.Windows.Forms.ToolStripMenuItem configLambdaMenu;
        private System.Windows.Forms.ToolStripMenuItem guiMenu;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        private System.Windows.Forms.ToolStripStatusLabel tsModel;
        private System.Windows.Forms.Timer tmrMessage;
        private System.Windows.Forms.ToolStripMenuItem deviceUpdateMenu;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar tsProgress;
        private System.Windows.Forms.ToolStripMenuItem deviceGetConfigMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceSendConfigMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceGraphicsMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceSetupMenu;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel5;
        private System.Windows.Forms.ToolStripStatusLabel tsUser;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tsbDashboard;
        private System.Windows.Forms.ToolStripButton tsbMonitor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem configGearMenu;
        private System.Windows.Forms.ToolStripMenuItem configControlMenu;
        private System.Windows.Forms.ToolStripMenuItem configLapsMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceDetailMenu;
        private System.Windows.Forms.ToolStripMenuItem configAlarmsMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceSimulatorMenu;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel6;
        private System.Windows.Forms.ToolStripStatusLabel tsMode;
        private System.Windows.Forms.ToolStripMenuItem configEventsMenu;
        private System.Windows.Forms.ToolStripMenuItem moduleMenu;
        private System.Windows.Forms.ToolStripMenuItem moduleShiftLightMenu;
        private System.Windows.Forms.ToolStripMenuItem configCategoryMenu;
        private System.Windows.Forms.ToolStripMenuItem beginFileMenu;
        private System.Windows.Forms.ToolStripButton tsbUndo;
        private System.Windows.Forms.ToolStripMenuItem configRPMGearMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceFactoryMenu;
        private System.Windows.Forms.ToolStripMenuItem acqMenu;
        private System.Windows.Forms.ToolStripMenuItem acqChannelsMenu;
        private System.Windows.Forms.ToolStripMenuItem acqFilesMenu;
        private System.Windows.Forms.ToolStripMenuItem userMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceModulesMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceClockMenu;
        private System.Windows.Forms.ToolStripStatusLabel tsMemroyLabel;
        private System.Windows.Forms.ToolStripStatusLabel tsMemory;
        private System.Windows.Forms.ToolStripMenuItem settingsMenu;
        private System.Windows.Forms.ToolStripStatusLabel tsSesion;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel7;
        private System.Windows.Forms.ToolStripStatusLabel tsBoardLabel;
        private System.Windows.Forms.ToolStripStatusLabel tsBoard;
    }
}
