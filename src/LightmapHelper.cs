/*
 * Saves and restores lightmap assignments for this object's children through a text resource. With
 * saveData set, Awake writes six lines per child that has a renderer: child index, lightmap index,
 * scale x, scale y, offset x and offset y. Otherwise Awake sets the lightmap mode and parses that
 * resource back into LightmapInfo records. AddLightmaps then appends the lightmapFar and
 * lightmapNear textures to the scene's lightmap list and remaps each record's index.
 * LoadDataToObject runs after it, so the child renderers receive the remapped indices rather than
 * the saved ones.
 */
using System;
using UnityEngine;
using System.IO;

/// <summary>
/// One child's saved lightmap data; the -1 indices and the identity scale-offset (1,1,0,0) remain
/// wherever a line fails to parse.
/// </summary>
[Serializable]
public class LightmapInfo
{
public int childIndex;
public int lightmapIndex;
public Vector4 lightmapScaleOffset;
/// <summary>
/// Set once AddLightmaps has remapped lightmapIndex, so a remapped value that equals a later
/// lightmapFar position is not remapped a second time.
/// </summary>
public bool indexRecalculated;
public LightmapInfo() {
	this.childIndex = -1;
	this.lightmapIndex = -1;
	this.lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
}
}
[Serializable]
[ExecuteInEditMode]
public class LightmapHelper : MonoBehaviour
{
    [NonSerialized]
    public StreamWriter writeFile;

    [NonSerialized]
    public UnityScript.Lang.Array lightmapInfo;

    [NonSerialized]
    public UnityScript.Lang.Array dynamicLightmapsTab;


public Texture2D[] lightmapFar;
public Texture2D[] lightmapNear;
public string fileName;
public bool saveData;
public LightmapsMode lightmapsMode;
void Awake(){
	if (saveData)
	{
		// The path points into the project's Resources folder, which is where Resources.Load in
		// the loading branch reads the same file back.
		writeFile = File.CreateText("Assets/Resources/LightmapHelper/" + fileName + ".txt");
		int index = 0;
		while (index < transform.childCount)
		{
			Renderer rend = transform.GetChild(index).GetComponent<Renderer>();
			SaveDataToFile(rend, index);
			index++;
		}
		writeFile.Close();
	}
	else
	{
		LightmapSettings.lightmapsMode = lightmapsMode;
		// Records already in the list are kept, and the parsed ones are appended after them.
		if (lightmapInfo == null)
		{
			lightmapInfo = new UnityScript.Lang.Array();
		}
		dynamicLightmapsTab = new UnityScript.Lang.Array();
		TextAsset file = (Resources.Load("LightmapHelper/" + fileName) as TextAsset);
		// Six consecutive lines form one record, and the loop stops once fewer than six remain, so
		// the empty string after the final newline is ignored; 12 lines plus that empty string
		// give two records.
		string[] str = file.text.Split("\n".ToCharArray());
		int i = 0;
		while (i + 5 < str.Length)
		{
			LightmapInfo lightmap = new LightmapInfo();
			int childIndex;
			if (int.TryParse(str[i], out childIndex))
				lightmap.childIndex = childIndex;
			int lightmapIndex;
			if (int.TryParse(str[i+1], out lightmapIndex))
				lightmap.lightmapIndex = lightmapIndex;
			float xScale;
			if (float.TryParse(str[i+2], out xScale))
				lightmap.lightmapScaleOffset.x = xScale;
			float yScale;
			if (float.TryParse(str[i+3], out yScale))
				lightmap.lightmapScaleOffset.y = yScale;
			float xOffset;
			if (float.TryParse(str[i+4], out xOffset))
				lightmap.lightmapScaleOffset.z = xOffset;
			float yOffset;
			if (float.TryParse(str[i+5], out yOffset))
				lightmap.lightmapScaleOffset.w = yOffset;
			lightmapInfo.Add(lightmap);
			i+=6;
		}
		AddLightmaps();
		LoadDataToObject();
	}
}
public void SaveDataToFile(Renderer renderer, int childIndex)
{
	if (saveData && renderer)
	{
		writeFile.WriteLine(childIndex);
		writeFile.WriteLine(renderer.lightmapIndex);
		writeFile.WriteLine(renderer.lightmapScaleOffset.x);
		writeFile.WriteLine(renderer.lightmapScaleOffset.y);
		writeFile.WriteLine(renderer.lightmapScaleOffset.z);
		writeFile.WriteLine(renderer.lightmapScaleOffset.w);
	}
}
public void LoadDataToObject()
{
	for (int i = 0; i < lightmapInfo.length; i++) {
		// The saved child index is looked up again, so the children must be in the same order as
		// when the file was written.
		Renderer renderer = transform.GetChild((lightmapInfo[i] as LightmapInfo).childIndex).GetComponent<Renderer>();
		if (renderer) {
			renderer.lightmapIndex = (lightmapInfo[i] as LightmapInfo).lightmapIndex;
			// lightmapScaleOffset is a struct, so it is copied, edited and assigned back to take
			// effect.
			Vector4 scaleOffset = renderer.lightmapScaleOffset;
			scaleOffset.x = (lightmapInfo[i] as LightmapInfo).lightmapScaleOffset.x;
			scaleOffset.y = (lightmapInfo[i] as LightmapInfo).lightmapScaleOffset.y;
			scaleOffset.z = (lightmapInfo[i] as LightmapInfo).lightmapScaleOffset.z;
			scaleOffset.w = (lightmapInfo[i] as LightmapInfo).lightmapScaleOffset.w;
			renderer.lightmapScaleOffset = scaleOffset;
		}
	}
}
/// <summary>
/// Builds the new lightmap list from the scene's current lightmaps followed by new entries. For
/// each lightmapFar[i], it either reuses a scene lightmap already holding that texture or appends a
/// new entry. Records saved with index i are then rewritten to that entry's position, so a saved
/// index counts positions in lightmapFar. Example: with 2 scene lightmaps and one new far texture,
/// records saved with index 0 become 2.
/// </summary>
public void AddLightmaps()
{
	int i = 0;
	LightmapData tempLightmap;
	while (i < LightmapSettings.lightmaps.Length)
	{
		tempLightmap = LightmapSettings.lightmaps[i];
		dynamicLightmapsTab.Add(tempLightmap);
		i++;
	}
	i = 0;
	while (i < lightmapFar.Length)
	{
		int nextIndex = -1;
		int j = 0;
		while (j < LightmapSettings.lightmaps.Length)
		{
			// Textures are compared by reference, so a texture the scene already uses is reused
			// instead of added twice.
			if (LightmapSettings.lightmaps[j].lightmapFar == lightmapFar[i])
			{
				nextIndex = j;
				break;
			}
			j++;
		}
		if (nextIndex == -1)
		{
			tempLightmap = new LightmapData();
			tempLightmap.lightmapFar = lightmapFar[i];
			// A near texture is optional; entries past the end of lightmapNear keep no near map.
			if (i < lightmapNear.Length)
				tempLightmap.lightmapNear = lightmapNear[i];
			dynamicLightmapsTab.Add(tempLightmap);
			nextIndex = dynamicLightmapsTab.length - 1;
		}
		// Records whose saved index matches no lightmapFar position, including -1, keep their
		// index unchanged.
		int k = 0;
		while (k < lightmapInfo.length)
		{
			if ((lightmapInfo[k] as LightmapInfo).lightmapIndex == i && !(lightmapInfo[k] as LightmapInfo).indexRecalculated)
			{
				(lightmapInfo[k] as LightmapInfo).lightmapIndex = nextIndex;
				(lightmapInfo[k] as LightmapInfo).indexRecalculated = true;
			}
			k++;
		}
		i++;
	}
	LightmapData[] lightmapData = new LightmapData[dynamicLightmapsTab.length];
	for (int j = 0; j < dynamicLightmapsTab.length; j++)
		lightmapData[j] = dynamicLightmapsTab[j] as LightmapData;
	LightmapSettings.lightmaps = lightmapData;
}
}
