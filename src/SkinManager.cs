using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


//Skin manager controller - there are some predefined skins, each consist of head, body, rocket parts - each part have it's own prefab, sprites (elements)
public class SkinManager : MSingleton<SkinManager> {

	public Skin currentSkin;

	public GameObject baseSkin; //prefab with slot machine n slots and multiple parts of skins

	public List<Skin> skinSets = new List<Skin>();

	public List<SkinData> headData = new List<SkinData>();
	public List<SkinData> bodyData = new List<SkinData>();
	public List<SkinData> rocketData = new List<SkinData>();

	void Awake ()
	{
		base.Awake ();

		// Keys must match those in SetSkinConfigAsDefault. Part ID 0 is used on first run.
		currentSkin = new Skin(PlayerPrefs.GetInt ("skin_Head", 0),
		                       PlayerPrefs.GetInt ("skin_Body", 0), 
		                       PlayerPrefs.GetInt ("skin_Rocket", 0));

	}

	//skin put in world - instantiated and sprites selected by skin set id and applied
	//sins obj are implemented simple - slot machine with items and child textures
	public GameObject CreateSkin(int headID, int bodyID, int rocketID, bool isLocal, Transform parent){
		// Spawned away from the scene and then reset under the parent, so it sits at the parent's
		// origin with unit scale.
		GameObject skin = GameObject.Instantiate (baseSkin, Vector3.one * -50, Quaternion.identity);
		
		skin.transform.SetParent (parent);
		skin.transform.localPosition = Vector3.zero;
		skin.transform.localEulerAngles = Vector3.zero;
		skin.transform.localScale = Vector3.one;
		
		// An unknown ID yields null for that part. Duplicate IDs in a list make SingleOrDefault
		// throw.
		SkinData head = headData.SingleOrDefault (o => o.id == headID);
		SkinData body= bodyData.SingleOrDefault (o => o.id == bodyID);
		SkinData rocket = rocketData.SingleOrDefault (o => o.id == rocketID);
		
		skin.GetComponent<SkinHellper>().ApplySkin (head, body, rocket, isLocal);

		return skin;
	}


	//change skin data id's n local config
	public void SetSkinConfigAsDefault(int headID, int bodyID, int rocketID){
		
		currentSkin.headID = headID;
		currentSkin.bodyID = bodyID;
		currentSkin.rocketID = rocketID;
		
		// Persists the choice under the keys Awake reads on the next launch.
		PlayerPrefs.SetInt ("skin_Head", currentSkin.headID);
		PlayerPrefs.SetInt ("skin_Body", currentSkin.bodyID);
		PlayerPrefs.SetInt ("skin_Rocket", currentSkin.rocketID);
		
	}

	//Data accesor
	public Skin GetCurrentSkinClone(){
		// Returns a copy, so editing the result never changes the stored skin.
		return new Skin (currentSkin.headID, currentSkin.bodyID, currentSkin.rocketID);
	}
}


[Serializable]
public class SkinData{
	public string partName;
	public int id;
	public Sprite[] sprites;
}

[Serializable]
public class Skin{
	public int headID;
	public int bodyID;
	public int rocketID;
	
	public Skin(int headID, int bodyID, int rocketID){
		this.headID = headID;
		this.bodyID = bodyID;
		this.rocketID = rocketID;
	}
}
