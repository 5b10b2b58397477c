/*
 * Shows an image in a WPF Image control from a string holding either a web address or Base64 data.
 * The public ImageSource setter picks the path by prefix: addresses are stored and downloaded on a
 * thread-pool task, then decoded and passed to the control through the Dispatcher, while other
 * values are decoded from Base64 on the calling thread. The getter prefers the Base64 string and
 * otherwise returns the address.
 */
using System.Net;
using System.Threading.Tasks;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;

namespace Velrinex.Client.Windows.Lua.Controls {
    /// <summary>
    /// Interaktionslogik für LuaImageView.xaml
    /// </summary>
    public partial class LuaImageView : IImageView {
        private string imageSourceBase64;
        private string imageSourceUrl;

        private string ImageSourceUrl {
            get {
                return imageSourceUrl;
            }
            set {
                imageSourceUrl = value;
                Task.Run(async () => await DownloadFile(value));
            }
        }

        private string ImageSourceBase64 {
            get {
                return imageSourceBase64;
            }
            set {
                imageSourceBase64 = value;
                // Invalid Base64 throws FormatException here, after the backing field has already
                // been assigned.
                var bytes = System.Convert.FromBase64String(value);
                var img = new System.Windows.Media.Imaging.BitmapImage();
                img.BeginInit();
                using (var memStream = new System.IO.MemoryStream(bytes)) {
                    img.StreamSource = memStream;
                    // OnLoad makes the decoder read all bytes during EndInit, so the stream can be
                    // disposed when the using block ends.
                    img.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    img.EndInit();
                    ImgControl.Source = img;
                }
            }
        }

        public string ImageSource {
            get {
                if (string.IsNullOrEmpty(ImageSourceBase64))
                    return ImageSourceUrl;
                return ImageSourceBase64;
            }
            set {
                if (string.IsNullOrEmpty(value))
                    return;

                // Any value starting with "http", including "https", counts as an address;
                // everything else is treated as Base64.
                if (value.StartsWith("http"))
                    ImageSourceUrl = value;
                else
                    ImageSourceBase64 = value;

            }
        }

        object IUserInterfaceElement.Tag {
            get {
                return Tag;
            }
            set {
                Tag = value;
            }
        }

        public LuaImageView(ILuaEngine engine) : base(engine) {
            InitializeComponent();
            // Bindings inside the grid resolve against this control's properties.
            GridRoot.DataContext = this;
        }


        private async Task DownloadFile(string url) {
            var img = new System.Windows.Media.Imaging.BitmapImage();
            var req = WebRequest.Create(new System.Uri(url, System.UriKind.Absolute));
            // -1 means no timeout, so the request waits indefinitely.
            req.Timeout = -1;
            var task = req.GetResponseAsync();
            var response = await task;

            using (var fileStream = response.GetResponseStream()) {
                using (var memStream = new System.IO.MemoryStream()) {
                    var reader = new System.IO.BinaryReader(fileStream);
                    int byteRead;
                    var buffer = new byte[100];
                    while ((byteRead = reader.Read(buffer, 0, 100)) > 0) {
                        memStream.Write(buffer, 0, byteRead);
                    }
                    img.BeginInit();
                    img.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    // Writing left the position at the end, so the stream is rewound before
                    // decoding.
                    memStream.Seek(0, System.IO.SeekOrigin.Begin);
                    img.StreamSource = memStream;
                    img.EndInit();
                    // Freezing lets the bitmap built on this worker thread be used by the UI
                    // thread.
                    img.Freeze();
                    Dispatcher.Invoke(() => ImgControl.Source = img);
                }
            }
        }
    }
}
