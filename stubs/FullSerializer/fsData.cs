// Part of the plain stand-in of FullSerializer: fsData, which the in-tree callbacks interface
// takes by ref. Nothing reads its members.
namespace FullSerializer
{
    public sealed class fsData
    {
    }
}
