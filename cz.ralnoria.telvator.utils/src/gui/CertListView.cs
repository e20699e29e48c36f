/*
 * Shows X.509 certificates in an InfoTable with subject, issuer and expiry columns, and keeps a
 * parallel X509Certificate2Collection in step with the rows. Each row's Tag holds its certificate,
 * which the selection properties and Find read back. The add, remove and replace methods update
 * both lists and then autosize the columns. Double-clicking a row goes to DoubleClickCustomHandler
 * if one is set; otherwise it opens the system certificate dialog, with a fallback viewer where
 * that dialog is not implemented.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.gui
{
	public class CertListView : InfoTable
	{
        InfoTableColumn expireColumn;
		InfoTableColumn issuerColumn;
		InfoTableColumn subjectColumn;

		public CertListView()
		{
			subjectColumn = new InfoTableColumn(Resources.colSubject);
			issuerColumn = new InfoTableColumn(Resources.colIssuer);
			expireColumn = new InfoTableColumn(Resources.colExpires);

			// These are starting widths, set before AutoSizeColumns runs on the first add.
			subjectColumn.Width = issuerColumn.Width = expireColumn.Width = 100;
			this.Columns.AddRange(new[] { subjectColumn, issuerColumn, expireColumn });

			// Marks the expiry column as holding dates, because its cells are short date strings
			// built from NotAfter.
			this.expireColumn.SetValueKind(InfoTableSorterValueKind.Date);

			this.certificates = new X509Certificate2Collection();

			this.ItemDoubleClick += new ItemDoubleClickEventHandler(CertListView_ItemDoubleClick);
		}

		public X509Certificate2 SelectedCertificate
		{
			get
			{
				// Returns only the first selected row's certificate. It is null when nothing is
				// selected or when that row's Tag isn't a certificate.
				if (SelectedItems.Count < 1)
					return null;
				return SelectedItems[0].Tag as X509Certificate2;
			}
		}

		public X509Certificate2[] SelectedCertificates
		{
			get
			{
				// The array has one slot per selected row, in the selected collection's order. A
				// Tag that isn't a certificate leaves null in its slot.
				X509Certificate2[] certs = new X509Certificate2[this.SelectedItems.Count];
				for (int i = 0; i < this.SelectedItems.Count; i++)
					certs[i] = this.SelectedItems[i].Tag as X509Certificate2;
				return certs;
			}
		}

		public void AddCertificate(X509Certificate2 cert)
		{
			InfoTableItem item = new InfoTableItem();
			// Text is the subject's simple name and the first subitem is the issuer's (forIssuer
			// true), matching the column order.
			item.Text = cert.GetNameInfo(X509NameType.SimpleName, false);
			item.Tag = cert;
			item.AddSubItem(cert.GetNameInfo(X509NameType.SimpleName, true));
			// "d" formats with the current culture's short date pattern.
			item.AddSubItem(cert.NotAfter.ToString("d"));

			this.Items.Add(item);
			this.certificates.Add(cert);

			this.AutoSizeColumns();
		}

		public void RemoveCertificate(X509Certificate2 cert)
		{
			InfoTableItem item = Find(cert);
			if (item != null)
			{
				this.Items.Remove(item);
				this.certificates.Remove(cert);
			}

			this.AutoSizeColumns();
		}

		public void RemoveSelected()
		{
			foreach (InfoTableItem item in SelectedItems)
			{
				this.certificates.Remove((X509Certificate2)item.Tag);
				this.Items.Remove(item);
			}

			this.AutoSizeColumns();
		}

		public void SetCertificates(X509Certificate2Collection coll)
		{
			// Clears both lists, then AddCertificate refills them and autosizes once per
			// certificate. An empty coll leaves the columns as they were, since AutoSizeColumns is
			// never reached.
			this.Items.Clear();
			this.certificates.Clear();
			foreach (X509Certificate2 cert in coll)
				AddCertificate(cert);
		}

		public bool Contains(X509Certificate2 cert)
		{
			return Find(cert) != null;
		}

		public X509Certificate2Collection GetCertificates()
		{
			X509Certificate2Collection coll = new X509Certificate2Collection();
			// Returns a new collection, so callers can add or remove entries without changing the
			// list's own.
			coll.AddRange(this.certificates);
			return coll;
		}

		#region Event handlers

		public delegate void CertificateDoubleClickedProc(object sender, X509Certificate2 cert);
		public CertificateDoubleClickedProc DoubleClickCustomHandler;

		#endregion

		/// <summary>
		/// Mirrors the rows' certificates. Each method here that adds or removes rows updates it
		/// too.
		/// </summary>
		X509Certificate2Collection certificates;

		InfoTableItem Find(X509Certificate2 cert)
		{
			foreach (InfoTableItem item in this.Items)
			{
				// The cast assumes each row's Tag is a certificate. X509Certificate.Equals
				// compares issuer and serial number, so a separate instance of the same
				// certificate is still found.
				X509Certificate2 other = (X509Certificate2)item.Tag;
				if (other.Equals(cert))
					return item;
			}

			return null;
		}

		void CertListView_ItemDoubleClick(object sender, InfoTableItem item)
		{
			// A custom handler replaces the built-in viewer entirely.
			if (DoubleClickCustomHandler != null)
			{
				DoubleClickCustomHandler(this, (X509Certificate2)item.Tag);
			}
			else
			{
				try
				{
					X509Certificate2UI.DisplayCertificate((X509Certificate2)item.Tag, this.Handle);
				}
				catch (NotImplementedException)
				{
					// Mono has no system certificate dialog.
					ViewCertificateOKSCrypt.DisplayCertificate((X509Certificate2)item.Tag, this);
				}
			}
		}
	}
}
