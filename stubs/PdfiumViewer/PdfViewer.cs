// Stand-in for the PdfiumViewer library (a PDF renderer built on the PDFium engine, which no
// package registry serves here). It renders no page: PdfDocument only checks that a stream holds a
// PDF file, and PdfViewer is a plain control that keeps the document and view settings it is given.
namespace PdfiumViewer
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public enum PdfViewerZoomMode
    {
        FitWidth,
    }

    public class PdfDocument : IDisposable
    {
        private Stream stream;

        private PdfDocument(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>Throws when the stream does not start with the PDF file header.</summary>
        public static PdfDocument Load(Stream stream)
        {
            byte[] header = new byte[5];
            int read = stream.Read(header, 0, header.Length);
            if (read < header.Length || Encoding.ASCII.GetString(header) != "%PDF-")
            {
                throw new InvalidDataException("The file is not a PDF document.");
            }

            return new PdfDocument(stream);
        }

        /// <summary>Lets go of the stream; the caller that opened it closes it.</summary>
        public void Dispose()
        {
            stream = null;
        }
    }

    public class PdfViewer : UserControl
    {
        public bool ShowToolbar { get; set; }

        public bool ShowBookmarks { get; set; }

        public PdfDocument Document { get; set; }

        public PdfViewerZoomMode ZoomMode { get; set; }
    }
}
