namespace ReadCard
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.outMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.logPrint = new System.Windows.Forms.TextBox();
            this.clearPrint = new System.Windows.Forms.Button();
            this.read = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cardNo = new System.Windows.Forms.TextBox();
            this.gender = new System.Windows.Forms.TextBox();
            this.cardType = new System.Windows.Forms.TextBox();
            this.idCardNo = new System.Windows.Forms.TextBox();
            this.name = new System.Windows.Forms.TextBox();
            this.citizenCardNo = new System.Windows.Forms.TextBox();
            this.citizenCardNoL = new System.Windows.Forms.Label();
            this.cardNoL = new System.Windows.Forms.Label();
            this.nameL = new System.Windows.Forms.Label();
            this.genderL = new System.Windows.Forms.Label();
            this.idCardNoL = new System.Windows.Forms.Label();
            this.cardTypeL = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.outMenu});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(70, 26);
            // 
            // outMenu
            // 
            this.outMenu.Name = "outMenu";
            this.outMenu.Size = new System.Drawing.Size(69, 22);
            this.outMenu.Text = "退出";
            this.outMenu.Click += new System.EventHandler(this.OutMenu_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon1_MouseClick);
            // 
            // logPrint
            // 
            this.logPrint.Location = new System.Drawing.Point(8, 181);
            this.logPrint.Multiline = true;
            this.logPrint.Name = "logPrint";
            this.logPrint.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.logPrint.Size = new System.Drawing.Size(268, 210);
            this.logPrint.TabIndex = 15;
            this.logPrint.WordWrap = false;
            // 
            // clearPrint
            // 
            this.clearPrint.Location = new System.Drawing.Point(41, 152);
            this.clearPrint.Name = "clearPrint";
            this.clearPrint.Size = new System.Drawing.Size(75, 23);
            this.clearPrint.TabIndex = 14;
            this.clearPrint.Text = "清空日志";
            this.clearPrint.UseVisualStyleBackColor = true;
            this.clearPrint.Click += new System.EventHandler(this.clear_print_Click);
            // 
            // read
            // 
            this.read.Location = new System.Drawing.Point(172, 152);
            this.read.Name = "read";
            this.read.Size = new System.Drawing.Size(77, 23);
            this.read.TabIndex = 13;
            this.read.Text = "读卡";
            this.read.UseVisualStyleBackColor = true;
            this.read.Click += new System.EventHandler(this.read_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cardNo);
            this.groupBox1.Controls.Add(this.gender);
            this.groupBox1.Controls.Add(this.cardType);
            this.groupBox1.Controls.Add(this.idCardNo);
            this.groupBox1.Controls.Add(this.name);
            this.groupBox1.Controls.Add(this.citizenCardNo);
            this.groupBox1.Controls.Add(this.citizenCardNoL);
            this.groupBox1.Controls.Add(this.cardNoL);
            this.groupBox1.Controls.Add(this.nameL);
            this.groupBox1.Controls.Add(this.genderL);
            this.groupBox1.Controls.Add(this.idCardNoL);
            this.groupBox1.Controls.Add(this.cardTypeL);
            this.groupBox1.Location = new System.Drawing.Point(12, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(260, 138);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "卡信息";
            // 
            // cardNo
            // 
            this.cardNo.Location = new System.Drawing.Point(49, 77);
            this.cardNo.Name = "cardNo";
            this.cardNo.ReadOnly = true;
            this.cardNo.Size = new System.Drawing.Size(65, 21);
            this.cardNo.TabIndex = 11;
            // 
            // gender
            // 
            this.gender.Location = new System.Drawing.Point(174, 105);
            this.gender.Name = "gender";
            this.gender.ReadOnly = true;
            this.gender.Size = new System.Drawing.Size(69, 21);
            this.gender.TabIndex = 10;
            // 
            // cardType
            // 
            this.cardType.Location = new System.Drawing.Point(174, 77);
            this.cardType.Name = "cardType";
            this.cardType.ReadOnly = true;
            this.cardType.Size = new System.Drawing.Size(69, 21);
            this.cardType.TabIndex = 9;
            // 
            // idCardNo
            // 
            this.idCardNo.Location = new System.Drawing.Point(73, 48);
            this.idCardNo.Name = "idCardNo";
            this.idCardNo.ReadOnly = true;
            this.idCardNo.Size = new System.Drawing.Size(170, 21);
            this.idCardNo.TabIndex = 8;
            // 
            // name
            // 
            this.name.Location = new System.Drawing.Point(49, 105);
            this.name.Name = "name";
            this.name.ReadOnly = true;
            this.name.Size = new System.Drawing.Size(65, 21);
            this.name.TabIndex = 7;
            // 
            // citizenCardNo
            // 
            this.citizenCardNo.Location = new System.Drawing.Point(73, 20);
            this.citizenCardNo.Name = "citizenCardNo";
            this.citizenCardNo.ReadOnly = true;
            this.citizenCardNo.Size = new System.Drawing.Size(170, 21);
            this.citizenCardNo.TabIndex = 6;
            // 
            // citizenCardNoL
            // 
            this.citizenCardNoL.AutoSize = true;
            this.citizenCardNoL.Location = new System.Drawing.Point(16, 24);
            this.citizenCardNoL.Name = "citizenCardNoL";
            this.citizenCardNoL.Size = new System.Drawing.Size(53, 12);
            this.citizenCardNoL.TabIndex = 1;
            this.citizenCardNoL.Text = "市民卡号";
            // 
            // cardNoL
            // 
            this.cardNoL.AutoSize = true;
            this.cardNoL.Location = new System.Drawing.Point(14, 81);
            this.cardNoL.Name = "cardNoL";
            this.cardNoL.Size = new System.Drawing.Size(29, 12);
            this.cardNoL.TabIndex = 5;
            this.cardNoL.Text = "卡号";
            // 
            // nameL
            // 
            this.nameL.AutoSize = true;
            this.nameL.Location = new System.Drawing.Point(14, 109);
            this.nameL.Name = "nameL";
            this.nameL.Size = new System.Drawing.Size(29, 12);
            this.nameL.TabIndex = 2;
            this.nameL.Text = "姓名";
            // 
            // genderL
            // 
            this.genderL.AutoSize = true;
            this.genderL.Location = new System.Drawing.Point(139, 109);
            this.genderL.Name = "genderL";
            this.genderL.Size = new System.Drawing.Size(29, 12);
            this.genderL.TabIndex = 5;
            this.genderL.Text = "性别";
            // 
            // idCardNoL
            // 
            this.idCardNoL.AutoSize = true;
            this.idCardNoL.Location = new System.Drawing.Point(15, 52);
            this.idCardNoL.Name = "idCardNoL";
            this.idCardNoL.Size = new System.Drawing.Size(53, 12);
            this.idCardNoL.TabIndex = 3;
            this.idCardNoL.Text = "证件号码";
            // 
            // cardTypeL
            // 
            this.cardTypeL.AutoSize = true;
            this.cardTypeL.Location = new System.Drawing.Point(127, 81);
            this.cardTypeL.Name = "cardTypeL";
            this.cardTypeL.Size = new System.Drawing.Size(41, 12);
            this.cardTypeL.TabIndex = 4;
            this.cardTypeL.Text = "卡类型";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.ClientSize = new System.Drawing.Size(284, 394);
            this.Controls.Add(this.logPrint);
            this.Controls.Add(this.clearPrint);
            this.Controls.Add(this.read);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "ReadCard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ToolStripMenuItem outMenu;
        private System.Windows.Forms.TextBox logPrint;
        private System.Windows.Forms.Button clearPrint;
        private System.Windows.Forms.Button read;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox cardNo;
        private System.Windows.Forms.TextBox gender;
        private System.Windows.Forms.TextBox cardType;
        private System.Windows.Forms.TextBox idCardNo;
        private System.Windows.Forms.TextBox name;
        private System.Windows.Forms.TextBox citizenCardNo;
        private System.Windows.Forms.Label citizenCardNoL;
        private System.Windows.Forms.Label cardNoL;
        private System.Windows.Forms.Label nameL;
        private System.Windows.Forms.Label genderL;
        private System.Windows.Forms.Label idCardNoL;
        private System.Windows.Forms.Label cardTypeL;
    }
}
