/*
 * Writes a byte array under a file name; autoOpen defaults to true.
 */
namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IFileStorageService
    {
        void WriteFile(byte[] data, string fileName, bool autoOpen = true);
    }
}
