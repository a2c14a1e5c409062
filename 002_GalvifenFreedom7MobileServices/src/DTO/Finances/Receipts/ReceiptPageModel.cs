namespace Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts
{
    using System;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    /// <summary>
    /// Receipt page model
    /// </summary>
    public class ReceiptPageModel
    {
        /// <summary>
        /// Gets or sets receipt page id
        /// </summary>
        public int ReceiptPageId { get; set; }

        /// <summary>
        /// Gets or sets filename
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets size
        /// </summary>
        public decimal Size { get; set; }

        /// <summary>
        /// Gets or sets raw data
        /// </summary>
        public byte[] RawData { get; set; }

        /// <summary>
        /// Gets or sets content type
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// Gets or sets receipt id
        /// </summary>
        public int ReceiptId { get; set; }

        /// <summary>
        /// Gets or sets what fetches the page's data when it is called
        /// </summary>
        [JsonIgnore]
        public Func<Task<byte[]>> DownloadAction { get; set; }
    }
}
