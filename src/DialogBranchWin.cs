/// <summary>
/// The win dialog of a branch stage: as DialogGameWin (the scene gives it no record).
/// </summary>
public class DialogBranchWin : DialogGameWin
{
}
