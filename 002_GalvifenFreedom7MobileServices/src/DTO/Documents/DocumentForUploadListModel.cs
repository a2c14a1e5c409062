/*
 * Describes a file for upload by name, size, extension, and bytes returned by the abstract
 * ReadData. RawDataDocumentForUploadList holds bytes given at construction and returns a
 * caller-supplied extension instead of deriving one from the name.
 */
using System.IO;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Documents
{
    public abstract class DocumentForUploadListModel
    {
        public string FileName { get; }

        public virtual string Extension
        {
            get
            {
                var result = Path.GetExtension(FileName);
                // Path.GetExtension gives ".pdf" for "scan.pdf", so the leading dot is removed to
                // return "pdf". A name with no extension yields an empty string, which is returned
                // unchanged, and a null name yields null.
                if (result != null && result.StartsWith("."))
                {
                    return result.Remove(0, 1);
                }

                return result;
            }
        }

        public virtual long Size { get; }

        public DocumentForUploadListModel(string fileName, long size)
        {
            FileName = fileName;
            Size = size;
        }

        /// <summary>
        /// Size is left at 0 with this constructor unless a subclass overrides it.
        /// </summary>
        public DocumentForUploadListModel(string fileName)
        {
            FileName = fileName;
        }

        public abstract byte[] ReadData();
    }

    public class RawDataDocumentForUploadList : DocumentForUploadListModel
    {
        private byte[] _readData;
        private string _extension;

        public RawDataDocumentForUploadList(string fileName, long size, byte[] readData, string extension) : base(fileName, size)
        {
            _readData = readData;
            _extension = extension;
        }

        public override byte[] ReadData()
        {
            return _readData;
        }

        /// <summary>
        /// Returns the extension passed to the constructor; FileName is not consulted.
        /// </summary>
        public override string Extension => _extension;
    }
}
