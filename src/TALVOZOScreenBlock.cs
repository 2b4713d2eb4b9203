/// <summary>
/// Blocks the whole screen's touches while a scene loads or animates.
/// </summary>
public class TALVOZOScreenBlock
{
    static TALVOZOScreenBlock mInst = null;

    public static TALVOZOScreenBlock sharedBlockManager()
    {
        if (mInst == null)
        {
            mInst = new TALVOZOScreenBlock();
        }
        return mInst;
    }

    bool _isBlock;

    public void SetScreenBlock(bool isBlock)
    {
        _isBlock = isBlock;
    }
}
