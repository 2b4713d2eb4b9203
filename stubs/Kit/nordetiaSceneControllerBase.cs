// Stand-in for the maker's kit scene controller under its NORDETIA name.
namespace NORDETIAGameKit
{
    public class nordetiaSceneControllerBase : TTPGameKit.ttpSceneControllerBase
    {
    }
}
