/// <summary>
/// One achievement as the config lists it, handed along with the reward of its row.
/// </summary>
public class AchievementItemConfig
{
}
