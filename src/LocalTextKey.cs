/// <summary>
/// Ids of texts in Resources/LocalText.txt that the code names. The code gives no numbers: these are
/// the ids of the texts BuildingBase shows when gems are too few (title; cost and balance).
/// </summary>
public enum LocalTextKey
{
	STRING_ALERTTITLE = 36,
	STRING_ALERTCONTENT_NOGEMSKIP = 37
}
