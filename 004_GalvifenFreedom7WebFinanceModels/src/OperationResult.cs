namespace Galvifen.Freedom7.Web
{
    public enum OperationResult
    {
        SuccessResult,
        FailureResult
    }

    /// <summary>
    /// The outcome of an operation; Notification says why it failed.
    /// </summary>
    public class OperationResultModel
    {
        public OperationResult Result { get; set; }

        public string Notification { get; set; }
    }
}
