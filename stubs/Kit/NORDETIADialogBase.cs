// Stand-in for the maker's kit dialog under its NORDETIA name: the same as TTPDialogBase.
namespace NORDETIAGameKit
{
    public class NORDETIADialogBase : TTPDialogBase
    {
    }
}
