/*
 * On click, reads a Tiled JSON file from the project's data folder through TTPFileReader. The
 * callback parses the text into map data and logs it, and any exception is logged rather than
 * thrown.
 */
using UnityEngine;
using TTPGameKit;

public class TiledReaderController : MonoBehaviour {

	public void btnClick()
	{
		string strFilePath = "file://" + Application.dataPath + "/TTPGameKit/Examples/Resources/TiledReader/TiledData.json";
		TTPFileReader fileReader = TTPFileReader.Get(this.gameObject);
		fileReader.wwwReadTxtFile(strFilePath, readFileDone);
	}

	void readFileDone(string txt)
	{
		Debug.Log ("readFileDone: " + txt);
		try
		{
			TTPTiledJsonReader reader = new TTPTiledJsonReader(txt);
			TTPTiledMapData mapData = reader.getMapData();
			mapData.debug();
		}
		catch(System.Exception exception)
		{
			Debug.LogException(exception);
		}
	}
}
