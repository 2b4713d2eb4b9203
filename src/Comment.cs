/// <summary>
/// Local text ids of the difficulty names the game scene shows over the stage number.
/// </summary>
public static class Comment
{
    public const int TALVOZO_UI_Diff_1 = 601;
    public const int TALVOZO_UI_Diff_2 = 602;
    public const int TALVOZO_UI_Diff_3 = 603;
    public const int TALVOZO_UI_Diff_5 = 605;
}
