namespace Doc2Pdf
{
    partial class frmMain
    {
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
            this.edtWordFile = new System.Windows.Forms.TextBox();
            this.btnWordFile = new System.Windows.Forms.Button();
            this.lblWordFile = new System.Windows.Forms.Label();
            this.boxPodpis = new System.Windows.Forms.CheckBox();
            this.grpPodpis = new System.Windows.Forms.GroupBox();
            this.lblHeslo = new System.Windows.Forms.Label();
            this.edtHeslo = new System.Windows.Forms.TextBox();
            this.lblCertifikat = new System.Windows.Forms.Label();
            this.btnCertifikat = new System.Windows.Forms.Button();
            this.edtCertifikat = new System.Windows.Forms.TextBox();
            this.grpConvert = new System.Windows.Forms.GroupBox();
            this.boxUseOO = new System.Windows.Forms.RadioButton();
            this.boxUsePrinter = new System.Windows.Forms.RadioButton();
            this.boxUseWord = new System.Windows.Forms.RadioButton();
            this.boxTiskarna = new System.Windows.Forms.ComboBox();
            this.lblTiskarna = new System.Windows.Forms.Label();
            this.lblPdfFile = new System.Windows.Forms.Label();
            this.btnPdfFile = new System.Windows.Forms.Button();
            this.edtPdfFile = new System.Windows.Forms.TextBox();
            this.btnUlozit = new System.Windows.Forms.Button();
            this.btnStorno = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.grpPodpis.SuspendLayout();
            this.grpConvert.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // edtWordFile
            // 
            this.edtWordFile.Location = new System.Drawing.Point(12, 29);
            this.edtWordFile.Name = "edtWordFile";
            this.edtWordFile.Size = new System.Drawing.Size(425, 20);
            this.edtWordFile.TabIndex = 0;
            // 
            // btnWordFile
            // 
            this.btnWordFile.Location = new System.Drawing.Point(439, 27);
            this.btnWordFile.Name = "btnWordFile";
            this.btnWordFile.Size = new System.Drawing.Size(25, 23);
            this.btnWordFile.TabIndex = 1;
            this.btnWordFile.Text = "...";
            this.btnWordFile.UseVisualStyleBackColor = true;
            this.btnWordFile.Click += new System.EventHandler(this.btnWordFile_Click);
            // 
            // lblWordFile
            // 
            this.lblWordFile.AutoSize = true;
            this.lblWordFile.Location = new System.Drawing.Point(9, 13);
            this.lblWordFile.Name = "lblWordFile";
            this.lblWordFile.Size = new System.Drawing.Size(83, 13);
            this.lblWordFile.TabIndex = 2;
            this.lblWordFile.Text = "Zdrojový soubor";
            // 
            // boxPodpis
            // 
            this.boxPodpis.AutoSize = true;
            this.boxPodpis.Location = new System.Drawing.Point(15, 224);
            this.boxPodpis.Name = "boxPodpis";
            this.boxPodpis.Size = new System.Drawing.Size(95, 17);
            this.boxPodpis.TabIndex = 19;
            this.boxPodpis.Text = "Podepsat PDF";
            this.boxPodpis.UseVisualStyleBackColor = true;
            // 
            // grpPodpis
            // 
            this.grpPodpis.Controls.Add(this.lblHeslo);
            this.grpPodpis.Controls.Add(this.edtHeslo);
            this.grpPodpis.Controls.Add(this.lblCertifikat);
            this.grpPodpis.Controls.Add(this.btnCertifikat);
            this.grpPodpis.Controls.Add(this.edtCertifikat);
            this.grpPodpis.Location = new System.Drawing.Point(12, 240);
            this.grpPodpis.Name = "grpPodpis";
            this.grpPodpis.Size = new System.Drawing.Size(465, 122);
            this.grpPodpis.TabIndex = 20;
            this.grpPodpis.TabStop = false;
            // 
            // lblHeslo
            // 
            this.lblHeslo.AutoSize = true;
            this.lblHeslo.Location = new System.Drawing.Point(12, 64);
            this.lblHeslo.Name = "lblHeslo";
            this.lblHeslo.Size = new System.Drawing.Size(92, 13);
            this.lblHeslo.TabIndex = 21;
            this.lblHeslo.Text = "Heslo k certifikátu";
            // 
            // edtHeslo
            // 
            this.edtHeslo.Location = new System.Drawing.Point(15, 80);
            this.edtHeslo.Name = "edtHeslo";
            this.edtHeslo.Size = new System.Drawing.Size(410, 20);
            this.edtHeslo.TabIndex = 20;
            // 
            // lblCertifikat
            // 
            this.lblCertifikat.AutoSize = true;
            this.lblCertifikat.Location = new System.Drawing.Point(12, 22);
            this.lblCertifikat.Name = "lblCertifikat";
            this.lblCertifikat.Size = new System.Drawing.Size(100, 13);
            this.lblCertifikat.TabIndex = 19;
            this.lblCertifikat.Text = "Certifikát pro podpis";
            // 
            // btnCertifikat
            // 
            this.btnCertifikat.Location = new System.Drawing.Point(427, 36);
            this.btnCertifikat.Name = "btnCertifikat";
            this.btnCertifikat.Size = new System.Drawing.Size(25, 23);
            this.btnCertifikat.TabIndex = 18;
            this.btnCertifikat.Text = "...";
            this.btnCertifikat.UseVisualStyleBackColor = true;
            this.btnCertifikat.Click += new System.EventHandler(this.btnCertifikat_Click);
            // 
            // edtCertifikat
            // 
            this.edtCertifikat.Location = new System.Drawing.Point(15, 38);
            this.edtCertifikat.Name = "edtCertifikat";
            this.edtCertifikat.Size = new System.Drawing.Size(410, 20);
            this.edtCertifikat.TabIndex = 17;
            this.edtCertifikat.TextChanged += new System.EventHandler(this.edtCertifikat_TextChanged);
            // 
            // grpConvert
            // 
            this.grpConvert.Controls.Add(this.boxUseOO);
            this.grpConvert.Controls.Add(this.boxUsePrinter);
            this.grpConvert.Controls.Add(this.boxUseWord);
            this.grpConvert.Controls.Add(this.boxTiskarna);
            this.grpConvert.Controls.Add(this.lblTiskarna);
            this.grpConvert.Controls.Add(this.lblPdfFile);
            this.grpConvert.Controls.Add(this.btnPdfFile);
            this.grpConvert.Controls.Add(this.edtPdfFile);
            this.grpConvert.Location = new System.Drawing.Point(12, 56);
            this.grpConvert.Name = "grpConvert";
            this.grpConvert.Size = new System.Drawing.Size(465, 152);
            this.grpConvert.TabIndex = 21;
            this.grpConvert.TabStop = false;
            // 
            // boxUseOO
            // 
            this.boxUseOO.AutoSize = true;
            this.boxUseOO.Location = new System.Drawing.Point(234, 23);
            this.boxUseOO.Name = "boxUseOO";
            this.boxUseOO.Size = new System.Drawing.Size(79, 17);
            this.boxUseOO.TabIndex = 28;
            this.boxUseOO.Text = "OpenOffice";
            this.boxUseOO.UseVisualStyleBackColor = true;
            this.boxUseOO.CheckedChanged += new System.EventHandler(this.boxUseWord_CheckedChanged);
            // 
            // boxUsePrinter
            // 
            this.boxUsePrinter.AutoSize = true;
            this.boxUsePrinter.Location = new System.Drawing.Point(112, 23);
            this.boxUsePrinter.Name = "boxUsePrinter";
            this.boxUsePrinter.Size = new System.Drawing.Size(104, 17);
            this.boxUsePrinter.TabIndex = 27;
            this.boxUsePrinter.Text = "Virtuální tiskárna";
            this.boxUsePrinter.UseVisualStyleBackColor = true;
            this.boxUsePrinter.CheckedChanged += new System.EventHandler(this.boxUseWord_CheckedChanged);
            // 
            // boxUseWord
            // 
            this.boxUseWord.AutoSize = true;
            this.boxUseWord.Checked = true;
            this.boxUseWord.Location = new System.Drawing.Point(15, 23);
            this.boxUseWord.Name = "boxUseWord";
            this.boxUseWord.Size = new System.Drawing.Size(78, 17);
            this.boxUseWord.TabIndex = 26;
            this.boxUseWord.TabStop = true;
            this.boxUseWord.Text = "Word 2007";
            this.boxUseWord.UseVisualStyleBackColor = true;
            this.boxUseWord.CheckedChanged += new System.EventHandler(this.boxUseWord_CheckedChanged);
            // 
            // boxTiskarna
            // 
            this.boxTiskarna.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.boxTiskarna.FormattingEnabled = true;
            this.boxTiskarna.Location = new System.Drawing.Point(15, 117);
            this.boxTiskarna.Name = "boxTiskarna";
            this.boxTiskarna.Size = new System.Drawing.Size(177, 21);
            this.boxTiskarna.TabIndex = 25;
            // 
            // lblTiskarna
            // 
            this.lblTiskarna.AutoSize = true;
            this.lblTiskarna.Location = new System.Drawing.Point(12, 101);
            this.lblTiskarna.Name = "lblTiskarna";
            this.lblTiskarna.Size = new System.Drawing.Size(48, 13);
            this.lblTiskarna.TabIndex = 23;
            this.lblTiskarna.Text = "Tiskárna";
            // 
            // lblPdfFile
            // 
            this.lblPdfFile.AutoSize = true;
            this.lblPdfFile.Location = new System.Drawing.Point(12, 57);
            this.lblPdfFile.Name = "lblPdfFile";
            this.lblPdfFile.Size = new System.Drawing.Size(65, 13);
            this.lblPdfFile.TabIndex = 21;
            this.lblPdfFile.Text = "Soubor PDF";
            // 
            // btnPdfFile
            // 
            this.btnPdfFile.Location = new System.Drawing.Point(427, 71);
            this.btnPdfFile.Name = "btnPdfFile";
            this.btnPdfFile.Size = new System.Drawing.Size(25, 23);
            this.btnPdfFile.TabIndex = 20;
            this.btnPdfFile.Text = "...";
            this.btnPdfFile.UseVisualStyleBackColor = true;
            this.btnPdfFile.Click += new System.EventHandler(this.btnPdfFile_Click);
            // 
            // edtPdfFile
            // 
            this.edtPdfFile.Location = new System.Drawing.Point(15, 73);
            this.edtPdfFile.Name = "edtPdfFile";
            this.edtPdfFile.Size = new System.Drawing.Size(410, 20);
            this.edtPdfFile.TabIndex = 19;
            // 
            // btnUlozit
            // 
            this.btnUlozit.Location = new System.Drawing.Point(323, 381);
            this.btnUlozit.Name = "btnUlozit";
            this.btnUlozit.Size = new System.Drawing.Size(73, 23);
            this.btnUlozit.TabIndex = 25;
            this.btnUlozit.Text = "Uložit";
            this.btnUlozit.UseVisualStyleBackColor = true;
            this.btnUlozit.Click += new System.EventHandler(this.btnUlozit_Click);
            // 
            // btnStorno
            // 
            this.btnStorno.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnStorno.Location = new System.Drawing.Point(402, 381);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(75, 23);
            this.btnStorno.TabIndex = 26;
            this.btnStorno.Text = "Storno";
            this.btnStorno.UseVisualStyleBackColor = true;
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnStorno;
            this.ClientSize = new System.Drawing.Size(489, 416);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.btnUlozit);
            this.Controls.Add(this.grpConvert);
            this.Controls.Add(this.grpPodpis);
            this.Controls.Add(this.boxPodpis);
            this.Controls.Add(this.lblWordFile);
            this.Controls.Add(this.btnWordFile);
            this.Controls.Add(this.edtWordFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Text = "Ulož do PDF";
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.grpPodpis.ResumeLayout(false);
            this.grpPodpis.PerformLayout();
            this.grpConvert.ResumeLayout(false);
            this.grpConvert.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox edtWordFile;
        private System.Windows.Forms.Button btnWordFile;
        private System.Windows.Forms.Label lblWordFile;
        private System.Windows.Forms.CheckBox boxPodpis;
        private System.Windows.Forms.GroupBox grpPodpis;
        private System.Windows.Forms.Label lblHeslo;
        private System.Windows.Forms.TextBox edtHeslo;
        private System.Windows.Forms.Label lblCertifikat;
        private System.Windows.Forms.Button btnCertifikat;
        private System.Windows.Forms.TextBox edtCertifikat;
        private System.Windows.Forms.GroupBox grpConvert;
        private System.Windows.Forms.RadioButton boxUsePrinter;
        private System.Windows.Forms.RadioButton boxUseWord;
        private System.Windows.Forms.ComboBox boxTiskarna;
        private System.Windows.Forms.Label lblTiskarna;
        private System.Windows.Forms.Label lblPdfFile;
        private System.Windows.Forms.Button btnPdfFile;
        private System.Windows.Forms.TextBox edtPdfFile;
        private System.Windows.Forms.Button btnUlozit;
        private System.Windows.Forms.Button btnStorno;
        private System.Windows.Forms.RadioButton boxUseOO;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
