/*
 * Distinguishes OPC tree folders (0) from tags (1).
 */
namespace OPCUA.Admin.Model.Enum
{
    public enum NodeOpcTypeEnum
    {
        Folder,
        Tag
    }
}
