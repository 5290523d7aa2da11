/*
 * A row in the server list: when selected it moves the shared selector sprite onto itself, makes
 * it half visible, and sends its server entry to the menu object's OnServerSelect if both are set.
 */
using UnityEngine;

public class ServerPicker : MonoBehaviour 
{
	public GameObject MenuManager;
	
	public UISprite Selector;
	
	public UILabel ServerName;
	public UILabel ServerTrack;
	public UILabel ServerPlayers;
	
	public TNet.ServerList.Entry serverInfo;
	
	
	public void OnSelect(GameObject ob)
	{
		Selector.transform.position = transform.position;
		Selector.alpha = 0.5F;
		
		if(MenuManager != null && serverInfo != null)
			MenuManager.SendMessage("OnServerSelect", serverInfo, SendMessageOptions.DontRequireReceiver);
	}
}
