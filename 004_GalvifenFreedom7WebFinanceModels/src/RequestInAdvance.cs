namespace Galvifen.Freedom7.Web.FinanceModels
{
  using System.Collections.Generic;

  /// <summary>
  /// Запрос средств в счёт командировочных расходов
  /// </summary>
  public class RequestInAdvanceItem
  {
    /// <summary>
    /// Вид затрат
    /// </summary>
    public int ExpenseCategoryId { get; set; }

    /// <summary>
    /// Запрашиваемая сумма
    /// </summary>
    public decimal RequestingAmount { get; set; }
  }

  /// <summary>
  /// Items may be null or empty, and nothing here requires a category or a positive amount.
  /// </summary>
  public class RequestInAdvance
  {
    /// <summary>
    /// Причина
    /// </summary>
    public string Comments { get; set; }

    /// <summary>
    /// Список статей расходов
    /// </summary>
    public IEnumerable<RequestInAdvanceItem> Items { get; set; }
  }
}
