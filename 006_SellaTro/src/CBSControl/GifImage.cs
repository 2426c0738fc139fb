using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// An image that plays an animated GIF file: StartAnimate steps through its frames, each
    /// shown for the delay the file gives it.
    /// </summary>
    public class GifImage : Image
    {
        /// <summary>
        /// Used for a frame whose file gives no delay.
        /// </summary>
        private static readonly TimeSpan DefaultDelay = TimeSpan.FromMilliseconds(100);

        private readonly GifBitmapDecoder decoder;
        private readonly DispatcherTimer frameTimer = new DispatcherTimer();
        private int frameIndex;

        public GifImage(string path)
        {
            decoder = new GifBitmapDecoder(new Uri(path, UriKind.RelativeOrAbsolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            this.Source = decoder.Frames[0];
            frameTimer.Tick += frameTimer_Tick;
        }

        /// <summary>
        /// 开始动画; a single-frame file stays still.
        /// </summary>
        public void StartAnimate()
        {
            if (decoder.Frames.Count > 1)
            {
                frameTimer.Interval = FrameDelay(frameIndex);
                frameTimer.Start();
            }
        }

        private void frameTimer_Tick(object sender, EventArgs e)
        {
            frameIndex = (frameIndex + 1) % decoder.Frames.Count;
            this.Source = decoder.Frames[frameIndex];
            frameTimer.Interval = FrameDelay(frameIndex);
        }

        /// <summary>
        /// The frame's delay from its graphic control extension, kept in hundredths of a second.
        /// </summary>
        private TimeSpan FrameDelay(int index)
        {
            BitmapMetadata metadata = decoder.Frames[index].Metadata as BitmapMetadata;
            if (metadata != null && metadata.ContainsQuery("/grctlext/Delay"))
            {
                object delay = metadata.GetQuery("/grctlext/Delay");
                if (delay is ushort && (ushort)delay > 0)
                {
                    return TimeSpan.FromMilliseconds((ushort)delay * 10);
                }
            }
            return DefaultDelay;
        }
    }
}
