/*
 * "Acerca de" window of the software house (LibMenuG.ExecuteAboutInfotax): its name, web site
 * (a link that opens the browser through LibDiagnostics.VisitLink), e-mail and address, all from
 * LibDefGen. Shown modeless; Aceptar or Escape closes it.
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.GMenu
{
    public class LibFrmAboutInfotax : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private Label lblCompanyName;
        private Label lblWebSiteMessage;
        private LinkLabel lnkWebSite;
        private Label lblEMail;
        private Label lblAddress;
        private Button btnOk;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmAboutInfotax()
        {
            // InitializeComponent must run first, because InitLookAndFeel writes to the labels it
            // creates.
            InitializeComponent();
            InitLookAndFeel();
        }
        #endregion //Constructores

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblCompanyName = new System.Windows.Forms.Label();
            this.lblWebSiteMessage = new System.Windows.Forms.Label();
            this.lnkWebSite = new System.Windows.Forms.LinkLabel();
            this.lblEMail = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCompanyName
            // 
            this.lblCompanyName.BackColor = System.Drawing.Color.SteelBlue;
            this.lblCompanyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.lblCompanyName.ForeColor = System.Drawing.Color.White;
            this.lblCompanyName.Location = new System.Drawing.Point(0, 0);
            this.lblCompanyName.Name = "lblCompanyName";
            this.lblCompanyName.Size = new System.Drawing.Size(440, 40);
            this.lblCompanyName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblWebSiteMessage
            // 
            this.lblWebSiteMessage.Location = new System.Drawing.Point(16, 56);
            this.lblWebSiteMessage.Name = "lblWebSiteMessage";
            this.lblWebSiteMessage.Size = new System.Drawing.Size(220, 16);
            this.lblWebSiteMessage.Text = "Visite nuestro centro de servicios en ";
            // 
            // lnkWebSite
            // 
            this.lnkWebSite.Location = new System.Drawing.Point(236, 56);
            this.lnkWebSite.Name = "lnkWebSite";
            this.lnkWebSite.Size = new System.Drawing.Size(188, 16);
            this.lnkWebSite.TabIndex = 1;
            this.lnkWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWebSite_LinkClicked);
            // 
            // lblEMail
            // 
            this.lblEMail.Location = new System.Drawing.Point(16, 80);
            this.lblEMail.Name = "lblEMail";
            this.lblEMail.Size = new System.Drawing.Size(408, 16);
            // 
            // lblAddress
            // 
            this.lblAddress.Location = new System.Drawing.Point(16, 104);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(408, 48);
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Location = new System.Drawing.Point(336, 164);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Aceptar";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // LibFrmAboutInfotax
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(440, 200);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblEMail);
            this.Controls.Add(this.lnkWebSite);
            this.Controls.Add(this.lblWebSiteMessage);
            this.Controls.Add(this.lblCompanyName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmAboutInfotax";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Acerca de";
            this.ResumeLayout(false);
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private void InitLookAndFeel()
        {
            // CyretraName is called twice, once for the title bar and once for the banner label.
            Text = "Acerca de " + LibDefGen.CyretraName();
            lblCompanyName.Text = LibDefGen.CyretraName();
            // The link text doubles as the address opened in lnkWebSite_LinkClicked, so whatever
            // CyretraWebSite returns is both shown and visited.
            lnkWebSite.Text = LibDefGen.CyretraWebSite();
            lblEMail.Text = "e-mail: " + LibDefGen.CyretraEMail();
            // The address goes into a 48-pixel-high label so it can span several lines.
            lblAddress.Text = LibDefGen.CyretraAddress();
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void lnkWebSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Any exception from VisitLink is caught and turned into an alert; the window
                // stays open.
                LibDiagnostics.VisitLink(lnkWebSite.Text);
            }
            catch (Exception)
            {
                LibMsg.Alert(this, "En este momento no está disponible esta opción.", "Navegación Sitio web");
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Enter and Escape also reach this, since btnOk is both the accept and the cancel
            // button.
            Close();
        }
        #endregion //Eventos
    }
}
