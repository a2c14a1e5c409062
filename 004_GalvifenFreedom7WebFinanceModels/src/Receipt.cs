/*
 * Describes an uploaded receipt: ReceiptModel carries its status and upload time and lists its
 * pages, each a stored file with name, size and content type.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
  using System;
  using System.Collections.Generic;

  public class ReceiptModel
  {
    public int ReceiptId { get; set; }

    /// <summary>
    /// Nullable, so a receipt can exist with no expense id.
    /// </summary>
    public int? ExpenseId { get; set; }

    public ReceiptStatus Status { get; set; }

    public DateTimeOffset UploadDate { get; set; }

    public IEnumerable<ReceiptPageModel> Pages { get; set; }
  }

  public class ReceiptPageModel
  {
    public int ReceiptPageId { get; set; }

    public string FileName { get; set; }

    public decimal Size { get; set; }

    public string ContentType { get; set; }
  }
}
