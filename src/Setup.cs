/*
 * Settings dialog for the serial port, the CSV export separator, the display language and a
 * free-text list of ID aliases. The constructor fills the port and separator lists and builds the
 * per-culture text packs. Only then does it fill the language list, because selecting an item
 * there re-labels the form from those packs. Update saves port, language and separator to the
 * application settings and rewrites IDAlias.txt from the alias box; Close saves nothing.
 * ReturnOnClose tells the code that showed the dialog which of the two buttons ended it.
 */
#region using

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.IO.Ports;
using System.ComponentModel;
using System.Resources;

#endregion

namespace USB_link
{
    /// <summary>
    /// Derived from the Form class. This special form class 
    /// is able to be used for all language versions. This one Setup class   
    /// has the ability to change language specific sprog dynamically.
    /// Easier maintenance of code and inheritance
    /// </summary>
    public class Setup : Form
    {

        /// <summary>
        /// Set to true by Update and to false by Close.
        /// </summary>
        public bool ReturnOnClose = false;
        /// <summary>
        /// Updated from the port combo's selected item; Update saves the combo's text rather than
        /// this field.
        /// </summary>
        public string Com = " ";
        /// <summary>
        /// Holds the last separator picked in the export combo, starting at the literal "[TAB]";
        /// Update saves it as CSVExportChar.
        /// </summary>
        public string Separator = "[TAB]";
        /// <summary>
        /// Maps the language names shown in LanguageSelect to their cultures; each culture's name
        /// is in turn the key into SprogMsgTabel.
        /// </summary>
        public System.Collections.Hashtable LangHash = new Hashtable();
        public Hashtable IDAliasTable = new Hashtable();
        /// <summary>
        /// Port names from SerialPort.GetPortNames at construction time; the list is not refreshed
        /// while the dialog is open.
        /// </summary>
        private String[] Ports;   //Comports found
        /// <summary>
        /// Set by the language handler, then overwritten from saved settings at the end of the
        /// constructor; Update saves it as Languag.
        /// </summary>
        public System.Globalization.CultureInfo Language; //Saves the selectedLanguage

        // Hastable containign the languagePack in all the different
        // languages
        private Hashtable SprogMsgTabel = new Hashtable();
        private USB_link.SprogPakke.SprogPakke SprogPakkeObj;  // Polaris Handling of Sprog Texts


        /// <summary>
        /// Creates a new instance of the Setup class, 
        /// does a search for available ports
        /// </summary>
        public Setup()
        {
            // The designer controls must exist before any of the lists below are filled.
            InitializeComponent();

            Ports = System.IO.Ports.SerialPort.GetPortNames();

            // Slot 0 is "Auto" and the ports follow, so with ports COM1 and COM3 the list is Auto,
            // COM1, COM3.
            String[] ConnectMode = new String[Ports.Length + 1];
            ConnectMode[0] = "Auto";
            // i runs from 1 to Ports.Length and reads Ports[i - 1], so an empty port list leaves
            // only "Auto".
            for (int i = 1; i < Ports.Length + 1; i++)
            {
                ConnectMode[i] = Ports[i - 1];
            }
            ComportSelect.DataSource = ConnectMode;
           
            // The label shows the saved port even when it is no longer among the ports found now.
            lblLastSelectedPortValue.Text =  Properties.Settings.Default.comPort;
            // Sets the combo text to the saved port, e.g. "Auto" or "COM3"; Update later saves
            // this text, whether it was typed or picked.
            ComportSelect.Text = Properties.Settings.Default.comPort;

            // The tab choice is kept as the literal text "[TAB]", not a tab character; the exports
            // read it as a tab.
            String[] seperator = new String[3];
            seperator[0]="[TAB]";
            seperator[1]=";";
            seperator[2]=",";
            SparationCharComboBox.DataSource = seperator;
            SparationCharComboBox.Text = Properties.Settings.Default.CSVExportChar;  


            // Remove the language tab from the Setup window
            tabControl1.TabPages.Remove(LanguageSetting);

            // Prepare Sprog handling and dynamic inter
            // national user interface fucntionality
            SprogPakkeObj = new USB_link.SprogPakke.SprogPakke();
            // Must run before the language list is filled. Setting SelectedIndex below fires
            // LanguageSelect_SelectedIndexChanged, which reads the packs this call builds.
            Create_International_Interface();

            #region International identifier Hash
            // Each culture here has a pack under its name in SprogMsgTabel, so get_language_table
            // finds a pack for every listed language.
            LangHash.Add("English", new System.Globalization.CultureInfo("en-GB"));
            LangHash.Add("Danish", new System.Globalization.CultureInfo("da-DK"));
            LangHash.Add("French", new System.Globalization.CultureInfo("fr-FR"));
            LangHash.Add("Spanish", new System.Globalization.CultureInfo("es-ES"));
            LangHash.Add("German", new System.Globalization.CultureInfo("de-DE"));
            LangHash.Add("Swedish", new System.Globalization.CultureInfo("sv-SE"));
            LangHash.Add("Polish", new System.Globalization.CultureInfo("pl-PL"));
            #endregion


            // Hashtable keys come back in hash order, not the order they were added, so the list
            // order can differ from the lines above. Count - 1 marks the item just added when its
            // culture equals the saved one.
            foreach (String s in LangHash.Keys)
            {
                LanguageSelect.Items.Add(s);
                // CultureInfo.Equals compares by culture, not by reference, so a saved da-DK
                // matches the Danish entry.
                if (LangHash[s].Equals(USB_link.Properties.Settings.Default.Languag))
                    LanguageSelect.SelectedIndex = LanguageSelect.Items.Count - 1;
            }

            // Replaces whatever the selection handler stored with the saved culture, which may be
            // one that is not in LangHash.
            Language = USB_link.Properties.Settings.Default.Languag;

           

            try
            {
                // One alias per line, read from the application's folder under %LOCALAPPDATA%; a
                // missing file or folder ends in the catch.
                string[] aliaslines = System.IO.File.ReadAllLines(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%\\Pelrarex") + "\\IDAlias.txt");
                this.IDAliasBox.Lines = aliaslines;
            }
            catch (Exception aliasEx)
            {
                // The error is logged to the desktop exception log rather than shown, so the
                // dialog opens with an empty alias box.
                Program.StandardExceptionMessageLog(aliasEx);
            }
        }


        /// <summary>
        /// This method is checking the file IDAlias.txt for existence - then 
        /// writes to it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click_1(object sender, EventArgs e)
        {
            // Set before anything else, so it is already true if saving the alias file later
            // throws.
            ReturnOnClose = true;

            Properties.Settings.Default.comPort = ComportSelect.Text;
            Properties.Settings.Default.Languag = Language;
            Properties.Settings.Default.CSVExportChar = Separator;
            // Writes the three settings values in one call; the alias file is not part of the
            // settings.
            Properties.Settings.Default.Save();

            if (this.IDAliasBox.Text != null)
            {
                // The rich text box separates lines with \n, so this yields the lines as typed; a
                // trailing newline adds one empty line to the file.
                string[] LinesInIDBox = this.IDAliasBox.Text.Split('\n');

                // Both branches end with an empty IDAlias.txt: File.Create truncates an existing
                // file, and the folder is created first when it is missing.
                if (System.IO.Directory.Exists(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%\\Pelrarex")) == true)
                {
                    System.IO.FileStream AliasDoc = System.IO.File.Create(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%\\Pelrarex") + "\\IDAlias.txt");
                    AliasDoc.Close();
                }
                else
                {
                    System.IO.Directory.CreateDirectory(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%\\Pelrarex"));
                    System.IO.FileStream AliasDoc = System.IO.File.Create(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%\\Pelrarex") + "\\IDAlias.txt");
                    AliasDoc.Close();
                }

                // Appends to the file just emptied, so it holds only the box's lines, each ending
                // in CRLF from WriteLine.
                StreamWriter sw = System.IO.File.AppendText(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%\\Pelrarex") + "\\IDAlias.txt");
                sw.Flush();

                for (int i = 0; i < LinesInIDBox.Length; i++)
                    sw.WriteLine(LinesInIDBox[i]);

                sw.Close();
            }

            Close();
        }

        /// <summary>
        /// Saves nothing. The designer gives this button DialogResult.Cancel, while Update carries
        /// OK.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            ReturnOnClose = false;
            Close();
        }

        /// <summary>
        /// This button sets the combobox for accessing ComPort through the 
        /// serial communication on an obsolete port.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComportSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            Com = (string)ComportSelect.SelectedItem;
        }

        private void ComportSelect_TextChanged(object sender, EventArgs e)
        {
            Com = (string)ComportSelect.SelectedItem;
        }

        private void folderBrowserDialog1_HelpRequest(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Runs both when the user picks a language and when the constructor sets SelectedIndex. It
        /// stores the culture and re-labels the form from that culture's pack.
        /// </summary>
        private void LanguageSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
           
            // LangHash values are CultureInfo objects, so the cast holds for every listed language
            // name.
            Language = (System.Globalization.CultureInfo)LangHash[(LanguageSelect.SelectedItem).ToString()];
            string langString = (string)LanguageSelect.SelectedItem;
            String[] lp = get_language_table(langString);
            changeInterfaceSprog(lp);
           
        }

        private void SparationCharComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is one of the three strings bound in the constructor, e.g. ";".
            Separator = (string)SparationCharComboBox.SelectedItem;
        }


        /// <summary>
        /// /// From Polaris
        /// Get the correct lanaguage table from the Hasht lable) 
        /// into a language pack  
        /// </summary>
        /// <param name="selLanguage">Language name, a key of LangHash</param>
        /// <returns>language text pack</returns>
        private string[] get_language_table(string selLanguage)
        {
            // The culture's name is the pack key, e.g. "Danish" gives da-DK and so the Danish
            // pack. A name not in LangHash gives null, and ToString then throws
            // NullReferenceException.
            string languagestr = LangHash[selLanguage].ToString();
            // Language is set here as well, to a new culture with the same name as the LangHash
            // entry.
            Language = new CultureInfo(languagestr);

            string[] retSproLangPakke = null;

            if (SprogMsgTabel.ContainsKey(languagestr))
            {

                retSproLangPakke = (string[])SprogMsgTabel[languagestr];

            }
            else
            {
                // If a language that has no language pack is selected,
                // English will be returned as standard. 
                retSproLangPakke = (string[])SprogMsgTabel["en-GB"];

            }

            return retSproLangPakke;
        }

        /// <summary>
        /// Expects at least 12 entries, indices 0 to 11, in the order
        /// Create_International_Interface writes them; a shorter pack throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void changeInterfaceSprog(string[] languagePack)
        {
            // Chained assignment: entry 0 goes to both the form title and tabPage1. The next line
            // then overwrites tabPage1 with entry 1, so only the title keeps entry 0.
            this.Text =
            tabPage1.Text = languagePack[0];
            tabPage1.Text = languagePack[1];  // Com select
            tabPage2.Text = languagePack[2];  // Chart
            LanguageSetting.Text = languagePack[3];
            ExportSettingsTab.Text = languagePack[4];

            label1.Text = languagePack[5]; // Com select
            label2.Text = languagePack[6]; // ID alias box
            label3.Text = languagePack[7]; // Export

          
            button1.Text = languagePack[8]; // Update
            button2.Text = languagePack[9]; // Close
            lblLastSelectedPortText.Text = languagePack[10]; // Last selected port
            // Entry 11 replaces the example text shown below the alias box.
            this.textBox1.Text = languagePack[11]; // Examples

        }



        /// <summary>
        /// Creates the language table/pack - HashTable of 12 sprog text lines. 
        /// Modified to fit Polaris
        /// </summary>
        /// <returns></returns>
        private void Create_International_Interface()
        {
            // Creates the language table/pack 
            // HashTable of 12 sprog text lines

            // English translation (English is standard)
            string[] eng_language_pakke ={"Settings", //0  Setup Text
                                                 "Communication",//1
                                                 "Graph",   // 2
                                                 "Language",  //3
                                                  "Export",   // 4
                                                 "Selected Port",    // 5                                                 
                                                 "ID Alias Box",       // 6
                                                 "Separation Char",   // 7
                                                 "Update",    // 8
                                                 "Close", 
                                                 "Last Selected Port",
                                                 "As an example: \r ID1 = Tank 1 \r\n ID2 = Tank 2",
                };





            // Keys are culture names matching the CultureInfo values in LangHash. Hashtable.Add
            // throws on a repeated key, so this method can run only once per instance.
            SprogMsgTabel.Add("en-GB", eng_language_pakke);

            // DK translation
            string[] da_language_pakke = { "Indstillinger", //0  tabPage1" Setup, tabPage1, tabPage2, LanguageSetting
                                                 "Kommunikation",//1
                                                 "Graf",   // 2
                                                 "Sprog",  //3
                                                  "Eksport",   // 4
                                                 "Valgte port ",    // 5                                                 
                                                 "ID Alias boks",       // 6
                                                 "Adskillelse char",   // 7
                                                 "Opdatering",    // 8
                                                 "Lukke", 
                                                 "Senest valgte port",
                                                 "e.g. ID1=Tank 1",  // 11
                        };

            SprogMsgTabel.Add("da-DK", da_language_pakke);

            // French
            string[] fr_language_pakke ={"Paramètres",   //0  tabPage1" Setup, tabPage1, tabPage2 
                                                 "Communication",//1
                                                 "graphique",   // 2
                                                 "Langue",  //3
                                                  "Exporter",   // 4
                                                 "port sélectionné",    // 5                                                 
                                                 "zone Alias ID",       // 6
                                                 "Séparation char",   // 7
                                                 "Mise à jour",    // 8
                                                 "fermer", 
                                                 "Dernier port sélectionné",
                                                 "e.g. ID1=Tank 1",  // 11
                                         };

            SprogMsgTabel.Add("fr-FR", fr_language_pakke);


            // Spanish
            string[] es_language_pakke ={"Configuración",   // tabPage1" Setup, tabPage1, tabPage2  
                                                 "Comunicación",//1
                                                 "Gráfico",   // 2
                                                 "Idioma",  //3
                                                  "Exportar",   // 4
                                                 "Puerto seleccionado",    // 5                                                 
                                                 "cuadro Alias ID",       // 6
                                                 "char Separación",   // 7
                                                 "actualizar",    // 8
                                                 "cierre", 
                                                 "Puerto seleccionado por última vez",
                                                 "e.g. ID1=Tank 1",  // 11
                                         };

            SprogMsgTabel.Add("es-ES", es_language_pakke);


            // German
            string[] de_language_pakke ={"Einstellungen",  // tabPage1" Setup, tabPage1, tabPage2  
                                                 "Kommunikation",//1
                                                 "Plan",   // 2
                                                 "Sprache",  //3
                                                  "Export",   // 4
                                                 "ausgewählt Port",    // 5                                                 
                                                 "Feld Alias-ID",       // 6
                                                 "Trennung char",   // 7
                                                 "Update",    // 8
                                                 "close", 
                                                 "Zuletzt gewählter Port",
                                                 "e.g. ID1=Tank 1",  // 11
                                         };

            SprogMsgTabel.Add("de-DE", de_language_pakke);


            // Swedish  - svensk
            string[] sv_language_pakke ={"Inställningar",  // tabPage1" Setup, tabPage1, tabPage2
                                                 "meddelande",//1
                                                 "An",   // 2
                                                 "Språk",  //3
                                                  "Export",   // 4
                                                 "vald port",    // 5                                                 
                                                 "Alias box-ID",       // 6
                                                 "Separation char",   // 7
                                                 "Update",    // 8
                                                 "stäng", 
                                                 "Senast vald port",
                                                 "e.g. ID1=Tank 1",  // 11
                        };

            SprogMsgTabel.Add("sv-SE", sv_language_pakke);

           

            // Polish
            string[] pl_language_pakke ={"Ustawienia",   // tabPage1" Setup, tabPage1, tabPage2 
                                                 "komunikacja",//1
                                                 "Wykres",   // 2
                                                 "język",  //3
                                                  "Export",   // 4
                                                 "wybrany port",    // 5                                                 
                                                 "polu Alias ID",       // 6
                                                 "Separation char",   // 7
                                                 "Update",    // 8
                                                 "blisko", 
                                                 "Ostatni wybrany port",
                                                 "e.g. ID1=Tank 1",  // 11
                       };

            SprogMsgTabel.Add("pl-PL", pl_language_pakke);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this guard skips it and only
            // base.Dispose runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Setup));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lblLastSelectedPortValue = new System.Windows.Forms.Label();
            this.lblLastSelectedPortText = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ComportSelect = new System.Windows.Forms.ComboBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.IDAliasBox = new System.Windows.Forms.RichTextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.LanguageSetting = new System.Windows.Forms.TabPage();
            this.LanguageSelect = new System.Windows.Forms.ComboBox();
            this.ExportSettingsTab = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.SparationCharComboBox = new System.Windows.Forms.ComboBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.LanguageSetting.SuspendLayout();
            this.ExportSettingsTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.LanguageSetting);
            this.tabControl1.Controls.Add(this.ExportSettingsTab);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lblLastSelectedPortValue);
            this.tabPage1.Controls.Add(this.lblLastSelectedPortText);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.ComportSelect);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lblLastSelectedPortValue
            // 
            resources.ApplyResources(this.lblLastSelectedPortValue, "lblLastSelectedPortValue");
            this.lblLastSelectedPortValue.Name = "lblLastSelectedPortValue";
            // 
            // lblLastSelectedPortText
            // 
            resources.ApplyResources(this.lblLastSelectedPortText, "lblLastSelectedPortText");
            this.lblLastSelectedPortText.Name = "lblLastSelectedPortText";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ComportSelect
            // 
            this.ComportSelect.FormattingEnabled = true;
            this.ComportSelect.Items.AddRange(new object[] {
            resources.GetString("ComportSelect.Items"),
            resources.GetString("ComportSelect.Items1")});
            resources.ApplyResources(this.ComportSelect, "ComportSelect");
            this.ComportSelect.Name = "ComportSelect";
            this.ComportSelect.SelectedIndexChanged += new System.EventHandler(this.ComportSelect_SelectedIndexChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.IDAliasBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // IDAliasBox
            // 
            this.IDAliasBox.AcceptsTab = true;
            resources.ApplyResources(this.IDAliasBox, "IDAliasBox");
            this.IDAliasBox.Name = "IDAliasBox";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // LanguageSetting
            // 
            this.LanguageSetting.Controls.Add(this.LanguageSelect);
            resources.ApplyResources(this.LanguageSetting, "LanguageSetting");
            this.LanguageSetting.Name = "LanguageSetting";
            this.LanguageSetting.UseVisualStyleBackColor = true;
            // 
            // LanguageSelect
            // 
            this.LanguageSelect.FormattingEnabled = true;
            resources.ApplyResources(this.LanguageSelect, "LanguageSelect");
            this.LanguageSelect.Name = "LanguageSelect";
            this.LanguageSelect.Tag = "";
            this.LanguageSelect.SelectedIndexChanged += new System.EventHandler(this.LanguageSelect_SelectedIndexChanged);
            // 
            // ExportSettingsTab
            // 
            this.ExportSettingsTab.Controls.Add(this.label3);
            this.ExportSettingsTab.Controls.Add(this.SparationCharComboBox);
            resources.ApplyResources(this.ExportSettingsTab, "ExportSettingsTab");
            this.ExportSettingsTab.Name = "ExportSettingsTab";
            this.ExportSettingsTab.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // SparationCharComboBox
            // 
            this.SparationCharComboBox.FormattingEnabled = true;
            this.SparationCharComboBox.Items.AddRange(new object[] {
            resources.GetString("SparationCharComboBox.Items"),
            resources.GetString("SparationCharComboBox.Items1")});
            resources.ApplyResources(this.SparationCharComboBox, "SparationCharComboBox");
            this.SparationCharComboBox.Name = "SparationCharComboBox";
            this.SparationCharComboBox.SelectedIndexChanged += new System.EventHandler(this.SparationCharComboBox_SelectedIndexChanged);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click_1);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.HelpRequest += new System.EventHandler(this.folderBrowserDialog1_HelpRequest);
            // 
            // Setup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Setup";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.LanguageSetting.ResumeLayout(false);
            this.ExportSettingsTab.ResumeLayout(false);
            this.ExportSettingsTab.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Label label1;
        private ComboBox ComportSelect;

        private TabPage tabPage2;
        private Button button2;
        private Button button1;
        private FolderBrowserDialog folderBrowserDialog1;
        private TabPage LanguageSetting;
        private ComboBox LanguageSelect;
        /// <summary>
        /// Holds the alias lines loaded from and saved to IDAlias.txt; AcceptsTab lets a tab be
        /// typed into it.
        /// </summary>
        private RichTextBox IDAliasBox;
        private Label label2;
        private TextBox textBox1;
        private TabPage ExportSettingsTab;
        private Label label3;
        /// <summary>
        /// Bound in the constructor to the three separator strings.
        /// </summary>
        private ComboBox SparationCharComboBox;
        /// <summary>
        /// Shows the saved comPort as it was when the dialog opened; selection changes do not
        /// refresh it.
        /// </summary>
        private Label lblLastSelectedPortValue;
        private Label lblLastSelectedPortText;
        private TableLayoutPanel tableLayoutPanel1;

    }
}
