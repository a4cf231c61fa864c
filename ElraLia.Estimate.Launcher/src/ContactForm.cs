/*
 * Shows a contact tool window whose two link labels open a web address or start a mail message,
 * and which closes on a click elsewhere or on Escape or Ctrl+W. The constructor runs after
 * InitializeComponent has built the controls, attaches Localization targets to the link labels,
 * and wires one close handler to the panel and plain labels. Each link click reads its attached
 * data back, builds a Uri and hands it to the shell, swallowing any failure.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ElraLia.Estimate.Launcher
{
  public partial class ContactForm : Form
  {
    private Form mParent;

    public ContactForm(Form parent = null)
    {
      InitializeComponent();

      mParent = parent;

      // The link spans the whole label text, so a click anywhere on it yields this LinkData,
      // whatever text is shown.
      var linkLink = new LinkLabel.Link(0, linkWebsite.Text.Length);
      linkLink.LinkData = Localization.ElraLiaWebSiteHome;
      linkWebsite.Links.Add(linkLink);

      var serviceLink = new LinkLabel.Link(0, linkSupportEmail.Text.Length);
      serviceLink.LinkData = Localization.ElraLiaSupportEmail;
      linkSupportEmail.Links.Add(serviceLink);

      tlpContact.MouseDown += Panel_MouseDown;

      labelCompanyName.MouseDown += Panel_MouseDown;
      labelAddress1.MouseDown += Panel_MouseDown;
      labelAddress2.MouseDown += Panel_MouseDown;
      labelPhone.MouseDown += Panel_MouseDown;
    }

    private void linkWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        var s = e.Link.LinkData as string;
        if (!string.IsNullOrWhiteSpace(s))
        {
          var address = new Uri(s);
          Process.Start(address.AbsoluteUri);
        }
      }
      catch
      {
        //
        // URL browsing not critical so fail silently on failure, no notification to the end user
        //
      }
    }

    private void linkSupportEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        var s = e.Link.LinkData as string;
        if (!string.IsNullOrWhiteSpace(s))
        {
          // The mailto: prefix makes the shell open a mail client instead of a browser.
          var address = new Uri("mailto:" + s);
          Process.Start(address.AbsoluteUri);
        }
      }
      catch
      {
        //
        // URL browsing not critical so fail silently on failure, no notification to the end user
        //
      }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (keyData == Keys.Escape || keyData == (Keys.Control | Keys.W))
      {
        Close();
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    private void Panel_MouseDown(object sender, EventArgs e)
    {
      Close();
    }
  }
}
