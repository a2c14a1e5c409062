/*
 * Recording kinds, audio or video, numbered from 1, so zero is unnamed.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public enum RecordingType
    {
        Audio = 1,
        Video = 2
    }
}
