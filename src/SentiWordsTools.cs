using UnityEngine;
using System.Collections;

public class SentiWordsTools : MonoBehaviour {
	private string[] _sentiWords = new string[0];

	private IEnumerator LoadWWW() {

		WWW www;
		// Android reads streaming assets from inside the package, so the path is used without a
		// file scheme.
		if (Application.platform == RuntimePlatform.Android) {
			www = new WWW(Application.streamingAssetsPath + "/SensitiveWords.txt");
		} else {
			www = new WWW("file://" + Application.streamingAssetsPath + "/SensitiveWords.txt");
		}

		yield return www;
		if (!www.Equals(string.Empty) && !www.Equals(null)) {
			Debug.Log(www.text);
			// The file is one list split on the ideographic comma; a trailing newline is trimmed
			// so it does not stick to the last entry.
			_sentiWords = www.text.Trim().Split('、');
		}
	}

	void Start() {
		StartCoroutine("LoadWWW");
	}

	public string CheckSentiWords(string str) {
		// Until the load coroutine has finished, the list is empty and nothing matches.
		foreach (string item in _sentiWords) {
			// Empty and single-space entries are skipped because every string contains them.
			if (str.Contains (item) && !item.Equals (string.Empty) && !item.Equals(" ")) {
				Debug.Log ("包含敏感词汇:" + item + ",需要进行替换");
				// Only the first listed match is returned; null means no word matched.
				return item;
			}
		}
		return null;
	}
}
