// Stand-in for the maker's kit under its NorvaLin names: the same tools as TTPGameKit.TTPTools.
namespace NorvaLin
{
    public class TTPTools : TTPGameKit.TTPTools
    {
    }
}
