/*
 * Builds one attachment row for an email view as a Grid. The row holds a button labelled from the
 * caption or the file name, and a delete button in a second 30-wide column only when withDelete is
 * set. Both constructors funnel into Initialize; the file-based one fills every archive field with
 * empty, zero or false values. Double-clicking the label opens the attachment by one of four
 * routes, chosen from withDelete, the file name's suffix and whether DocumentGUID is empty. The
 * delete button hands this control back to the owning VelrinexEMail, which also serves the open
 * calls.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls
{
	public class EMailAttachment : Grid
	{
		/// <summary>
		/// Owning mail, set only in Initialize and used both to open attachments and to remove this
		/// control.
		/// </summary>
		private VelrinexEMail mail;

		/// <summary>
		/// Decides the layout (second column and delete button) and also which open route a
		/// double-click takes.
		/// </summary>
		private bool withDelete;

		private string fileName;

		private string caption;

		private string documentGuid;

		private string objectName;

		private int size;

		private string realDocument;

		private bool fulltextIndexed;

		private bool revisionSafe;

		private bool compressed;

		private string fileExtension;

		private string file;

		private string name;

		private string documentGroup;

		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				this.fileName = value;
			}
		}

		public string Caption
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
			}
		}

		public string DocumentGUID
		{
			get
			{
				return this.documentGuid;
			}
			set
			{
				this.documentGuid = value;
			}
		}

		public string ObjectName
		{
			get
			{
				return this.objectName;
			}
			set
			{
				this.objectName = value;
			}
		}

		public int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		public string RealDocument
		{
			get
			{
				return this.realDocument;
			}
			set
			{
				this.realDocument = value;
			}
		}

		public bool FulltextIndexed
		{
			get
			{
				return this.fulltextIndexed;
			}
			set
			{
				this.fulltextIndexed = value;
			}
		}

		public bool RevisionSafe
		{
			get
			{
				return this.revisionSafe;
			}
			set
			{
				this.revisionSafe = value;
			}
		}

		public bool Compressed
		{
			get
			{
				return this.compressed;
			}
			set
			{
				this.compressed = value;
			}
		}

		public string FileExtension
		{
			get
			{
				return this.fileExtension;
			}
			set
			{
				this.fileExtension = value;
			}
		}

		public string File
		{
			get
			{
				return this.file;
			}
			set
			{
				this.file = value;
			}
		}

		/// <summary>
		/// Declared with new, so it hides FrameworkElement.Name. Assigning it stores the archived
		/// document name used when opening and leaves the element's own Name untouched.
		/// </summary>
		public new string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public string DocumentGroup
		{
			get
			{
				return this.documentGroup;
			}
			set
			{
				this.documentGroup = value;
			}
		}

		/// <summary>
		/// Attachment backed by an archived document; FileName stays empty, so the button text
		/// comes from the caption.
		/// </summary>
		public EMailAttachment(string documentGuid, string objectName, int size, string realDocument, bool fulltextIndexed, bool revisionSafe, bool compressed, string fileExtension, string file, string name, string documentGroup, string caption, VelrinexEMail fromMail, bool withDelete)
		{
			this.Initialize(string.Empty, documentGuid, objectName, size, realDocument, fulltextIndexed, revisionSafe, compressed, fileExtension, file, name, documentGroup, caption, fromMail, withDelete);
		}

		public EMailAttachment(string filename, string caption, VelrinexEMail fromMail, bool withDelete)
		{
			// Local-file attachment: DocumentGUID becomes empty, which later selects the first
			// button style and the local-file open route.
			this.Initialize(filename, string.Empty, string.Empty, 0, string.Empty, false, false, false, string.Empty, string.Empty, string.Empty, string.Empty, caption, fromMail, withDelete);
		}

		private void Initialize(string filename, string documentGuid, string objectName, int size, string realDocument, bool fulltextIndexed, bool revisionSafe, bool compressed, string fileExtension, string file, string name, string documentGroup, string caption, VelrinexEMail fromMail, bool withDelete)
		{
			this.VerticalAlignment = VerticalAlignment.Bottom;
			// The fixed height of 30 matches the 30 MinWidth of both buttons and the 30-wide
			// delete column.
			this.Height = 30.0;
			this.FileName = filename;
			this.DocumentGUID = documentGuid;
			this.ObjectName = objectName;
			this.Size = size;
			this.RealDocument = realDocument;
			this.FulltextIndexed = fulltextIndexed;
			this.RevisionSafe = revisionSafe;
			this.Compressed = compressed;
			this.FileExtension = fileExtension;
			this.File = file;
			this.Name = name;
			this.DocumentGroup = documentGroup;
			this.Caption = caption;
			this.mail = fromMail;
			this.withDelete = withDelete;

			this.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = GridLength.Auto
			});
			// The delete column exists only here, and Grid.SetColumn(deleteButton, 1) below
			// depends on it.
			if (withDelete)
			{
				this.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(30.0)
				});
			}

			Button attachmentButton = new Button();
			// The button shows the caption when it equals the file name or the file name is empty;
			// otherwise it shows just the file part of FileName, so "C:\tmp\a.pdf" with a
			// different caption shows "a.pdf".
			attachmentButton.Content = filename == caption || string.IsNullOrEmpty(filename) ? caption : Path.GetFileName(this.FileName);
			// The test compares with string.Empty only, so a null GUID passed to the archived
			// constructor still picks the second style.
			attachmentButton.Style = this.DocumentGUID == string.Empty
				? (Style)Application.Current.Resources[NameLookup.GetString(78926)]
				: (Style)Application.Current.Resources[NameLookup.GetString(78890)];
			this.Children.Add(attachmentButton);
			attachmentButton.Margin = new Thickness(0.0, 1.0, 0.0, 0.0);
			Grid.SetColumn(attachmentButton, 0);
			// Opening is wired to double-click, not Click, so a single click on the label does
			// nothing here.
			attachmentButton.MouseDoubleClick += this.L_MouseDoubleClick;
			attachmentButton.MinWidth = 30.0;

			// Without delete the row ends here with one column and one button.
			if (!withDelete)
			{
				return;
			}

			Button deleteButton = new Button();
			deleteButton.Style = (Style)Application.Current.Resources[NameLookup.GetString(78982)];
			Image deleteImage = new Image();
			deleteImage.Source = new BitmapImage(new Uri(NameLookup.GetString(79008)));
			deleteImage.Stretch = Stretch.None;
			deleteButton.Content = deleteImage;
			this.Children.Add(deleteButton);
			Grid.SetColumn(deleteButton, 1);
			// Click, unlike the label's double-click, so one press asks the mail to remove the
			// attachment.
			deleteButton.Click += this.B_Click;
			deleteButton.Margin = new Thickness(2.0, 0.0, 0.0, 2.0);
			deleteButton.MinWidth = 30.0;
		}

		private async void L_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Without delete, the mail opens the attachment by FileName. Otherwise order matters:
			// the suffix test runs first, so a matching file opens as an email even if it has a
			// GUID. After that, an empty GUID means a local path and anything else means an
			// archived document.
			if (!this.withDelete)
			{
				await this.mail.OpenAttachmentAsync(this.FileName);
			}
			else if (this.FileName.ToLower().EndsWith(NameLookup.GetString(168990)))
			{
				// The file name is lower-cased before the suffix test, so its casing does not
				// affect the match.
				await this.mail.Desktop.OpenEMailAsync(this.FileName, string.Empty, string.Empty, string.Empty, string.Empty);
			}
			else if (this.DocumentGUID == string.Empty)
			{
				// Local files open through a synchronous call, unlike the other three awaited
				// routes.
				Velrinex.Client.Common.Helpers.DocumentManager.OpenFile(this.FileName);
			}
			else
			{
				// Archived documents open by the Name and GUID given to the first constructor,
				// whose FileName is always empty.
				await Velrinex.Client.Common.Helpers.DocumentManager.OpenDocumentAsync(this.Name, this.DocumentGUID);
			}
		}

		private void B_Click(object sender, RoutedEventArgs e)
		{
			// Removal is left to the mail, which receives this control instance itself.
			this.mail.RemoveAttachment(this);
		}
	}
}
