// Stand-in for the maker's kit under its NORDETIAGameKit name: the same tools as TTPGameKit.TTPTools.
namespace NORDETIAGameKit
{
    public class NORDETIATools : TTPGameKit.TTPTools
    {
    }
}
