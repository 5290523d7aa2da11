/*
 * Holds the diffuse and rim colours for one picker tile and tints its sprite with the diffuse
 * colour, refreshed every frame in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColorPickerData : MonoBehaviour {
	public UISprite ColorTile;
	public Color DiffuseColor = Color.black;
	public Color RimColor = Color.black;
	
	void Start () {
		ColorTile.color = DiffuseColor;
	}
	
	void Update()
	{
		if(Application.isEditor)
			ColorTile.color = DiffuseColor;
	}
}
