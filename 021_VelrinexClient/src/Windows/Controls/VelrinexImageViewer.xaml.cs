/*
 * Shows one picture and lets the user load it from a JPG file, paste it from the clipboard, copy
 * it or clear it, with German tooltips set in the constructor. The Base64 property is the exchange
 * format. Setting it decodes the text into a stream-backed image. Reading it returns either the
 * unchanged bytes of the file the picture was loaded from, or a JPEG encoding of any other bitmap.
 * The load, paste and clear buttons raise ValueChanged after they change the picture; assigning
 * Base64 does not.
 */
using System.Windows;
using System.Windows.Media.Imaging;

using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.IO;
using Microsoft.Win32;
using System;
using System.IO;
using Velrinex.Client.Common.Logging;
using System.Windows.Controls;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Interaction logic for VelrinexImageViewer.xaml
/// </summary>
public partial class VelrinexImageViewer : UserControl
{
    public VelrinexImageViewer()
    {
        InitializeComponent();
        LoadPicture.ToolTip = "Bild laden";
        InsertPicture.ToolTip = "Bild einfügen";
        CopyPicture.ToolTip = "Bild kopieren";
        ClearPicture.ToolTip = "Bild entfernen";
    }

    public object Base64
    {
        get
        {
            if (ImageViewer.Source == null)
            {
                return null;
            }

            // A picture loaded through LoadPicture_Click carries a UriSource, so its file is read
            // back byte for byte. Pictures set through Base64 or pasted from the clipboard have no
            // UriSource and are encoded as JPEG below, so a PNG passed in comes back as JPEG
            // bytes.
            BitmapImage imgsrc = ImageViewer.Source as BitmapImage;
            if (imgsrc == null || imgsrc.UriSource == null)
            {
                if (!(ImageViewer.Source is BitmapSource))
                    return null;
                JpegBitmapEncoder enc = new JpegBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create((BitmapSource)ImageViewer.Source));
                using (MemoryStream ms = new MemoryStream())
                {
                    enc.Save(ms);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            // The path is the one chosen in the dialog, so that file must still exist and be
            // readable when this getter runs.
            byte[] content = GetFileContent(imgsrc.UriSource.OriginalString);
            return Convert.ToBase64String(content, 0, content.Length);
        }
        set
        {
            // Null, DBNull and the empty string all clear the picture. Any other value is turned
            // into a string, which must be valid Base64, or Convert.FromBase64String throws.
            if (value == null || value == DBNull.Value ||
                Convert.ToString(value) == string.Empty)
            {
                ImageViewer.Source = null;
                return;
            }

            byte[] imgContent = Convert.FromBase64String(Convert.ToString(value));

            BitmapImage newImage = new BitmapImage();
            newImage.BeginInit();
            newImage.StreamSource = new MemoryStream(imgContent);
            newImage.EndInit();

            ImageViewer.Source = newImage;
        }
    }

    public event EventHandler ValueChanged;

    byte[] GetFileContent(string fileName)
    {
        byte[] _Buffer = null;
        // The length is read before the file is opened, and ReadBytes returns at most that many
        // bytes.
        long totalBytes = new System.IO.FileInfo(fileName).Length;
        FileStream _FileStream;
        try
        {
            _FileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
        catch (IOException ex)
        {
            // A failure to open the file is shown to the user through the logging helper and then
            // rethrown, so it reaches the caller of the Base64 getter.
            this.LogException(ex, "Bildfeijeler", showMessage: true);
            throw;
        }

        using (_FileStream)
        {
            using (BinaryReader _BinaryReader = new BinaryReader(_FileStream))
            {
                _Buffer = _BinaryReader.ReadBytes((Int32)totalBytes);
            }
        }

        return _Buffer;

    }

    private void LoadPicture_Click(object sender, RoutedEventArgs e)
    {
        try
        {

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "PNG-Datei (JPG-Datei)|*.jpg";
            dlg.FilterIndex = 1;
            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                BitmapImage bmpimg = new BitmapImage();
                bmpimg.BeginInit();
                // OnLoad decodes the whole file at EndInit, so the file is not held open
                // afterwards and decoding errors are raised inside this try block.
                bmpimg.CacheOption = BitmapCacheOption.OnLoad;
                bmpimg.UriSource = new Uri(dlg.FileName.Trim(), UriKind.RelativeOrAbsolute);
                bmpimg.EndInit();
                ImageViewer.Source = bmpimg;
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }
        catch (Exception exception)
        {
            // Any failure, from the dialog, the URI or decoding, is logged with a message, and the
            // previous picture stays in place.
            this.LogException(exception, "Bildlader", showMessage: true);
        }
    }

    private void ClrPicture_Click(object sender, RoutedEventArgs e)
    {
        // If the viewer is already empty, the method returns here, so ValueChanged fires only when
        // a picture was actually removed.
        if (ImageViewer.Source == null)
            return;
        ImageViewer.Source = null;
        if (ValueChanged == null)
            return;
        this.ValueChanged(this, EventArgs.Empty);
    }

    private void InsertPicture_Click(object sender, RoutedEventArgs e)
    {
        // Without an image on the clipboard, nothing changes and no event is raised.
        if (Clipboard.ContainsImage())
        {
            ImageViewer.Source = Clipboard.GetImage();

            if(ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }
    }

    private void CopyPicture_Click(object sender, RoutedEventArgs e)
    {
        // Only BitmapImage sources are copied, such as those set by LoadPicture_Click or the
        // Base64 setter. For any other source type the method returns and the clipboard is left
        // unchanged.
        var imagesource = this.ImageViewer?.Source as BitmapImage;
        if (imagesource == null)
        {
            return;
        }

        Clipboard.SetImage(imagesource);
    }

    /// <summary>
    /// Whether the picture may be opened in a larger viewer from here; a field's viewer turns it
    /// off. This viewer opens no other viewer, so the setting is only kept.
    /// </summary>
    public bool CanOpenViewer { get; set; } = true;
}
