using UnityEngine;
using System.Collections;

public class ResultManager : Singleton<ResultManager> {
	public GameObject TopScoreTable;
	
	public void getTopList(int count)
	{
		StartCoroutine(GetTopListFromServer(count));
	}
	
	IEnumerator GetTopListFromServer(int count)
	{
		var form = new WWWForm();
		var cryptedData = SimpleCryptor.SimpleTripleDes("GetTopList" + ";" + count);
		var postData = System.Text.Encoding.UTF8.GetBytes(cryptedData);
		var www = new WWW("http://www.game-backend.example/api.php",postData,form.headers);
		yield return www;
		
		if (www.error != null && www.error.Length > 0)
		{
			Debug.Log("Error getting top list: " + www.error);
			yield break;
		}
		
		string[] values = SimpleCryptor.SimpleTripleDesDecrypt(www.text).Split(';');
		if(values[0] != "RetOK")
			yield break;
		
		string table = "";
		for(int i = 1; i < values.Length; i++)
		{
			if(values[i].Length > 0)
				table += i + ". " + values[i].Replace(',', ' ') + "\n";
		}
		TopScoreTable.GetComponent<UILabel>().text = table.TrimEnd('\n');
	}
}
