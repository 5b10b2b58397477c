/*
 * Implements IBitmapImage where each member does nothing or returns null, ignoring its input.
 */
using System.IO;
using Velrinex.Client.Common.IO;

namespace Imaging;

class BitmapImageStub : IBitmapImage
{
    public IBitmapImage ConvertImage(object o) => null;
    public void Freeze() { }
    public void BeginInit() { }
    public void EndInit() { }
    /// <summary>
    /// A stream assigned here is discarded, so reading it back gives null.
    /// </summary>
    public System.IO.Stream StreamSource { get { return null; } set {} }
}
