/*
 * Shows an error message in red with an exit button; SetErrorMsg sets and centers the text, and a
 * button click raises DisconnectAndExitApplication for the host to handle.
 */
using InsightCustomControls;
using System;
using System.Windows.Forms;
namespace Arbitrator_SI.uc.FileTransfer {
  public class ucError : System.Windows.Forms.UserControl {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblErrorMsg;
    private CustomButton btnEXIT;
    public event System.EventHandler DisconnectAndExitApplication = delegate { };
    public ucError() {
      this.InitializeComponent();
    }
    public void SetErrorMsg(string TheErrorMsg) {
      this.lblErrorMsg.Text = TheErrorMsg;
      // The label auto-sizes to its new text, so centering uses its updated width with integer
      // division; at control width 415 and label width 100, Left is 207 - 50 = 157.
      this.lblErrorMsg.Left = this.Width / 2 - this.lblErrorMsg.Width / 2;
    }
    private void btnEXIT_Click(object sender, EventArgs e) {
      this.OnDisconnectAndExitApplication(new EventArgs());
    }
    protected virtual void OnDisconnectAndExitApplication(EventArgs e) {
      System.EventHandler handler = this.DisconnectAndExitApplication;
      if (handler != null) {
        handler(this, e);
      }
    }
    public bool DayView {
      set {
        this.btnEXIT.DayView = value;
      }
    }
    protected override void Dispose(bool disposing) {
      if (disposing && this.components != null) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucError));
      this.lblErrorMsg = new System.Windows.Forms.Label();
      this.btnEXIT = new CustomButton();
      this.SuspendLayout();
      this.lblErrorMsg.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.lblErrorMsg.AutoSize = true;
      this.lblErrorMsg.Font = new System.Drawing.Font(TextCodec.DecodeBase64("TQBpAGMAcgBvAHMAbwBmAHQAIABTAGEAbgBzACAAUwBlAHIAaQBmAA=="), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblErrorMsg.ForeColor = System.Drawing.Color.Red;
      this.lblErrorMsg.Location = new System.Drawing.Point(207, 39);
      this.lblErrorMsg.Name = TextCodec.DecodeBase64("bABiAGwARQByAHIAbwByAE0AcwBnAA==");
      this.lblErrorMsg.Size = new System.Drawing.Size(0, 20);
      this.lblErrorMsg.TabIndex = 1;
      this.lblErrorMsg.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.btnEXIT.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.btnEXIT.Clicked = false;
      this.btnEXIT.DayView = true;
      this.btnEXIT.DnImage = (System.Drawing.Image)resources.GetObject(TextCodec.DecodeBase64(""));
      this.btnEXIT.DnImageDay = (System.Drawing.Image)resources.GetObject(TextCodec.DecodeBase64(""));
      this.btnEXIT.Location = new System.Drawing.Point(171, 112);
      this.btnEXIT.Name = TextCodec.DecodeBase64("");
      this.btnEXIT.RadioButton = false;
      this.btnEXIT.RegularButton = true;
      this.btnEXIT.Size = new System.Drawing.Size(73, 43);
      this.btnEXIT.TabIndex = 2;
      this.btnEXIT.Text = TextCodec.DecodeBase64("RQBYAEkAVAANAAoAQQBQAFAA");
      this.btnEXIT.UpImage = (System.Drawing.Image)resources.GetObject(TextCodec.DecodeBase64(""));
      this.btnEXIT.UpImageDay = (System.Drawing.Image)resources.GetObject(TextCodec.DecodeBase64(""));
      this.btnEXIT.UseVisualStyleBackColor = true;
      this.btnEXIT.Click += new System.EventHandler(this.btnEXIT_Click);
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Black;
      this.Controls.Add(this.btnEXIT);
      this.Controls.Add(this.lblErrorMsg);
      this.Name = TextCodec.DecodeBase64("dQBjAEUAcgByAG8AcgA=");
      this.Size = new System.Drawing.Size(415, 267);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
