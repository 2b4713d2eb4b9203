/// <summary>
/// The login's loading panel. It stays in the loading screen, so closing hides it.
/// </summary>
public class DialogLoading : TTPDialogBase
{
    public void Show()
    {
        doShowDialog();
    }

    protected override void close()
    {
        gameObject.SetActive(false);
    }
}
