namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.More
{
    /// <summary>
    /// Describes the type of cell
    /// </summary>
    public enum TypeOfCell
    {
        /// <summary>
        /// MyRelocationPolicy cell.
        /// </summary>
        MyRelocationPolicy,

        /// <summary>
        /// Documents cell.
        /// </summary>
        Documents,

        /// <summary>
        /// Knowledge Center cell.
        /// </summary>
        KnowledgeCenter,

        /// <summary>
        /// Help cell.
        /// </summary>
        Help,

        /// <summary>
        /// Support cell.
        /// </summary>
        Support,

        /// <summary>
        /// SignOut cell.
        /// </summary>
        SignOut
    }
}
