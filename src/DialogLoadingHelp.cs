/// <summary>
/// The help shown over the loading screen while the login runs.
/// </summary>
public class DialogLoadingHelp : TTPDialogBase
{
    public void Show()
    {
        doShowDialog();
    }
}
