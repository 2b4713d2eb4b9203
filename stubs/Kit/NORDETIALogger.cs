// Stand-in for the maker's kit logger under its NORDETIA name: the same as TTPLogger.
public class NORDETIALogger : TTPLogger
{
}
