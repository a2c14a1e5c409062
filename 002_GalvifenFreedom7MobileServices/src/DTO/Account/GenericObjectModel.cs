/*
 * Integer id with a name. The parameterless constructor leaves ObjectId at 0 and ObjectName null,
 * and the other constructor sets both.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class GenericObjectModel
    {
        public int ObjectId { get; set; }
        public string ObjectName { get; set; }

        public GenericObjectModel()
        { }

        public GenericObjectModel(int objectId, string objectName)
        {
            ObjectId = objectId;
            ObjectName = objectName;
        }
    }
}
