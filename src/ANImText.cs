using UnityEngine;

[System.Serializable]
public class ANImText : MonoBehaviour {
	public int colCount = 4;
	public int rowCount = 4;
	public int rowNumber = 0;
	public int colNumber = 0;
	public int totalCells = 4;
	public int fps = 10;
	public Vector2 offset;

	public virtual void Update () {
		SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
	}
	
	public virtual void SetSpriteAnimation (int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps) {
		//Calculate index
		int index = (int)(Time.time * fps);
		//Repeat when exhausting all cells
		index = index % totalCells;	

		//Size of every cell
		float sizeX = 1.0f / colCount;
		float sizeY = 1.0f / rowCount;
		
		//split into horizontal and vertical index
		int uIndex = index % colCount;
		// With 4 columns, index 5 gives column 1 and row 1. Row 0 of 4 starts at v 0.75.
		int vIndex = index / colCount;

		//build offset
		//v coordinate is the bottom of the image in opengl so we need to invert.
		offset = new Vector2((uIndex + colNumber) * sizeX, 1.0f - sizeY - (vIndex + rowNumber) * sizeY);
		
		//Apply Material Settings
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", new Vector2(sizeX, sizeY));
	}

	public virtual void Main () {
	}
}
