/*
 * Represents an attached receipt or document in a list, with an id, a file name and a delete
 * command that raises Deleted so the owner can react. The two subclasses differ only in the JSON
 * name the id uses and in the IsDocument value their constructors set. IsDocument itself is kept
 * out of JSON.
 */
using System;
using System.Linq.Expressions;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class ReceiptOrDocumentItemModel : MvxNotifyPropertyChanged
    {
        private int _receiptId;
        public virtual int ReceiptId
        {
            get
            {
                return _receiptId;
            }
            set
            {
                // Each setter in this class raises change only when the value differs.
                if (value != _receiptId)
                {
                    _receiptId = value;
                    RaisePropertyChanged(() => ReceiptId);
                }
            }
        }

        private bool _isDocument;
        [JsonIgnore]
        public bool IsDocument
        {
            get
            {
                return _isDocument;
            }
            set
            {
                if (value != _isDocument)
                {
                    _isDocument = value;
                    RaisePropertyChanged(() => IsDocument);
                }
            }
        }

        private string _filename;
        public string Filename
        {
            get
            {
                return _filename;
            }
            set
            {
                if (value != _filename)
                {
                    _filename = value;
                    RaisePropertyChanged(() => Filename);
                }
            }
        }

        /// <summary>
        /// The base class leaves this null, and each subclass constructor binds it to OnDelete.
        /// </summary>
        public IMvxCommand DeleteCommand { get; protected set; }
        protected void OnDelete()
        {
            // The sender is this item, so a single handler can tell which item in a list asked to
            // be deleted.
            Deleted?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler Deleted;
    }

    public class ReceiptItemModel : ReceiptOrDocumentItemModel
    {
        /// <summary>
        /// The override exists only to carry the "receiptId" JSON name; the value is still stored
        /// in the base field.
        /// </summary>
        [JsonProperty("receiptId")]
        public override int ReceiptId
        {
            get
            {
                return base.ReceiptId;
            }
            set
            {
                base.ReceiptId = value;
            }
        }

        public ReceiptItemModel() : base()
        {
            DeleteCommand = new MvxCommand(OnDelete);
            IsDocument = false;
        }
    }

    public class DocumentItemModel : ReceiptOrDocumentItemModel
    {
        /// <summary>
        /// The id is stored the same way but is serialized as "documentId".
        /// </summary>
        [JsonProperty("documentId")]
        public override int ReceiptId
        {
            get
            {
                return base.ReceiptId;
            }
            set
            {
                base.ReceiptId = value;
            }
        }

        public DocumentItemModel() : base()
        {
            DeleteCommand = new MvxCommand(OnDelete);
            IsDocument = true;
        }
    }
}
